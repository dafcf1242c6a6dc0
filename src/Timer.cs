/*
 * Start converts the minute and second fields to seconds, plays the start sound and, after 3
 * seconds, fades the scene in and lets the player move. Each Update moves totalSeconds by
 * deltaTime times timeMulti, redraws the "mm : ss" text and starts the tick once. At zero it turns
 * the display red and disables itself. The manager receives this timer in Awake, conversations
 * change the rate through InConvo and OutOfConvo, and LevelOver freezes the clock and returns the
 * time left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using TMPro;

/// <summary>
/// Counts down from startTime (minutes, seconds), faster during conversations, with a ticking sound
/// from warningTime on and an end sound at zero.
/// </summary>
public class Timer : MonoBehaviour
{
    [Header("Obj Ref")]
    [SerializeField]
    private GameplayManagerSO managerSO;
    [SerializeField]
    private Image arrow1;
    [SerializeField]
    private Image arrow2;
    [SerializeField]
    private Image backround;
    [SerializeField]
    private TextMeshProUGUI timer;
    [SerializeField]
    private TextMeshProUGUI minusSign;

    [SerializeField]
    private StudioEventEmitter startSound;
    [SerializeField]
    private StudioEventEmitter tickSound;
    [SerializeField]
    private StudioEventEmitter endSound;

    [Header("Animators")]
    [SerializeField]
    private Animator fadeOutAnim;
    [SerializeField]
    private Animator clockAnim;
    [SerializeField]
    private Animator arrowAnim;

    [Header("Values")]
    [SerializeField]
    private Vector2 startTime = new Vector2(2, 30);
    [SerializeField]
    private Vector2 warningTime = new Vector2(0, 30);

    /// <summary>
    /// When true the clock counts up, and from a positive start the zero check in Update never
    /// fires.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private bool countDirection;
    /// <summary>
    /// Time left in seconds, kept signed; it can dip slightly below 0 in the frame where it crosses
    /// zero.
    /// </summary>
    private float totalSeconds;
    private float totalWarningSeconds;

    private bool callTickEvent = false;
    [SerializeField]
    private float conversationTimeMulti = 2f;
    /// <summary>
    /// Starts at 0; StartLevel sets it to 1 at once from Start, and LevelOver sets it back to 0 to
    /// freeze the clock.
    /// </summary>
    private float timeMulti;

    public bool IsCallingTickEvent { get { return callTickEvent; } }
    public StudioEventEmitter TickSound { get { return tickSound; } }
    public Animator ClockAnim { get { return clockAnim; } }
    
    /// <summary>
    /// Clamps minutes to 0–30 and seconds to 0–59, so (45, 75) becomes (30, 59), which is 1859
    /// seconds.
    /// </summary>
    private void OnValidate()
    {
        if(startTime.x < 0)
        {
            startTime.x = 0;
        }

        else if(startTime.x >= 30.1f)
        {
            startTime.x = 30;
        }

        if(startTime.y >= 60)
        {
            startTime.y = 59;
        }

        else if (startTime.y < 0)
        {
            startTime.y = 0;
        }

        // Start recomputes this value, so the one set here only shows up in the editor.
        totalSeconds = (startTime.x * 60) + startTime.y;
    }

    private void Awake()
    {
        managerSO.SetTimer(this, false);
    }

    void Start()
    {
        minusSign.gameObject.SetActive(false);
        totalSeconds = (startTime.x * 60) + startTime.y;
        // warningTime is not clamped; the default (0, 30) gives a 30-second threshold.
        totalWarningSeconds = (warningTime.x * 60) + warningTime.y;
        startSound.Play();
        StartCoroutine(StartLevel());

    }
    void Update()
    {

        if (countDirection)
        {
            totalSeconds += (Time.deltaTime * timeMulti);
        }

        else
        {
            totalSeconds -= (Time.deltaTime * timeMulti);

        }

        timer.text = CalcuelateDigitalClockValues(totalSeconds);

        // The tick starts once the time left reaches warningTime.
        if (!callTickEvent && totalSeconds <= totalWarningSeconds)
        {
            callTickEvent = true;
            tickSound.Play();
        }

        // CallTimeUp disables the component, but the rest of this block still runs this frame, so
        // the tick stops and the end sound plays once.
        if (totalSeconds <= 0)
        {
            CallTimeUp();
            tickSound.Stop();
            callTickEvent = false;

            endSound.Play();
        }
    }

    private void CallTimeUp()
    {
        backround.color = Color.red;
        arrow1.color = Color.red;
        arrow2.color = Color.red;
        this.enabled = false;
    }

    public void InConvo()
    {
        // With the default multiplier of 2, each real second takes 2 seconds off the clock, and
        // the text turns red.
        timeMulti = conversationTimeMulti;
        timer.color = Color.red;
    }

    public void OutOfConvo()
    {
        timeMulti = 1f;
        timer.color = new Color(0,0,0,1);
    }

    /// <summary>
    /// Performs the same steps as the end of StartLevel, but immediately instead of after 3
    /// seconds.
    /// </summary>
    public void StartLevelAnim()
    {
        timeMulti = 1;
        fadeOutAnim.SetTrigger("FadeIntoScene");
        arrowAnim.SetBool("Activated", true);
        managerSO.SetPlayerMovementState(true);
    }

    IEnumerator StartLevel()
    {
        timeMulti = 1;
        yield return new WaitForSeconds(3f);
        fadeOutAnim.SetTrigger("FadeIntoScene");
        arrowAnim.SetBool("Activated", true);
        managerSO.SetPlayerMovementState(true);
    }

    /// <summary>
    /// Freezes the clock and returns the time left; that value stays put afterwards because
    /// timeMulti is 0.
    /// </summary>
    public float LevelOver()
    {
        timeMulti = 0;
        arrowAnim.SetBool("Activated", false);
        return totalSeconds;
    }

    public void SetArrowDirection(bool _direction)
    {
        arrowAnim.SetBool("Direction", _direction);
    }

    public string CalcuelateDigitalClockValues(float _time)
    {

        // Abs drops the sign, so overtime appears as a positive time.
        float totalTime = Mathf.Abs(_time);

        // Trace for 154.7 s: 154.7/60/10 floors to 0, (154.7/60)%10 floors to 2, (154.7%60)/10
        // floors to 3, and 154.7%10 floors to 4, giving "02 : 34".
        string digit1 = Mathf.Floor(totalTime / 60 / 10).ToString();
        string digit2 = Mathf.Floor((totalTime / 60) % 10).ToString();
        string digit3 = Mathf.Floor((totalTime % 60) / 10).ToString();
        string digit4 = Mathf.Floor(totalTime % 10).ToString();
             
        return digit1 + digit2 + " : " + digit3 + digit4;
    }
}
