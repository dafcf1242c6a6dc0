using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// Runs one painting: chunks report painted percentages that fill the primary and secondary sliders
/// until the brushWeighting targets are met.
/// </summary>
public class ImageManager : Manager
{
    [SerializeField] private List<ImageChunkSO> imageChunksSO = new List<ImageChunkSO>();
    [SerializeField] private List<ImageChunkHolder> chunksHolders = new List<ImageChunkHolder>();
    [SerializeField] private GameplayManagerSO managerSO = null;

    [SerializeField] private float imageSizeMultiple = 1;
    /// <summary>
    /// Targets for primary (x) and secondary (y) slider values; both must be reached to finish.
    /// </summary>
    [SerializeField] private Vector2Int brushWeighting;
    /// <summary>
    /// Optional second pair of targets; it applies only when both components are non-zero.
    /// </summary>
    [SerializeField] private Vector2Int secondBrushWeighting = Vector2Int.zero;
    [SerializeField] [Range(0.001f, 1f)] private float fadeDrawing = 0.01f;
    [SerializeField] [Range(0.001f, 1f)] private float fadeStop = 0.05f;
    

    private List<Slider> slidersActive = new List<Slider>();
    private bool workFinished = false;

    public UnityEvent drawingEventFinish = null;

    //Everything Else
    [SerializeField] private GameObject imageChunkPrefab = null;
    [SerializeField] Slider primarySlider = null, primarySliderBackround = null;
    [SerializeField] Slider secondarySlider = null, secondarySliderBackround = null;
    [SerializeField] private RuntimeAnimatorController chunkAnimController = null;

    //Brush Sounds
    [SerializeField] [Range(0,1)] private float brushVolume;
    [SerializeField] FMODUnity.StudioEventEmitter paperSlideUpSound;
    [SerializeField] FMODUnity.StudioEventEmitter paperSlideDownSound;
    [SerializeField] FMODUnity.StudioEventEmitter chunkUpdateSound;

    #region ValidationForInspector
    private void OnValidate()
    {
        SliderValidation();
        BrushWeightingValidation();
    }
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        SliderValidation();

        managerSO.SetCursorColour(true);
    }

    // Update is called once per frame
    void Update()
    {
        bool mouseHeldDown = Input.GetMouseButton(0);
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Collider2D hitObject = Physics2D.OverlapPoint(mousePos);

        // use volume to set pen drawing sound
        FMODUnity.RuntimeManager.StudioSystem.getParameterByName("Scrubbing_Speed", out brushVolume);

        if (Input.GetMouseButtonDown(0))
        {
            FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0.15f);  // for randomness
        }

        #region New drawing Method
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
            if (hitObject != null && hitObject.transform != null)
            {
                ImageChunkHolder holder = hitObject.GetComponent<ImageChunkHolder>();

                // if holder is not Null
                if (holder != null)
                {
                    // Call Animation & Pen particles
                    managerSO.SetWorkBrushParticlesActive(true);
                    // Using holder, set colour on image chunk at mouse pos
                    holder.PenBrush(mousePos, Mathf.RoundToInt(managerSO.BrushSize / imageSizeMultiple), managerSO.BrushColour);
                }
            }
            // if not over any object
            else
            {
                previousDragPosition = Vector2.zero;
                managerSO.SetWorkBrushParticlesActive(false);
                // Stop Sound raising process
                if (brushVolume > 0)
                    FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", brushVolume - fadeStop);
            }
        }
        // if not holding down mouse and released
        else if(!mouseHeldDown)
        {
            // Clear previous drag pos
            previousDragPosition = Vector2.zero;

            // Clears release store
            noDrawingOnCurrentDrag = false;

            // Stop Sound raising process
            if (brushVolume > 0)
                FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", brushVolume - fadeStop);

            managerSO.SetWorkBrushParticlesActive(false);
        }

        // Set release into previous release
        mouseWasPreviouslyHeldDown = mouseHeldDown;
        lastHitObject = hitObject;

        #endregion
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled manager from
        // reacting to shared chunk assets.
        SubscribePercentageUpdate();
    }
    private void OnDisable()
    {
        UnsubscribePercentageUpdate();

        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0);
    }
    private void OnDestroy()
    {
        // IF reset at end of interaction
        if (clearOnEnd)
        {
            // Restores the drawable colours so painted pixels do not persist in the shared assets.
            SetChunkColour(0);
        }
        
    }

    private void SliderValidation()
    {
        if (primarySlider == null || secondarySlider == null)
        {
            Debug.LogError("Slider should be set, please set.");
        }

        // Sets both sliders back to zero even after the error log, so an unset slider throws here.
        primarySlider.value = 0;
        secondarySlider.value = 0;
    }

    /// <summary>
    /// Clamps zero targets to 1, then moves the total toward 100 by adjusting one component, e.g.
    /// 70 and 40 gives an overage of 10 and becomes 60 and 40.
    /// </summary>
    private void BrushWeightingValidation()
    {
        // 0 start Values Check
        if (brushWeighting.x <= 0) { brushWeighting.x = 1; }
        else if (brushWeighting.y <= 0) { brushWeighting.y = 1; }

        // 100% overage Check
        int overage = brushWeighting.x + brushWeighting.y - 100;
        if (overage > 0)
        {
            if (brushWeighting.y > brushWeighting.x) { brushWeighting.y -= overage; }
            else if (brushWeighting.x > brushWeighting.y) { brushWeighting.x -= overage; }
        }
        else if (overage < 0)
        {
            if (brushWeighting.x <= 50) { brushWeighting.y -= overage; }
                else {brushWeighting.x -= overage; }
        }
    }

    public void ChunkPrefabCheck()
    {
        // If in scene, not prefab, output
        // Unpacking prefab
        if(this.gameObject.scene.rootCount != 0)
        {
            if (this.gameObject.scene.name != null)
                Debug.Log($"<size=15><color=red><b>Bens FDS</b></color></size>   <color=blue> {this.gameObject.name} Has Been Unpacked from its prefab.  </color>");
        }
    }

    public void AddChunk()
    {
        // Stop if no prefab attached
        if(imageChunkPrefab == null)
        {
            Debug.LogError("If You somehow triggered this, Record steps and Contact discord user Painter#0000.");
            return;
        }

        GameObject obj = Instantiate(imageChunkPrefab);
        obj.transform.parent = this.transform;  // needs work to attach to specific location and local pos
        imageChunksSO.Add(null);
        chunksHolders.Add(obj.GetComponent<ImageChunkHolder>());
    }

    public void RemoveChunk()
    {
        // Stop if no chunks
        if (imageChunksSO.Count == 0) return;

        imageChunksSO.RemoveAt(imageChunksSO.Count - 1);
        // After removing the last entry the count equals the index of the holder that paired with
        // it.
        int lastListPos = imageChunksSO.Count;
        ImageChunkHolder imageChunk = chunksHolders[lastListPos];
        chunksHolders.Remove(imageChunk);

        DestroyImmediate(imageChunk.gameObject);
    }

    public void LoadChunksImages()
    {
        for (int i = 0; i < imageChunksSO.Count; ++i)
        {
            // Stop if either null
            if (imageChunksSO[i] != null && chunksHolders[i] != null)
            {
                chunksHolders[i].SetChunk(imageChunksSO[i], chunkAnimController);
            }
        }
    }

    public void ClearChunkImages()
    {
        // Stop if either null
        for (int i = 0; i < chunksHolders.Count; ++i)
        {
            chunksHolders[i].ClearChunk();
        }
    }

    public void SetChunkColour(int _colour)
    {
        switch (_colour)
        {
            case 0:

                foreach (ImageChunkSO chunk in imageChunksSO)
                {
                    chunk.SetDrawableColourArray();
                }
                break;
            case 1:
                foreach (ImageChunkSO chunk in imageChunksSO)
                {
                    chunk.SetPrimaryColourArray();
                }
                break;
            case 2:
                foreach (ImageChunkSO chunk in imageChunksSO)
                {
                    chunk.SetSecondaryColourArray();
                }
                break;
            default:
                break;
        }
    }

    #region Slider management & Reset


    private void SubscribePercentageUpdate ()
    {
        foreach (ImageChunkSO chunk in imageChunksSO)
        {
            chunk.percentageUpdate += UpdateImagePercentage;
        }
    }

    private void UnsubscribePercentageUpdate()
    {
        foreach (ImageChunkSO chunk in imageChunksSO)
        {
            chunk.percentageUpdate -= UpdateImagePercentage;
        }
    }


    private void UpdateImagePercentage(bool _colour,float _percentage)
    {
        if (_colour)
        {
            // The background slider jumps at once and the front slider follows it over 0.2
            // seconds.
            primarySliderBackround.value += _percentage;
            StartCoroutine(DelayedSliderCall(primarySlider, primarySliderBackround.value));
        }
        else
        {
            secondarySliderBackround.value += _percentage;
            StartCoroutine(DelayedSliderCall(secondarySlider, secondarySliderBackround.value));
        }
    }

    private IEnumerator DelayedSliderCall(Slider _slider, float _newValue, float _delay = 0.2f)
    {
        // Wait while slider val is in use
        while (slidersActive.Contains(_slider)) { yield return null; }

        // Add to active list
        slidersActive.Add(_slider);

        float timeElapsed = 0;
        float startVal = _slider.value;

        // while time elapsed is less than the given wait,
        while (timeElapsed < _delay)
        {
            // lerp lighting value from old pixels to new pixels 
            _slider.value = Mathf.Lerp(startVal, _newValue, timeElapsed / _delay);
            // increment timer
            timeElapsed += Time.deltaTime;
            // wait for next frame
            yield return null;
        }

        _slider.value = _newValue;

        // Completion is checked only after a lerp ends, so it uses the settled slider values.
        CheckSliderBrushWeighting();

        // Remove from active list
        slidersActive.Remove(_slider);
    }

    private IEnumerator DelayedDisable(float _delay = 1)
    {
        yield return new WaitForSeconds(_delay);
        this.gameObject.SetActive(false);
    }

    private void CheckSliderBrushWeighting()
    {
        // Finishes once; lerps that end during the delayed disable change nothing
        if (workFinished) return;

        // Check if done
        if (primarySlider.value >= brushWeighting.x && secondarySlider.value >= brushWeighting.y)
        {
            workFinished = true;
            // Call Finish
            drawingEventFinish.Invoke();

            // Finished, So remove particles
            managerSO.SetWorkBrushParticlesActive(false);

            // Call Disable
            StartCoroutine(DelayedDisable());
            // Returns so the finish event is not invoked a second time by the alternate targets
            // below.
            return;
        }
        
        // Check 2nd one IF max and 2nd is > 0
        if (secondBrushWeighting.x != 0 && secondBrushWeighting.y != 0
            && primarySlider.value >= secondBrushWeighting.x && secondarySlider.value >= secondBrushWeighting.y)
        {
            workFinished = true;
            // Call finish
            drawingEventFinish.Invoke();

            // Finished, So remove particles
            managerSO.SetWorkBrushParticlesActive(false);

            // Call Disable
            StartCoroutine(DelayedDisable());
        }
    }

    #endregion
    public void CallPaperSlideUp()
    {
        paperSlideUpSound.Play();
    }
    public void CallPaperSlideDown() 
    {
        paperSlideDownSound.Play();
    }
    public void CallChunkUpdate()
    {
        chunkUpdateSound.Play();
    }

}
