using UnityEngine;
using UnityEngine.UI;

public class TriggerManager : MonoBehaviour
{
    [SerializeField] private GameplayManagerSO gameplaySO = null;
    [SerializeField] private Button convoStartButton = null;
    [SerializeField] private Button convoExitButton = null;
    [SerializeField] private EventPlayerTrigger conversationTrigger = null;
    [SerializeField] private EventPlayerTrigger exitSceneTrigger = null;

    private void Awake()
    {
        // Exits early, leaving no triggers or buttons registered; the log line dereferences the
        // null reference.
        if(conversationTrigger == null)
        {
            Debug.Log(conversationTrigger.name + " Is Null.");
            return;
        }

        gameplaySO.SetConvoTrigger(conversationTrigger);
        // These are passed on unchecked; the asset's setters ignore and log null values.
        gameplaySO.SetExitTrigger(exitSceneTrigger);
        gameplaySO.SetConvoExitButton(convoExitButton);
        gameplaySO.SetConvoStartButton(convoStartButton);
    }
}
