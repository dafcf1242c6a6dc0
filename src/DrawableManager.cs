/*
 * Registers this scene's image manager and up to two conversation managers with the shared
 * gameplay asset on Awake, sets the FMOD global parameter Unity_Level from levelNum on Start, and
 * clears the asset's registered objects when destroyed.
 */
using UnityEngine;

public class DrawableManager : MonoBehaviour
{
    [SerializeField] private GameplayManagerSO gameplaySO;

    [Header("Scene Values")]
    [SerializeField] private int levelNum = -1; //-1 is invalid

    [Header("Object Refereces")]
    [SerializeField] private ImageManager workManager;
    [SerializeField] private ConversationManager convo1;
    [SerializeField] private ConversationManager convo2;

    private void Awake()
    {
        // This only logs, and the registrations below still run.
        if(gameplaySO == null)
        {
            Debug.Log("Manager Not Set, Please Set", gameObject);
        }

        if (workManager != null)
        {
            gameplaySO.SetWorkManager(workManager, false);
        }
       
        if(convo1 != null)
        {
            gameplaySO.SetConvo1(convo1,false);
        }

        if (convo2 != null)
        {
            gameplaySO.SetConvo2(convo2,false);
        }
    }

    private void Start()
    {
        // A levelNum of -1 leaves the FMOD parameter unchanged.
        if(levelNum != -1)
        {
            FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Unity_Level", levelNum);
        }
    }
    
    private void OnDestroy()
    {
        gameplaySO.ClearObjects(); //incase something didnt remove itself
    }
}
