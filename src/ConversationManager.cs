using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs one conversation: messages alternate between player and NPC by sideOfConvo, and curConvoMsg
/// indexes both conversationMessages and chunksHolders, so the two lists must stay the same length
/// and order.
/// </summary>
public class ConversationManager : Manager
{
    [SerializeField] private List<Message> conversationMessages = new List<Message>();
    [SerializeField] private List<MessageChunkHolder> chunksHolders = new List<MessageChunkHolder>();
    /// <summary>
    /// Holders already shown in the history; each new message pushes every entry here upward before
    /// being added itself.
    /// </summary>
    private List<MessageChunkHolder> conversationHolders = new List<MessageChunkHolder>();

    [SerializeField] private GameplayManagerSO managerSO = null;

    [SerializeField] private float playerMessageDelay = 1;
    [SerializeField] private float npcMessageDelay = 1;
    [SerializeField] private float messageSpacing = 1;
    [SerializeField] private Vector2 playerDrawingScaling = Vector2.one;
    [SerializeField] private Vector2 playerMessageScaling = Vector2.one;
    [SerializeField] private Vector2 npcMessageScaling = Vector2.one;
    [SerializeField] private Vector2 drawableMessagePos = Vector2.zero;
    [SerializeField] private Vector2 playerMessagePos = Vector2.zero;
    [SerializeField] private Vector2 npcMessagePos = Vector2.zero;

    //Particles
    [SerializeField] private ParticleSystem[] messageFinishParticles = null;
    [SerializeField] private ParticleSystem[] convoFinishParticles = null;
    [Range(0.001f, 1f)][SerializeField] private float fadeDrawing = 0.01f;
    [Range(0.001f, 1f)][SerializeField] private float fadeStop = 0.05f;

    //Everything Else
    private List<Transform> currentActiveObjs = new List<Transform>();
    private ImageChunkSO currentActivePlayerMessage = null;
    [SerializeField] private GameObject chunkPrefab = null;
    private int curConvoMsg = 0;

    private int lastColourSet = 0;

    private MessageChunkHolder lastsHitChunk = null;

    [SerializeField] private RuntimeAnimatorController chunkAnimController = null;

    public UnityEvent convoFinish = null;

    public int LastColourSet { get { return lastColourSet; } }

    // Sounds
    [Header("Sound Stuff")]
    [SerializeField][Range(0,1)] float brushVolume;
    [SerializeField]int numOfPlayerChunks;
    [SerializeField] FMODUnity.StudioEventEmitter msgBurstSound;
    [SerializeField] FMODUnity.StudioEventEmitter npcSentSound;
    [SerializeField] FMODUnity.StudioEventEmitter playerSlideInSound;

    private void Start()
    {
        // With no messages there is nothing to index, so play is paused instead of letting
        // LoadConversationChunk run.
        if (conversationMessages.Count == 0)
        {
            Debug.LogError($"Conversation has no messages, Please add some to {this.name}");
            Debug.Break();
            return;
        }
        LoadConversationChunk();

        managerSO.SetCursorColour(true);

        //Set starting player count
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Conversation_Progress", numOfPlayerChunks);
    }

    private void OnEnable()
    {
        
    }

    private void OnDisable()
    {
        // Silences the brush sound so it does not keep playing after this manager stops updating.
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0);
    }

    private void OnDestroy()
    {
        // IF reset at end of interaction
        if (clearOnEnd)
        {
            // Restores the drawable colours of every player message so the shared assets do not
            // keep painted pixels between runs.
            foreach (Message msg in conversationMessages)
            {
                if (msg.sideOfConvo)
                {
                    (msg.GetCurrentActiveChunk(false) as ImageChunkSO).SetDrawableColourArray();
                }
            }
        }
    }

    private void Update()
    {
        bool mouseHeldDown = Input.GetMouseButton(0);
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Collider2D hitObject = Physics2D.OverlapPoint(mousePos);

        // use volume to set pen drawing sound
        FMODUnity.RuntimeManager.StudioSystem.getParameterByName("Scrubbing_Speed", out brushVolume);

        if (Input.GetMouseButtonDown(0))
        {
            // A fresh press bumps the scrub parameter to a small value so each stroke starts
            // audible.
            FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0.15f);  // for randomness
        }

        // if holding down left mouse button and has a valid relase
        if (mouseHeldDown && !noDrawingOnCurrentDrag)
        {
            // Stop Sound lowering process
            if (brushVolume > 0)
                FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", brushVolume - fadeDrawing);

            // Checks for new collider hit
            if (lastHitObject != hitObject)
                previousDragPosition = Vector2.zero;

            // if pen is currently over an object
            if (hitObject != null)
            {
                MessageChunkHolder holder = hitObject.GetComponent<MessageChunkHolder>();

                // if holder is not Null
                if (holder != null)
                {
                    // Call Animation & Pen particles
                    managerSO.SetConvoBrushParticlesActive(true);
                    holder.SetPlayerDrawingAnimation(true);
                    // Using holder, set colour on image chunk at mouse pos
                    holder.PenBrush(mousePos, managerSO.BrushSize, managerSO.BrushColour);

                    // if last drawn image is not holder, 
                    if (lastsHitChunk != holder)
                    {
                        // set last holder as this holder
                        lastsHitChunk = holder;
                    }
                }
            }
            // if not over any object
            else
            {
                previousDragPosition = Vector2.zero;
                managerSO.SetConvoBrushParticlesActive(false);
                // Stop Sound raising process
                if (brushVolume > 0)
                    FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", brushVolume - fadeStop);
                if (lastsHitChunk != null)
                {
                    lastsHitChunk.SetPlayerDrawingAnimation(false);
                }
            }
        }
        // if not holding down mouse and released
        else if (!mouseHeldDown)
        {
            // Remove pen particles
            managerSO.SetConvoBrushParticlesActive(false);
            // Clear previous drag pos
            previousDragPosition = Vector2.zero;

            // Clears release store
            noDrawingOnCurrentDrag = false;

            // Stop Sound raising process
            if (brushVolume > 0)
                FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", brushVolume - fadeStop);

            // if not over any object & last drawn holder is not null, call animation stop
            if(lastsHitChunk != null)
            {
                lastsHitChunk.SetPlayerDrawingAnimation(false);
            }
        }

        // Set release into previous release
        mouseWasPreviouslyHeldDown = mouseHeldDown;
        lastHitObject = hitObject;
    }

    public void AddChunk()
    {
        // Stop if no prefab attached
        if (chunkPrefab == null)
        {
            Debug.LogError("If You somehow triggered this, Record steps and Contact discord user Painter#0000.");
            return;
        }

        GameObject obj = Instantiate(chunkPrefab);
        obj.transform.parent = this.transform;  // needs work to attach to specific location and local pos
        // Adds a null message slot alongside the new holder to keep both lists the same length;
        // the slot must be filled before LoadChunks will run.
        conversationMessages.Add(null);
        chunksHolders.Add(obj.GetComponent<MessageChunkHolder>());
    }

    public void RemoveChunk()
    {
        // Stop if no chunks
        if (conversationMessages.Count == 0 && chunksHolders.Count == 0) return;

        conversationMessages.RemoveAt(conversationMessages.Count - 1);
        int lastListPos = chunksHolders.Count - 1;
        MessageChunkHolder chunk = chunksHolders[lastListPos];
        chunksHolders.Remove(chunk);

        DestroyImmediate(chunk.gameObject);
    }

    public void LoadChunks()
    {
        // Stop if there are no chunks
        if (conversationMessages.Count <= 0 || conversationMessages.Count != chunksHolders.Count) return;

        numOfPlayerChunks = 0;

        for (int i = 0; i < chunksHolders.Count; ++i)
        {
            if (chunksHolders[i] != null && conversationMessages[i] != null)
            {
                // Holders start hidden and are switched on one at a time as the conversation
                // reaches them.
                chunksHolders[i].gameObject.SetActive(false); // turn off object
                chunksHolders[i].SetChunk(conversationMessages[i], chunkAnimController);
                if(chunksHolders[i].Message.sideOfConvo)
                {
                    (chunksHolders[i].Message.GetCurrentActiveChunk(false) as DrawableChunkSO).SetDrawableColourArray();
                    ++numOfPlayerChunks;
                }
            }
        }
    }

    public void ClearChunks()
    {
        // Stop if there are no Message Holders to clear
        if (conversationMessages.Count <= 0) return;

        foreach (MessageChunkHolder chunkHolder in chunksHolders)
        {
            chunkHolder.ClearChunk();
        }
    }

    public void HardResetAll()
    {
        // For ALL messages in convo list
        for (int i = chunksHolders.Count, j = 0; j < i; ++j)
        {
            RemoveChunk();
        }

        conversationMessages.Clear();
        chunksHolders.Clear();
    }

    public void SetChunkColour (int _colour)
    {
        // 0 restores the drawable colours, 1 applies the primary colours, 2 the secondary ones;
        // any other value does nothing.
        switch(_colour)
        {
            case 0:
                foreach (Message msg in conversationMessages)
                {
                    if (msg.sideOfConvo)
                    {
                        (msg.GetCurrentActiveChunk(false) as DrawableChunkSO).SetDrawableColourArray();
                    }
                }
                break;
            case 1:
                foreach (Message msg in conversationMessages)
                {
                    if (msg.sideOfConvo)
                    {
                        (msg.GetCurrentActiveChunk(false) as DrawableChunkSO).SetPrimaryColourArray();
                    }
                }
                break;
            case 2:
                foreach (Message msg in conversationMessages)
                {
                    if (msg.sideOfConvo)
                    {
                        (msg.GetCurrentActiveChunk(false) as DrawableChunkSO).SetSecondaryColourArray();
                    }
                }
                break;
            default:
                break;
        }
    }

    // Used to generated a new This object
    public ImageChunkHolder GenerateNewChunk()
    {
        GameObject prefab = Instantiate(chunkPrefab);
        prefab.transform.parent = this.transform;
        return prefab.GetComponent<ImageChunkHolder>();
    }


    // Game loop stuff

    /// <summary>
    /// First Function to trigger post instantiation to start conversation flow
    /// </summary>
    private void LoadConversationChunk()
    {
        // Last Message
        if (curConvoMsg >= conversationMessages.Count)
        {
            convoFinish?.Invoke();
            managerSO.CallNPCConvoEnd();
            // Turn off everything switch
            foreach (MessageChunkHolder chunk in chunksHolders)
            {
                Collider2D col = chunk.GetComponent<Collider2D>();
                if (col != null)
                {
                    col.enabled = false;
                }
            }
            return;
        }

        // Player has next message
        if (conversationMessages[curConvoMsg].sideOfConvo)
        {
            StartCoroutine(LoadPlayerChunk(playerMessageDelay));
            // lastColourSet is 1 while a player message is pending; CheckPlayerPixelCount later
            // sets it to 1 or 2, and the NPC's answer reads it.
            lastColourSet = 1;
            return;
            
        }

        // NPC has next message
        if (!conversationMessages[curConvoMsg].sideOfConvo)
        {
            StartCoroutine(LoadNPCChunk(npcMessageDelay));
            managerSO.CallNPCHappy();
            return;
        }
    }


    private IEnumerator LoadPlayerChunk(float _wait4)
    {
        // Remove Prev Sub
        if (currentActivePlayerMessage != null)
        {
            // Unsubscribes the previous player message before subscribing the next so a late
            // percentage update cannot finish the wrong message.
            currentActivePlayerMessage.percentageUpdate -= CheckPlayerPixelCount;
        }

        currentActivePlayerMessage = chunksHolders[curConvoMsg].Message.MessageChunk;

        // Set object active after wait
        yield return new WaitForSeconds(_wait4);
        chunksHolders[curConvoMsg].gameObject.SetActive(true); // Turn On GameObject

        // Subscribe Player Func To percentage Update Event
        currentActivePlayerMessage.percentageUpdate += CheckPlayerPixelCount;

        chunksHolders[curConvoMsg].CallPlayerMsgAnimation(); //Call 'Cannon Shoost' Animation

        // Plays Slidein Sound and adjusts paramter for FMOD
        playerSlideInSound.Play();
        FMODUnity.RuntimeManager.StudioSystem.getParameterByName("Conversation_Progress", out float convoNum);
        // Lowers the FMOD progress parameter by one for each player message shown.
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Conversation_Progress", convoNum - 1);
    }

    // Called from [PlayerMessage] Animation
    public void PlayerAnimationFinish()
    {
        // Turn off animator
        chunksHolders[curConvoMsg].DisableAnimator();

        //Attatch Message to drawing position - because lerp kept going to much
        chunksHolders[curConvoMsg].transform.localPosition = drawableMessagePos;
    }

    /// <summary>
    /// Shifts the history up first, waits just over half a second while the one-second lerps run,
    /// then shows the NPC bubble.
    /// </summary>
    private IEnumerator LoadNPCChunk(float _wait4)
    {
        yield return new WaitForSeconds(_wait4);
        MoveImagesInHistoryNPC(chunksHolders[curConvoMsg]);
        yield return new WaitForSeconds(0.51f);
        chunksHolders[curConvoMsg].gameObject.SetActive(true); // Turn On GameObject

        chunksHolders[curConvoMsg].SetNPCSprite(); // Update Sprite

        chunksHolders[curConvoMsg].CallNPCMsgAnimation(); //Call 'Cannon Shoost' Animation
        // Sound
        npcSentSound.Play();
    }

    // Called from [NPCMessage] Animation
    public void NPCAnimationFinish()
    {
        // Turn off animator
        chunksHolders[curConvoMsg].DisableAnimator();
        // The conversation advances on NPC messages only when their animation ends; player
        // messages advance from MoveImageToHistoryPlayer.
        ++curConvoMsg;
        LoadConversationChunk();
    }

    /// <summary>
    /// Handler for a player message's percentageUpdate; every call is treated as the message being
    /// filled, whatever the percentage.
    /// </summary>
    private void CheckPlayerPixelCount(bool _isPrimary, float _percentage)
    {
        // Plays Message bursting upwards 'Bhuffff' sound
        playerSlideInSound.Play();
        msgBurstSound.Play();

        // Determine animation to be played AT THE END
        ImageChunkSO messageChunk = conversationMessages[curConvoMsg].GetCurrentActiveChunk(false) as ImageChunkSO;

        // If there are more player messages in convo, call a message complete particle, else call convo complete
        bool isConvoComplete = true;
        // The conversation counts as complete when no later message belongs to the player, so the
        // last player message plays convoFinishParticles.
        for (int i = curConvoMsg + 1; i < conversationMessages.Count; ++i)
        {
            if(conversationMessages[i].sideOfConvo)
            {
                //Not Convo Complete
                isConvoComplete = false;
            }
        }

        if (!isConvoComplete)
        {
            foreach (ParticleSystem particle in messageFinishParticles)
            {
                particle.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (ParticleSystem particle in convoFinishParticles)
            {
                particle.gameObject.SetActive(true);
            }
        }

        // Disable convo brush particle
        managerSO.SetConvoBrushParticlesActive(false);

        // Return pixel colour green to true colour
        if (_isPrimary)
        {
            lastColourSet = 1;
            // prevent ability to draw more
            // backup in update method
            noDrawingOnCurrentDrag = true;
        }
        else
        {
            lastColourSet = 2;
            // prevent ability to draw more
            // backup in update method
            noDrawingOnCurrentDrag = true;
        }

        // Stop sound
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0);

        // Call to delayed position shift based off layout 
        StartCoroutine(DelayHistoryCall());
    }

    private IEnumerator DelayHistoryCall()
    {
        yield return new WaitForSeconds(playerMessageDelay);
        MoveImageToHistoryPlayer(chunksHolders[curConvoMsg]);
    }

    private void MoveImageToHistoryPlayer(MessageChunkHolder _holder)
    {
        float heightForTransform = messageSpacing;
        // Calculate Movement based off height of old and new chunk
        heightForTransform += _holder.Message.GetCurrentActiveChunk(false).PrimaryImage.GetHeightInUnits() / 2;  // Height of New one

        // Move old one and new one
        // Lerp to New position
        StartCoroutine(SetImagePositionDelayed(_holder.transform, playerMessagePos, 1, true));  // Lerp New one to perfect pos

        // Apply New Scale
        chunksHolders[curConvoMsg].transform.localScale = new Vector3(playerMessageScaling.x, playerMessageScaling.y, 1);

        // Random Colour tint sprite
        _holder.SetPlayerBackroundSprite();

        // Disable Collider
        _holder.Col.enabled = false;

        // Move Everything Back
        foreach (MessageChunkHolder pool in conversationHolders)
        {
            Vector3 pos = pool.transform.position + new Vector3(0, heightForTransform, 0);
            // Earlier messages move in world space, while the new one lerps locally to
            // playerMessagePos.
            StartCoroutine(SetImagePositionDelayed(pool.transform, pos, 1, false));  // Lerp to position
        }

        // Save This to pool
        conversationHolders.Add(_holder);

        // Continue Convo Flow
        ++curConvoMsg;
        LoadConversationChunk();
    }

    // NPC Movement for value Setting is different from player due to player chunk starting at final position
    private void MoveImagesInHistoryNPC(MessageChunkHolder _holder)
    {
        // Move old Chuunks
        float heightForTransform = _holder.Message.GetCurrentActiveChunk(false).PrimaryImage.GetHeightInUnits() * 1.5f;
        foreach (MessageChunkHolder pool in conversationHolders)
        {
            Vector3 pos = pool.transform.localPosition + new Vector3(0, heightForTransform, 0);
            StartCoroutine(SetImagePositionDelayed(pool.transform, pos, 1, true));  // Lerp to position
        }

        // Save This to pool
        conversationHolders.Add(_holder);
    }

    /// <summary>
    /// Lerps a transform to _pos over _delay seconds; a second move on the same transform waits in
    /// turn rather than fighting the first.
    /// </summary>
    private IEnumerator SetImagePositionDelayed(Transform _obj, Vector3 _pos, float _delay, bool _isLocal)
    {
        // Wait while slider val is in use
        while (currentActiveObjs.Contains(_obj)) 
        { 
            yield return null; 
        }

        // Add to active list
        currentActiveObjs.Add(_obj);

        float _timeElapsed = 0;

        // while time elapsed is less than the given wait,
        while (_timeElapsed < _delay)
        {
            // Correct transform method
            if (_isLocal) _obj.localPosition = Vector3.Lerp(_obj.localPosition, _pos, _timeElapsed / _delay);
            else _obj.position = Vector3.Lerp(_obj.position, _pos, _timeElapsed / _delay);
            // increment timer
            _timeElapsed += Time.deltaTime;
            // wait for next frame
            yield return null;
        }

        // Correct transform method
        if (_isLocal) _obj.localPosition = _pos;
        else _obj.position = _pos;

        currentActiveObjs.Remove(_obj);
    }
}
