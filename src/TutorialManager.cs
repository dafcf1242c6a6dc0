/*
 * Prepares the tutorial level. Awake copies the cursor's index into GameplayManagerSO, and Start
 * freezes player and cursor movement and sets the FMOD level parameter and Music_FadeOut to 1, the
 * faded-in end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using TMPro;
using FMODUnity;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] private GameplayManagerSO managerSO = null;
    [SerializeField] private ConversationManager convo1 = null;
    [SerializeField] private AnimatedCursor cursor = null;

    private void Awake()
    {
        managerSO.IntializeCusorIndex(cursor.CursorIndex);
    }

    private void Start()
    {
        // Done in Start because PlayerManager registers itself in Awake, and Unity runs the Awake
        // of the loaded scene's active objects before any Start.
        managerSO.SetPlayerMovementState(false);

        RuntimeManager.StudioSystem.setParameterByName("Unity_Level", 0);
        RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", 1);
    }
}
