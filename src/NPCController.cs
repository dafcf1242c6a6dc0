/*
 * Hands the NPC's Animator to the manager in Awake, or logs if it is missing. It also exposes FMOD
 * emotion sounds for happy, neutral, sad and crying.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using TMPro;

public class NPCController : MonoBehaviour
{
    [SerializeField]
    private GameplayManagerSO managerSO;

    [SerializeField]
    private Animator npcAnim;

    [SerializeField]
    private StudioEventEmitter happyEvent;
    [SerializeField]
    private StudioEventEmitter nuetralEvent;
    [SerializeField]
    private StudioEventEmitter sadEvent;
    [SerializeField]
    private StudioEventEmitter cryingEvent;

    private void Awake()
    {
        if(npcAnim != null)
        {
            managerSO.SetNPCAnimator(npcAnim,false);
        }

        else
        {
            Debug.Log("NPC Animator Not set :",this.gameObject);
        }
    }

    public void CallHappy()
    {
        happyEvent.Play();
    }

    public void CallNuetral()
    {
        nuetralEvent.Play();
    }

    public void CallSad()
    {
        sadEvent.Play();
    }

    public void CallLvl4Cry()
    {
        // Crying enables the emitter component instead of calling Play, so the emitter's own start
        // setting decides when it sounds.
        cryingEvent.enabled = true;
    }
}
