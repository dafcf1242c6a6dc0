/*
 * Lets a button image be painted through the ChunkHolder pen pipeline, supplying an ImageChunkSO
 * as the chunk and the ConversationManager two levels up as the manager that tracks drag
 * positions. SetChunk must run before any pen call, and each applied stroke recalculates the
 * chunk's coverage for the pen colour used.
 */
using UnityEngine;

public class ButtonHolder : ChunkHolder
{
    [SerializeField][HideInInspector] ImageChunkSO imageSO;
    [SerializeField] ConversationManager convo; // Quick Refenrce to the convo manager for info when we call pen functions
    private void OnDisable()
    {
        // Runs on every disable, so imageSO has to be assigned by then or this call fails.
        imageSO.SetDrawableColourArray();
    }

    protected override Manager GetManagerType()
    {
       return convo;
    }

    protected override DrawableChunkSO GetChunkSO()
    {
        return imageSO;
    }
    public override void PenBrush(Vector2 _worldPoint, int _penWidth, bool _colorOfPen)
    {
        // convert world point to pixel
        base.PenBrush(_worldPoint, _penWidth, _colorOfPen);
    }
    protected override Vector2 WorldToPixelCoordinates(Vector2 _worldPosition, Sprite _drawableSprite)
    {
        return base.WorldToPixelCoordinates(_worldPosition, _drawableSprite);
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
        // The flag pair tells the chunk which colour was just painted: (true, false) after a
        // primary stroke, (false, true) after a secondary one.
        if (_brushColour)
        {
            imageSO.CalcuelateImagePercentage(true, false);
        }
        else
        {
            imageSO.CalcuelateImagePercentage(false, true);
        }
    }


    public void SetChunk(ImageChunkSO _image)
    {
        // A null chunk leaves the previous chunk, sprite and manager in place.
        if (_image == null)
        {
            return;
        }
        else
        {
            imageSO = _image;
            transform.name = _image.ToString();
            // The manager comes from the grandparent, not the direct parent.
            convo = transform.parent.parent.GetComponent<ConversationManager>();
            _image.IntializeChunkColorArrays();
            spriteRend.sprite = _image.DrawingImage.ImageSprite;
            _image.CalcuelatePixelCount();
        }
    }
}
