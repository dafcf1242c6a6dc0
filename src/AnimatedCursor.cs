/*
 * Drives the cursor: each frame it follows the mouse in world space, advances the active
 * CursorAnimationClip, and tints its trail while a conversation is on and the left button is held.
 * The clip index starts from managerSO.BrushIndex and steps up or down through cursorClips. Each
 * successful step reports to managerSO and takes the trail width and brush size from the new clip,
 * with a separate trail width at 3840x2160. Every step attempt also starts a coroutine that shows
 * an increase or decrease sprite and then fires particles and sound; isDisplayingImage keeps a
 * second message from overlapping it. Other objects use the public methods to switch sprites and
 * emission on the conversation and work particle systems, and to change the trail's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using UnityEngine.UI;

public class AnimatedCursor : MonoBehaviour
{
    [Header("Managers")]
    [SerializeField]
    private GameplayManagerSO managerSO;
    [SerializeField]
    private int startingCursorIndex;
    [Header("Cursor Values")]
    [SerializeField]
    private CursorAnimationClip[] cursorClips;
    /// <summary>
    /// Start sets this only when BrushIndex is in range, and each clip step sets it again; Update
    /// animates it every frame.
    /// </summary>
    private CursorAnimationClip currentActiveClip;

    [Header("Tunable Values")]
    [SerializeField]
    private float messageHoldTime = 1.0f;
    [SerializeField]
    private Color primaryColour = Color.green;
    [SerializeField]
    private Color secondaryColour = Color.red;
    [SerializeField]
    private float workEmmissionRate = 2.0f;
    [SerializeField]
    private float convoEmmissionRate = 2.0f;
    [SerializeField]
    private Sprite increaseImage;
    [SerializeField]
    private Sprite decreaseImage;
    [SerializeField]
    private bool isGameplayCursor = true;

    [Header("Drawing Particle System")]
    [SerializeField]
    private ParticleSystem[] convoParticles;
    [Header("Sprites For Particles")]
    [SerializeField]
    private Sprite[] convoPrimarySprite = new Sprite[5];
    [SerializeField]
    private Sprite[] convoSecondarySprite = new Sprite[5];

    [SerializeField]
    private ParticleSystem[] workParticles;
    [SerializeField]
    private Sprite[] workPrimarySprite = new Sprite[5];
    [SerializeField]
    private Sprite[] workSecondarySprite = new Sprite[5];

    [Header("Cursor Change Particle System")]
    [SerializeField]
    private ParticleSystem changeParticle;
    [SerializeField]
    private ParticleSystem positiveParticle;
    [SerializeField]
    private ParticleSystem negitiveParticle;
    [SerializeField]
    private ParticleSystem garbledParticle;
    [SerializeField]
    private ParticleSystem outlineParticle;
    [SerializeField]
    private ParticleSystem orangeParticle;

    [Header("Object Refs")]
    [SerializeField]
    private TrailRenderer tr;

    /// <summary>
    /// Set while the change-message coroutine runs, and blocks any new message until that run ends
    /// or ResetDropdownCall clears it.
    /// </summary>
    [SerializeField]
    private bool isDisplayingImage;
    /// <summary>
    /// Set by SetTrailColourActive; while true, holding the left button colours the trail from
    /// managerSO.BrushColour.
    /// </summary>
    private bool isInConvo;

    [SerializeField]
    private StudioEventEmitter increaseCursorEvent;
    [SerializeField]
    private StudioEventEmitter decreaseCursorEvent;

    [SerializeField]
    private StudioEventEmitter scrubbingParticleSound;

    public int CursorIndex { get { return startingCursorIndex; } }
    public bool IsDisplayingImage { get { return isDisplayingImage; } }


    private void Awake()
    {
        // Registering in Awake means the manager already holds this cursor by the time Start
        // methods run.
        managerSO.SetCursor(this, false);
    }

    void Start()
    {    
        CheckSpriteArrays(convoPrimarySprite, convoSecondarySprite);
        CheckSpriteArrays(workPrimarySprite, workSecondarySprite);

        // The manager's saved brush index replaces the serialized value each time Start runs.
        startingCursorIndex = managerSO.BrushIndex;

        // An out-of-range index leaves currentActiveClip unset and skips the trail and brush-size
        // setup.
        if(startingCursorIndex >= cursorClips.Length || startingCursorIndex < 0)
        {
            return;
        }

        currentActiveClip = cursorClips[startingCursorIndex];

        // Only an exact 3840x2160 display uses TrailSize4K; any other size, such as 2560x1440,
        // uses TrailSize. Brush size is rounded with Mathf.RoundToInt, which rounds halves to
        // even, so 4.5 becomes 4 and 5.5 becomes 6.
        if (Screen.currentResolution.height == 2160 && Screen.currentResolution.width == 3840)
        {
            tr.startWidth = cursorClips[startingCursorIndex].TrailSize4K;
            managerSO.SetBrushSize(Mathf.RoundToInt(currentActiveClip.BrushSize),false);
        }

        else
        {
            tr.startWidth = cursorClips[startingCursorIndex].TrailSize;
            managerSO.SetBrushSize(Mathf.RoundToInt(currentActiveClip.BrushSize),false);
        }
    }

    private void OnValidate()
    {
        
    }

    void Update()
    {
        currentActiveClip.CallAnimationUpdate();

        // Gameplay cursors convert through the manager's main camera and other cursors through
        // Camera.main. Z is set to 0 so the cursor stays on the 2D plane.
        if (isGameplayCursor)
        {
            Vector3 mouse = managerSO.CameraManager.MainCam.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mouse.x, mouse.y, 0);
        }

        else
        {
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mouse.x, mouse.y, 0);
        }

        // Releasing the button turns the trail white. Holding it outside a conversation keeps
        // whatever colour the trail already had.
        if(isInConvo && Input.GetMouseButton(0))
        {
            if (managerSO.BrushColour)
            {
                tr.startColor = primaryColour;
                tr.endColor = primaryColour;
            }

            else
            {
                tr.startColor = secondaryColour;
                tr.endColor = secondaryColour;
            }
        }

        else if(!Input.GetMouseButton(0))
        {
            tr.startColor = Color.white;
            tr.endColor = Color.white;
        }

        // The arrow keys step clips only on the gameplay cursor, and only while the manager is in
        // debug mode.
        if (isGameplayCursor && managerSO.IsInDebug)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
                SetClipUp();

            if (Input.GetKeyDown(KeyCode.DownArrow))
                SetClipDown();
        }
    }

    /// <summary>
    /// The index is raised first and the message coroutine starts before the bounds check. Because
    /// of this, the increase visuals and sound play even when the step is undone.
    /// </summary>
    public void SetClipUp()
    {
        currentActiveClip.ResetAnimationClip();

        startingCursorIndex++;

        StartCoroutine(CallImageUI(true, messageHoldTime));

        // With 3 clips at index 2, the index becomes 3, fails this check and goes back to 2, so
        // the manager's index is left unchanged.
        if (startingCursorIndex < cursorClips.Length)
        {
            managerSO.AddCursorIndex();
            currentActiveClip = cursorClips[startingCursorIndex];

            if (Screen.currentResolution.height == 2160 && Screen.currentResolution.width == 3840)
            {
                tr.startWidth = cursorClips[startingCursorIndex].TrailSize4K;
                managerSO.SetBrushSize(Mathf.RoundToInt(currentActiveClip.BrushSize), false);
            }

            else
            {
                tr.startWidth = cursorClips[startingCursorIndex].TrailSize;
                managerSO.SetBrushSize(Mathf.RoundToInt(currentActiveClip.BrushSize), false);
            }
        }

        else
        {
            startingCursorIndex--;
        }
    }

    /// <summary>
    /// This mirrors SetClipUp: at index 0 the index drops to -1, fails the check and is set back to
    /// 0, though the decrease message still runs.
    /// </summary>
    public void SetClipDown()
    {
        currentActiveClip.ResetAnimationClip();

        startingCursorIndex--;

        StartCoroutine(CallImageUI(false, messageHoldTime));

        if (startingCursorIndex >= 0)
        {
            managerSO.SubtractCursorIndex();
            currentActiveClip = cursorClips[startingCursorIndex];

            if (Screen.currentResolution.height == 2160 && Screen.currentResolution.width == 3840)
            {
                tr.startWidth = cursorClips[startingCursorIndex].TrailSize4K;
                managerSO.SetBrushSize(Mathf.RoundToInt(currentActiveClip.BrushSize), false);
            }

            else
            {
                tr.startWidth = cursorClips[startingCursorIndex].TrailSize;
                managerSO.SetBrushSize(Mathf.RoundToInt(currentActiveClip.BrushSize), false);
            }
        }

        else
        {
            startingCursorIndex++;
        }
    }

    /// <summary>
    /// A true _image selects the increase visuals. The sequence is: set the sprite, wait 1.5 s,
    /// trigger "GoDown", wait 0.33 s, fire the particles and sound, wait _length, then clear the
    /// flag and trigger "GoUp". With messageHoldTime at 1.0 a run lasts about 2.83 s. If a message
    /// is already showing, the coroutine ends at once and shows nothing.
    /// </summary>
    private IEnumerator CallImageUI(bool _image, float _length)
    {
        if (!isDisplayingImage)
        {
            isDisplayingImage = true;

            if (_image)
                managerSO.CameraManager.ChangingSprite.sprite = increaseImage;

            else
                managerSO.CameraManager.ChangingSprite.sprite = decreaseImage;

            yield return new WaitForSeconds(1.5f);
            managerSO.CameraManager.ChangingAnimator.SetTrigger("GoDown");
            yield return new WaitForSeconds(0.33f);

            if (_image)
            {
                // Effects start by activating their GameObjects.
                positiveParticle.gameObject.SetActive(true);
                increaseCursorEvent.Play();
            }

            else
            {
                negitiveParticle.gameObject.SetActive(true);
                decreaseCursorEvent.Play();
            }
               
            changeParticle.gameObject.SetActive(true);
            garbledParticle.gameObject.SetActive(true);
            outlineParticle.gameObject.SetActive(true);
            yield return new WaitForSeconds(_length);
            isDisplayingImage = false;
            managerSO.CameraManager.ChangingAnimator.SetTrigger("GoUp");
        }
    }

    /// <summary>
    /// Clears the message flag from outside so a new message can start. A coroutine already running
    /// still fires its later triggers.
    /// </summary>
    public void ResetDropdownCall()
    {
        isDisplayingImage = false;
    }

    /// <summary>
    /// Only reports problems and never repairs the arrays. A length mismatch or an empty slot logs
    /// an error and pauses the editor through Debug.Break, and each empty slot logs separately.
    /// </summary>
    private void CheckSpriteArrays(Sprite[] _primary, Sprite[] _secondary)
    {
        if (_primary.Length == _secondary.Length)
        {
            for (int i = 0; i < _primary.Length; i++)
            {
                if (_primary[i] == null)
                {
                    Debug.LogError("Sprite " + i + " Is Not Set. Please Set.");
                    Debug.Break();
                }

                if (_secondary[i] == null)
                {
                    Debug.LogError("Sprite " + i + " Is Not Set. Please Set.");
                    Debug.Break();
                }
            }
        }

        else
        {
            Debug.LogError("Smth broken with sprites");
            Debug.Break();
        }
    }

    /// <summary>
    /// The loop count comes from convoParticles, and each index i also reads workParticles and all
    /// four sprite arrays.
    /// </summary>
    public void SetParticleSystemColour(bool _isPrimary)
    {
        for (int i = 0; i < convoParticles.Length; i++)
        {
            // Unity particle modules are handles to their system, so setting a sprite through this
            // local copy changes the system itself.
            ParticleSystem.TextureSheetAnimationModule part = convoParticles[i].textureSheetAnimation;
            ParticleSystem.TextureSheetAnimationModule workPart = workParticles[i].textureSheetAnimation;

            if (_isPrimary)
            {
                part.SetSprite(0,convoPrimarySprite[i]);
                workPart.SetSprite(0,workPrimarySprite[i]);
            }

            else
            {
                part.SetSprite(0, convoSecondarySprite[i]);
                workPart.SetSprite(0, workSecondarySprite[i]);
            }
                
        }
    }

    /// <summary>
    /// Switching off leaves the systems running but sets distance emission to 0, so moving the
    /// cursor emits nothing.
    /// </summary>
    public void SetConvoParticleActive(bool _active)
    {
        if (_active)
        {
            foreach (ParticleSystem t in convoParticles)
            {
                ParticleSystem.EmissionModule part = t.emission;
                part.rateOverDistance = convoEmmissionRate;
            }
        }

        else
        {
            foreach (ParticleSystem t in convoParticles)
            {
                ParticleSystem.EmissionModule part = t.emission;
                part.rateOverDistance = 0;
            }
        }
    }

    public void SetWorkParticleActive(bool _active)
    {
        if (_active)
        {
            foreach (ParticleSystem t in workParticles)
            {
                ParticleSystem.EmissionModule part = t.emission;
                part.rateOverDistance = workEmmissionRate;
            }
        }

        else
        {
            foreach (ParticleSystem t in workParticles)
            {
                ParticleSystem.EmissionModule part = t.emission;
                part.rateOverDistance = 0;
            }
        }
    }


    /// <summary>
    /// Each change of conversation state resets the trail to white; Update recolours it on the next
    /// held click.
    /// </summary>
    public void SetTrailColourActive(bool _state)
    {
        isInConvo = _state;
        tr.startColor = Color.white;
        tr.endColor = Color.white;
    }

    public void CallOrangeParticles()
    {
        orangeParticle.gameObject.SetActive(true);
    }

    public void SetTrailActive(bool _state)
    {
        // Toggles the whole trail GameObject, while SetTrailEnable below toggles only the renderer
        // component.
        tr.gameObject.SetActive(_state);
    }

    public void SetTrailEnable(bool _state)
    {
        tr.enabled = (_state);
    }
}
