/*
 * Makes a drawable image chunk paintable and reacts when painting fills it. SetChunk assigns the
 * ImageChunkSO, the ImageManager on the parent, the sprite and an Animator. Pen strokes then go
 * through ChunkHolder, and each applied stroke recalculates the chunk's percentage. The chunk's
 * percentageUpdate event, subscribed while enabled, drives CallAnimationCheck, which flashes the
 * UI and notifies the manager.
 */
using UnityEngine;

/*
 This class controls the drawable prefabs that are clicked on when player interacts with them
 */
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Collider2D))]
public class ImageChunkHolder : ChunkHolder
{
    [SerializeField] ImageChunkSO imageSO; // Where is the image data?? Our file of course!
    [SerializeField] protected ImageManager imageManager; // This is for event calls based of player action, or when player clicks a notebook a listener is called on this object
    [SerializeField] protected Animator anim;

    /// <summary>
    /// Pen colour recorded at the last flash, compared with the incoming colour in
    /// CallAnimationCheck.
    /// </summary>
    bool lastSetColour;
    bool firstSet;
    /// <summary>
    /// Editor validation callback that re-reads the SpriteRenderer the base class paints into; only
    /// active objects report a missing one.
    /// </summary>
    private void OnValidate()
    {
        /*
         * Search for these on the object, if they dont exist thats a pretty big issue
         */
        spriteRend = GetComponent<SpriteRenderer>();

        if (spriteRend == null && gameObject.activeInHierarchy)
        {
            Debug.LogError("You Deleted the Sprite Renderer dumb dumb.", gameObject);
        }
    }

    private void OnEnable()
    {
        // The subscription lives only while enabled, so imageSO must already be assigned when the
        // object is enabled.
        imageSO.percentageUpdate += CallAnimationCheck;
    }
    private void OnDisable()
    {
        imageSO.percentageUpdate -= CallAnimationCheck;
    }
    #region Pen Functions
    public override void PenBrush(Vector2 _worldPoint, int _penWidth, bool _colorOfPen)
    {
        // convert world point to pixel
        base.PenBrush(_worldPoint, _penWidth, _colorOfPen);
    }
    protected override Vector2 WorldToPixelCoordinates(Vector2 _worldPosition, Sprite _drawableSprite)
    {
        return base.WorldToPixelCoordinates(_worldPosition, _drawableSprite);
    }
    protected override Manager GetManagerType()
    {
        return imageManager;
    }

    protected override DrawableChunkSO GetChunkSO()
    {
        return imageSO;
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
            imageSO.CalcuelateImagePercentage(true, false);
        }
        else
        {
            imageSO.CalcuelateImagePercentage(false, true);
        }
    }
    #endregion

    #region Chunk Functionality  
    public void SetChunk(ImageChunkSO _image, RuntimeAnimatorController _anim)
    {
        // A null chunk clears the current one instead of assigning.
        if (_image == null)
        {
            ClearChunk();
            return;
        }
        // An enabled holder moves its subscription from the old asset to the new one.
        if (isActiveAndEnabled) imageSO.percentageUpdate -= CallAnimationCheck;
        imageSO = _image;
        if (isActiveAndEnabled) imageSO.percentageUpdate += CallAnimationCheck;
        transform.name = _image.ToString();
        // Taken from the direct parent, whereas the button holder looks two levels up.
        imageManager = transform.parent.GetComponent<ImageManager>();
        _image.IntializeChunkColorArrays();
        spriteRend.sprite = _image.DrawingImage.ImageSprite;
        _image.CalcuelatePixelCount();
        anim = GetComponent<Animator>();
        // An Animator is added when the object has none, so the controller can always be assigned.
        if(anim == null)
        {
            anim = gameObject.AddComponent<Animator>();
        }
        anim.runtimeAnimatorController = _anim;
    }
    public void ClearChunk()
    {
        // Nothing happens when no chunk was ever set; otherwise imageSO keeps its reference while
        // its arrays are cleared and the sprite removed.
        if(imageSO != null)
        {
            imageSO.ClearChunkColourArrays();
            transform.name = "Empty Chunk";
            spriteRend.sprite = null;
        }
    }
    #endregion

    #region Animation Checks
    public void CallAnimationCheck(bool _colour, float _percentage)
    {
        // The first branch needs a colour different from the last flashed one and an x value of
        // 100; the second needs only a y value of 100. Example: lastSetColour false, a primary
        // event with x at 100 flashes and stores true, so later primary events skip this branch.
        if (lastSetColour != _colour && imageSO.CallHeavyPercentageCalcuelationLvl5().x == 100)
        {
            lastSetColour = _colour;
            anim.SetTrigger("FlashUI");
            imageManager.CallChunkUpdate();
        }
        else if ((!firstSet && imageSO.CallHeavyPercentageCalcuelationLvl5().y == 100) || imageSO.CallHeavyPercentageCalcuelationLvl5().y == 100)
        {
            firstSet = true;
            lastSetColour = _colour;
            anim.SetTrigger("FlashUI");
            imageManager.CallChunkUpdate();
        }
    }
    #endregion
}
