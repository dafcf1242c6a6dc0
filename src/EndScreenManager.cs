/*
 * Shows the end-of-level result. The panel registers itself with the shared gameplay asset and
 * hides on Awake. CheckTime then reads the remaining time from the game timer, fills in the result
 * text in green or red, and triggers either the normal or the tutorial animation. The sound
 * methods are separate public calls that play only when invoked from elsewhere.
 */
using UnityEngine;
using TMPro;
using FMODUnity;

public class EndScreenManager : MonoBehaviour
{
    [SerializeField] private GameplayManagerSO managerSO;
    [SerializeField] private bool isTut;

    [Header("Object Tunable Values")]
    [SerializeField] private string workSuccess ="";
    [SerializeField] private string workFailure ="";

    [SerializeField] private StudioEventEmitter workSuccessSound;
    [SerializeField] private StudioEventEmitter workFailureSound;
    [SerializeField] private StudioEventEmitter textSound;
    [SerializeField] private StudioEventEmitter emailSound;

    [Header("Object References")]
    [SerializeField] private TextMeshProUGUI jobResultField;
    [SerializeField] private Animator anim;
    private void Awake()
    {
        managerSO.SetEndScreenManager(this,false);
        gameObject.SetActive(false);
    }
    public void CheckTime()
    {
        float endTimer = 0;
        if (managerSO.GameTimer != null)
        {
            endTimer = managerSO.GameTimer.LevelOver();
        }

        // A missing timer leaves endTimer at 0, which shows the failure text, and exactly 0
        // remaining time also counts as failure.
        if (endTimer > 0)
        {
            jobResultField.color = Color.green;
            jobResultField.text = workSuccess;
        }
        else
        {
            jobResultField.color = Color.red;
            jobResultField.text = workFailure;
        }
        gameObject.SetActive(true);
        if (!isTut)
        {
            anim.SetTrigger("Enabled");
        }
        else
        {
            anim.SetTrigger("Tutorial");

        }
    }

    public void CallTimeSound()
    {
        // Unlike CheckTime, a missing timer here plays neither sound rather than the failure one.
        if (managerSO.GameTimer != null)
        {
            if (managerSO.GameTimer.LevelOver() > 0)
            {
                workSuccessSound.Play();
            }
            else
            {
                workFailureSound.Play();
            }
        }
    }

    public void CallTextSound()
    {
        textSound.Play();
    }

    public void CallEmailSound()
    {
        emailSound.Play();
    }
}
