using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MessageChunkHolder : ChunkHolder
{
    [SerializeField][HideInInspector] Message message;
    [Header("Scene Refs")]
    [SerializeField] SpriteRenderer backround;
    [SerializeField] ConversationManager convoManager;
    [SerializeField] Collider2D col;
    [SerializeField] Animator animController;
    [SerializeField] Animator backroundAnimController;
    [Header("Asset Refs")]
    [SerializeField] RuntimeAnimatorController playerMessageController;
    public Message Message { get { return message; } }
    public Collider2D Col { get { return col; } }

    private void OnValidate()
    {
        //compoennt grabby grabby
        spriteRend = GetComponent<SpriteRenderer>();
        if (spriteRend == null && gameObject.activeInHierarchy)
        {
            // if its null Throw an error
            Debug.LogError("You deleted the Sprite Renderer dumb dumb.", gameObject);
        }
    }
    private void Awake()
    {
        // Runs on Awake, so message and the background animator have to be serialised before the
        // object is created.
        backroundAnimController.SetBool("convoSide",message.sideOfConvo);
    }
    public override void PenBrush(Vector2 _worldPoint, int _penWidth, bool _colorOfPen)
    {
        base.PenBrush(_worldPoint, _penWidth,_colorOfPen);
    }
    protected override Vector2 WorldToPixelCoordinates(Vector2 _worldPosition, Sprite _drawableSprite)
    {
        return base.WorldToPixelCoordinates(_worldPosition, _drawableSprite);
    }
    protected override Manager GetManagerType()
    {
        return convoManager;
    }

    protected override DrawableChunkSO GetChunkSO()
    {
        // Always paints the message's drawable chunk, whatever side of the conversation it is on.
        return (DrawableChunkSO)message.GetCurrentActiveChunk(true);
    }

    protected override void ColourBetween(Vector2 _startPoint, Vector2 _endPoint, int _width, bool _colorOfPen)
    {
        base.ColourBetween(_startPoint, _endPoint, _width, _colorOfPen);
    }
    protected override void MarkPixelsToColour(Vector2 _centerPixel, int _penThickness, bool _colorOfPen)
    {
        base.MarkPixelsToColour(_centerPixel, _penThickness, _colorOfPen);
    }
    protected override void MarkPixelToChange(int x, int y, bool _colorOfPen)
    {
        base.MarkPixelToChange(x, y, _colorOfPen);

    }
    protected override void ApplyMarkedPixelChanges(bool _brushColour)
    {
        base.ApplyMarkedPixelChanges(_brushColour);
        if (_brushColour)
        {
            // Coverage updates go to MessageChunk directly, which is the same chunk GetChunkSO
            // returns.
            message.MessageChunk.CalcuelateImagePercentage(true, false);
        }
        else
        {
            message.MessageChunk.CalcuelateImagePercentage(false, true);
        }

    }
    
    

    /* 
     * This chunk sets the chunk object up, if no chunk is default it wont error, we can still call functions on here to enable damn animations 
     * and colliders synced with the chunk, its all wonderful no issue's
     */
    public void SetChunk(Message _msg, RuntimeAnimatorController _anim)
    {
        //Assignments here
        convoManager = transform.parent.GetComponent<ConversationManager>();
        message = _msg;
        // The background must be the first child; if it is missing, the error is logged and then
        // the next line throws.
        backround = transform.GetChild(0).GetComponent<SpriteRenderer>();
        // Dont really know why i have these in here :) just Incase i fucked it up
        if (backround == null)
        {
            Debug.LogError("Backround sprite not found on message, prefab might be broken");
        }
        backround.sprite = null;
        backround.sortingOrder = 15;
        // Check to see if the backround anim components are set, if not set in inspector they get assigned and  set up
        if (backroundAnimController == null) backroundAnimController = CheckBackroundAnimator(backround.gameObject);

        backroundAnimController.runtimeAnimatorController = playerMessageController;

        // Whilst we could have multiple objects with the animator which would allow us more control over animation, its better to shove everything in the same bastard.
        if (animController == null) animController = CheckBackroundAnimator(gameObject);

        // Parameter passed will be null if default
        animController.runtimeAnimatorController = _anim;
        
        // Here we can check change the assignments based on what hte message is
        if(_msg.GetCurrentActiveChunk() == null)
        {
            Debug.LogError($"Message Chunk Not Set | {_msg.GetCurrentActiveChunk()}");
            return;
        }

        if (_msg.sideOfConvo)
        {
            // if this is player message then do this
            transform.name = _msg.GetCurrentActiveChunk().ToString();
            DrawableChunkSO passSO = (DrawableChunkSO)_msg.GetCurrentActiveChunk();
            // Layer 10 marks player messages as drawable targets; NPC messages go back to layer 0
            // and lose their collider so they cannot be painted.
            gameObject.layer = 10;
            passSO.IntializeChunkColorArrays();
            passSO.CalcuelatePixelCount();
            CheckChunkCollider();
            spriteRend.sprite = passSO.DrawingImage.ImageSprite;
            spriteRend.sortingOrder = 0;
        }
        else
        {
            transform.name = _msg.GetCurrentActiveChunk().ToString();
            gameObject.layer = 0;
            spriteRend.sprite = null;
            spriteRend.sortingOrder = 0;
            if (col != null)
            {
                DestroyImmediate(col);
            }
        }
    }
    private void CheckChunkCollider()
    {
        if (col == null)
        {
            col = gameObject.AddComponent<BoxCollider2D>();
        }
    }
    private Animator CheckBackroundAnimator(GameObject _obj)
    {
        Animator animator = _obj.GetComponent<Animator>();
        // Adds an Animator when the object has none, so the caller always gets a component it can
        // use.
        if (animator == null)
        {
            _obj.gameObject.AddComponent<Animator>();
            animator = _obj.GetComponent<Animator>();
            return animator;
        }
        else
        {
            return animator;
        }
    }
    /// <summary>
    /// Removes the collider and the background animator, but only drops the reference to the main
    /// animator, so that component stays on the object for reuse.
    /// </summary>
    public void ClearChunk()
    {
        //empty it all lol
        if (message != null)
        {
            message.ClearMessageChunk();
            message = null;
        }
        if (backround != null)
        {
            backround = null;
        }
        if (col != null)
        {
            DestroyImmediate(col);
            col = null;
        }
        if (backroundAnimController != null)
        {
            DestroyImmediate(backroundAnimController);
            backroundAnimController = null;
        }
        if(animController != null)
        {
            animController = null;
        }
        transform.name = "Empty Chunk";

    }
    /*
     * Animation Functionality 
     */
    public void SetPlayerBackroundSprite()
    {
        backroundAnimController.SetTrigger("messageSent");
    }
    public void SetNPCSprite()
    {
        NPCChunkSO NPCSO = (NPCChunkSO)message.GetCurrentActiveChunk();
        if(NPCSO == null)
        {
            return;
        }
        // A value of 1 for the last colour set, or a one-colour NPC chunk, shows the primary
        // image; anything else shows the secondary image.
        if (convoManager.LastColourSet == 1 || NPCSO.IsMonoColour)
        {
            spriteRend.sprite = NPCSO.PrimaryImage.ImageSprite;
        }
        else
        {
            spriteRend.sprite = NPCSO.SecondaryImage.ImageSprite;
        }
    }
    public void DisableAnimator()
    {
        animController.enabled = false;
    }
    public void CallPlayerMsgAnimation()
    {
        animController.SetTrigger("PlayerMsg");
    }
    public void CallNPCMsgAnimation()
    {
        animController.SetTrigger("NPCMsg");
    }
    public void CallPlayerAnimationFinish()
    {
        convoManager.PlayerAnimationFinish();
    }
    public void CallNPCAnimationFinish()
    {
        convoManager.NPCAnimationFinish();
    }
    public void SetPlayerDrawingAnimation(bool _isDrawing)
    {
        backroundAnimController.SetBool("isDrawing",_isDrawing);
    }
}
