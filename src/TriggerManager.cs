/*
 * Passes this scene's conversation and exit triggers and the conversation buttons to the shared
 * GameplayManagerSO in Awake, so they are registered before any Start uses them.
 */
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
        // Exits early, leaving no triggers or buttons registered.
        if(conversationTrigger == null)
        {
            Debug.Log("Conversation Trigger Is Null.");
            return;
        }

        gameplaySO.SetConvoTrigger(conversationTrigger);
        // A null exit trigger is logged by SetExitTrigger and left unset, and
        // ActivateSceneExitTrigger allows for that.
        gameplaySO.SetExitTrigger(exitSceneTrigger);
        gameplaySO.SetConvoExitButton(convoExitButton);
        gameplaySO.SetConvoStartButton(convoStartButton);
    }
}
