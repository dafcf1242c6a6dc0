/*
 * Holds gameplay state shared by a level's scene objects in one ScriptableObject asset.
 * PlayerManager, TriggerManager and TutorialManager pass their references or values into it in
 * Awake, and other code then calls its methods to move between walking, conversation and work
 * phases. Each phase method switches isDrawing, the cursor trail and player movement together.
 * FinishedConvoOne and FinishedWork record progress that ActivateCurrentConversation later reads
 * to pick a conversation. Most phase methods use their references without null checks, so the
 * matching setters must have run first, and ClearObjects drops every scene reference and progress
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

/// <summary>
/// The attribute lets an instance be created as an asset from the editor's Create menu, and every
/// component that references that asset shares the same fields.
/// </summary>
[CreateAssetMenu(fileName = "GameplayManagerSO", menuName = "ScriptableObject/GameplayManagerSO")]
public class GameplayManagerSO : ScriptableObject
{
    //Private References and Debug Values
    private Timer gameTimer = null;
    private AnimatedCursor cursor = null;
    private PlayerManager player = null;
    private CameraManager cameraManager = null;
    private ImageManager workManager = null;
    private ConversationManager convo1 = null, convo2 = null;
    private EndScreenManager endScreenManager = null;
    private EventPlayerTrigger conversationTrigger = null;
    private Button convoExitButton = null;
    private Button convoStartButton = null;
    private Animator npcAnimator = null;
    private EventPlayerTrigger sceneExitTrigger = null;
    private SceneSwapper sceneSwapper = null;
    private PauseMenu pauseMenu = null;
    /// <summary>
    /// True while the player is in a conversation or doing work; InConversation,
    /// ActivateWorkManager and ActivateCurrentConversation set it, and OutOfConversation and
    /// FinishedWork clear it.
    /// </summary>
    [SerializeField] private bool isDrawing;
    /// <summary>
    /// Together with finishedWork, this flag decides which conversation ActivateCurrentConversation
    /// shows; ClearObjects resets both to false.
    /// </summary>
    [SerializeField] private bool convoOneFinish;
    [SerializeField] private bool finishedWork;
    /// <summary>
    /// PlayerManager reads this through IsInDebug and lets the run key change speed only while it
    /// is true.
    /// </summary>
    [SerializeField] private bool isInDebug = false;

    //Brush Values
    [SerializeField] [HideInInspector] private bool brushColour = true;
    [SerializeField] private int brushSize = 5;

    /// <summary>
    /// Stays -1 until IntializeCusorIndex copies the cursor's index; AddCursorIndex and
    /// SubtractCursorIndex then step it by one.
    /// </summary>
    [SerializeField] private int brushIndex = -1;

    //AccessorS
    public Timer GameTimer => gameTimer;
    public AnimatedCursor Cursor => cursor;
    public PlayerManager Player => player;
    public CameraManager CameraManager => cameraManager;
    public Button ConvoExitButton => convoExitButton;
    public bool IsDrawing => isDrawing;
    public bool IsInDebug => isInDebug;

    public bool BrushColour => brushColour;
    public int BrushSize => brushSize;
    public int BrushIndex => brushIndex;
    #region Set_Objects
    //Functions used to set private variables
    public void SetTimer(Timer _timer, bool _showUpInEvents = false)
    {
        gameTimer = _timer;
    }

    public void SetCursor(AnimatedCursor _cursor, bool _showUpInEvents = false)
    {
        cursor = _cursor;
    }

    public void IntializeCusorIndex(int _index, bool _showUpInEvents = false)
    {
        brushIndex = _index;
    }

    public void SetPlayer(PlayerManager _player, bool _showUpInEvents = false)
    {
        if (_player == null)
        {
            Debug.Log("Player is null please set");
            return;
        }

        player = _player;
    }

    public void SetCamera(CameraManager _camera, bool _showUpInEvents = false)
    {
        if (_camera == null)
        {
            Debug.Log("Camera is null please set");
            return;
        }

        cameraManager = _camera;
    }

    public void SetWorkManager(ImageManager _work, bool _showUpInEvents = false)
    {
        if (_work == null)
        {
            Debug.Log("Work Manager is null please set");
            return;
        }

        workManager = _work;
    }

    public void SetConvo1(ConversationManager _convo1, bool _showUpInEvents = false)
    {
        if (_convo1 == null)
        {
            Debug.Log("Convo 1 is null please set");
            return;
        }

        convo1 = _convo1;
    }

    public void SetConvo2(ConversationManager _convo2, bool _showUpInEvents = false)
    {
        if (_convo2 == null)
        {
            Debug.Log("Convo 2 is null please set");
            return;
        }

        convo2 = _convo2;
    }

    public void SetEndScreenManager(EndScreenManager _endScreenManager, bool _showUpInEvents = false)
    {
        if (_endScreenManager == null)
        {
            Debug.Log("End Screen Manager is null please set");
            return;
        }

        endScreenManager = _endScreenManager;
    }

    public void SetConvoTrigger(EventPlayerTrigger _convoTrigger, bool _showUpInEvents = false)
    {
        if (_convoTrigger == null)
        {
            Debug.Log("Conversation Trigger is null please set");
            return;
        }

        conversationTrigger = _convoTrigger;
    }

    public void SetConvoExitButton(Button _button, bool _showUpInEvents = false)
    {
        if (_button == null)
        {
            Debug.Log("Convo Exit Button is null please set");
            return;
        }

        convoExitButton = _button;
    }

    public void SetConvoStartButton(Button _button, bool _showUpInEvents = false)
    {
        if (_button == null)
        {
            Debug.Log("Convo Start Button is null please set");
            return;
        }

        convoStartButton = _button;
    }

    public void SetNPCAnimator(Animator _anim, bool _showUpInEvents = false)
    {
        npcAnimator = _anim;
    }

    public void SetExitTrigger(EventPlayerTrigger _sceneExitTrigger, bool _showUpInEvents = false)
    {
        if(_sceneExitTrigger == null)
        {
            Debug.Log("Exit Trigger is null please set");
            return;
        }

        sceneExitTrigger = _sceneExitTrigger;
    }

    public void SetSceneSwapper(SceneSwapper _sceneSwapper, bool _showUpInEvents = false)
    {
        if(_sceneSwapper == null)
        {
            Debug.Log("Scene Swapper is null please set");
            return;
        }

        sceneSwapper = _sceneSwapper;
    }

    public void SetPauseMenu(PauseMenu _pauseMenu, bool _showUpInEvents = false)
    {
        if (_pauseMenu == null)
        {
            Debug.Log("Pause Menu is null please set");
            return;
        }

        pauseMenu = _pauseMenu;
    }

    /// <summary>
    /// Because the asset keeps its field values while scenes change, this drops every scene
    /// reference and the progress flags; brush values and isInDebug are left as they are.
    /// </summary>
    public void ClearObjects()
    {
        gameTimer = null;
        cursor = null;
        player = null;
        cameraManager = null;
        workManager = null;
        convo1 = null;
        convo2 = null;
        endScreenManager = null;
        conversationTrigger = null;
        convoStartButton = null;
        convoExitButton = null;
        npcAnimator = null;
        sceneExitTrigger = null;
        sceneSwapper = null;
        pauseMenu = null;
        convoOneFinish = false;
        finishedWork = false;
        isDrawing = false;
    }
    #endregion

    #region Conversation_State

    //Functions revolving around the current conversation state

    //When entering a Conversation
    public void InConversation()
    {
        gameTimer.InConvo();
        isDrawing = true;
        cursor.SetTrailColourActive(true);
    }

    //When leaving a Conversation
    public void OutOfConversation()
    {
        gameTimer.OutOfConvo();
        isDrawing = false;
        cursor.SetTrailColourActive(false);
        pauseMenu.gameObject.SetActive(true);
        player.SetPlayerMovement(true, true);
    }

    //After doing the work, call NPC Transition to Happy
    public void CallNPCHappy()
    {
        npcAnimator.SetTrigger("GoToHappy");
    }

    //At the End of the Conversation, call the NPC to go back to convo state
    public void CallNPCConvoEnd()
    {
        npcAnimator.SetTrigger("GoToConvoEnd");
    }

    //Call NPC to sad state
    public void CallNPCSad()
    {
        npcAnimator.SetTrigger("GoToSad");
    }

    //At the end of the level, set level to 4 so NPC calls specific functions
    public void CallNPCSLvl4()
    {
        npcAnimator.SetTrigger("IsLevel4");
        convo1.gameObject.SetActive(false);
        Transform[] children = npcAnimator.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.layer = 15;
        }
    }

    //Directly able to set the state of drawing
    public void SetDrawingState(bool _value)
    {
        isDrawing = _value;
    }
    #endregion

    #region Doing_Work
    //Convo1 Is complete, change to convo 1 completed
    public void FinishedConvoOne()
    {
        convoOneFinish = true;
    }

    //The chosen work is complete, also disable current covo 1
    public void FinishedWork()
    {
        isDrawing = false;
        finishedWork = true;
        player.SetPlayerMovement(true, true);
        convo1.gameObject.SetActive(false);
        conversationTrigger.gameObject.SetActive(true);
        cursor.SetTrailColourActive(false);
    }

    //Set the convo UI Buttons to active state
    public void SetActiveConversationUI(bool _state)
    {
        convoStartButton.gameObject.SetActive(_state);
        convoExitButton.gameObject.SetActive(_state);
    }

    //Depending on if work is done and convo is complete, call the conversation
    public void ActivateCurrentConversation()
    {
        isDrawing = true;

        if (!finishedWork)
        {
            convo1.gameObject.SetActive(true);
        }
        else if(finishedWork && convoOneFinish)
        {
            convo2.gameObject.SetActive(true);
        }
        else if(finishedWork && !convoOneFinish)
        {
            convo1.gameObject.SetActive(true);
        }
    }

    //Set the activation of the trigger which leads to the end of the level
    public void ActivateSceneExitTrigger()
    {
        if (sceneExitTrigger!=null)
            sceneExitTrigger.gameObject.SetActive(true);
    }

    //Activate the work manager, timer arrow, and draw var
    public void ActivateWorkManager()
    {
        isDrawing = true;
        workManager.gameObject.SetActive(true);
        gameTimer.SetArrowDirection(true);
        cursor.SetTrailColourActive(true);
    }

    //Set the active state for the pause menu
    public void SetPauseMenuActive(bool _state)
    {
        if(pauseMenu != null)
        {
            pauseMenu.gameObject.SetActive(_state);
        }
    }

    //Call to set the enabled state of the work manager and conversations
    public void SetDrawableState(bool _state)
    {
        if(workManager != null)
        {
            workManager.enabled = _state;
        }

        if(convo1 != null)
        {
            convo1.enabled = _state;
        }

        if(convo2 != null)
        {
            convo2.enabled = _state;
        }
    }

    /// <summary>
    /// Also stops the timer tick sound through SetTimerSFX(false).
    /// </summary>
    public void ActiveEndScreen()
    {
        endScreenManager.CheckTime();
        cursor.SetTrailEnable(false);
        SetTimerSFX(false);
    }

    public void CallNextSceneLoad()
    {
        sceneSwapper.LoadScene();
    }
    #endregion

    #region Cursor_Functions
    public void SetBrushSize(int _newSize, bool _showUpInEditor = false)
    {
        brushSize = _newSize;
    }

    /// <summary>
    /// Logs an error instead of throwing when no cursor has been registered; DecreaseCursorSize
    /// does the same.
    /// </summary>
    public void IncreaseCursorSize()
    {
        if (cursor != null)
        {
            cursor.SetClipUp();
        }
        else
        {
            Debug.LogError("Cursor not load or set, please add the scene");
        }
    }

    public void DecreaseCursorSize()
    {
        if (cursor != null)
        {
            cursor.SetClipDown();
        }
        else
        {
            Debug.LogError("Cursor not load or set, please add the scene");
        }
    }

    public void AddCursorIndex()
    {
        brushIndex += 1;
    }

    public void SubtractCursorIndex()
    {
        brushIndex -= 1;
    }

    /// <summary>
    /// The colour is stored even when no cursor is registered, so BrushColour still reports the
    /// last choice.
    /// </summary>
    public void SetCursorColour(bool _colour)
    {
        brushColour = _colour;
        if (cursor != null)
        {
            cursor.SetParticleSystemColour(_colour);
        }
    }

    public void SetConvoBrushParticlesActive(bool _state)
    {
        cursor.SetConvoParticleActive(_state);
    }

    public void SetWorkBrushParticlesActive(bool _state)
    {
        cursor.SetWorkParticleActive(_state);
    }

    public void CallOrangeParticles()
    {
        cursor.CallOrangeParticles();
    }
    #endregion

    #region Sound_Functions
    /// <summary>
    /// Does nothing when no timer has been registered; otherwise true plays and false stops the
    /// timer's TickSound.
    /// </summary>
    public void SetTimerSFX(bool _state)
    {
        if (GameTimer != null)
        {
            if (_state == true)
            {
                // Start timer tick sound
                GameTimer.TickSound.Play();
            }
            else
            {
                // Stop timer tick sound
                GameTimer.TickSound.Stop();
            }
        }
    }
    #endregion

    #region Player_Functions
    //Call when a new scene has been loaded and trying to set the player's position
    public void PlayerPositionSet(float _tempPosX)
    {
        player.PositionSet(_tempPosX);
    }

    //Set player and camera movemeent based on _state
    public void SetPlayerMovementState(bool _state)
    {
        player.SetPlayerMovement(_state, false);
        cameraManager.SetCursorMovement(_state);
    }

    //Specificall set the player and cursor movement state
    public void SetPlayerMovementState(bool _state, bool _override)
    {
        player.SetPlayerMovement(_state, _override);
        cameraManager.SetCursorMovement(_state);
    }

    //Set the trail state of the cursor
    public void SetTrailActive(bool _state)
    {
        cursor.SetTrailActive(_state);
    }
    #endregion
}
