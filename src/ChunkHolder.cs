using FMODUnity;
using UnityEngine;


/// <summary>
/// Shared painting code: turns a world point into a pixel, marks a square brush along the stroke,
/// then writes the texture back once per call.
/// </summary>
public abstract class ChunkHolder : MonoBehaviour
{
    [SerializeField][HideInInspector] protected SpriteRenderer spriteRend; // Spriter Renderer to do funky calculations with
    protected Color32[] currentColors; // This array is used to store the current states of the pixels on our currently, this is changed based off the primary asnd secondary colors
    private Manager manager;
    private DrawableChunkSO chunkSO;
    bool wasFast;
    bool wasMeduim;
    public virtual void PenBrush(Vector2 _worldPoint, int _penWidth, bool _colorOfPen)
    {
        // Convert world point to pixel pos
        Vector2 point = WorldToPixelCoordinates(_worldPoint,spriteRend.sprite);
        // so we can change it to the _colour parameter :D
        currentColors = spriteRend.sprite.texture.GetPixels32();

        // A previous drag position of zero means the stroke has just started, so only a single dab
        // is drawn; a real stroke passing through pixel (0,0) is treated the same way.
        if (GetManagerType().PreviousDragPosition == Vector2.zero)
        {
            // If this is the first mouse click, just mark the single pixel changed
            MarkPixelsToColour(point, _penWidth, _colorOfPen);
        }
        else
        {
            ColourBetween(GetManagerType().PreviousDragPosition, point, _penWidth, _colorOfPen);
        }
        // once all marked pixels are set, we can apply the full colour change
        ApplyMarkedPixelChanges(_colorOfPen);
        // Update the last drag positon to this one so we can keep track
        GetManagerType().SetDragPosition(point);
    }
    virtual protected void ColourBetween(Vector2 _startPoint, Vector2 _endPoint, int _width, bool _colorOfPen)
    {
        // Works out the stroke length in pixels this frame. The thresholds shrink as the brush
        // gets wider: with width 10, over 90 pixels counts as fast and over 60 as medium.
        float currentDistance = Vector2.Distance(_startPoint, _endPoint);
        // These flags stop the same speed being set again while it stays in that band. A fast
        // stroke that stays fast falls through to the lower branches instead.
        if (currentDistance > (3 * (40 - _width)) && wasFast == false)
        {
            wasFast = true;
            wasMeduim = false;
            RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 1);
        }
        else if (currentDistance > (2 * (40 - _width)) && wasMeduim == false)
        {
            wasFast = false;
            wasMeduim = true;
            RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0.66f);
        }
        else if (currentDistance != 0)
        {
            wasFast = false;
            wasMeduim = false;
            RuntimeManager.StudioSystem.setParameterByName("Scrubbing_Speed", 0.33f);
        }

        Vector2 currentDrawingPos = _startPoint;
        // otherwise we will need to interpolate between
        float lerpSteps = 1 / currentDistance;
        //The brush needs to leave no gap, so the whole segment is painted
        for (float lerp = 0; lerp <= 1; lerp += lerpSteps)
        {
            currentDrawingPos = Vector2.Lerp(_startPoint, _endPoint, lerp);
            MarkPixelsToColour(currentDrawingPos, _width, _colorOfPen);
        }
    }
    virtual protected void MarkPixelsToColour(Vector2 _centerPixel, int _penThickness, bool _colorOfPen)
    {
        // Figure out how muhc area we are going to affect based on _penThickness (size)
        int centerX = (int)_centerPixel.x;
        int centerY = (int)_centerPixel.y;
        // Paints a square of side 2*thickness+1 around the centre, so a thickness of 10 covers
        // 21x21 pixels. Columns outside the sprite are skipped here; rows are checked later
        // through the array index.
        for (int x = centerX - _penThickness; x <= centerX + _penThickness; x++)
        {
            if (x < (int)spriteRend.sprite.rect.width && x >= 0)
            {
                // Here we are looping through our _penThickness
                for (int y = centerY - _penThickness; y <= centerY + _penThickness; y++)
                {
                    MarkPixelToChange(x, y, _colorOfPen);
                }
            }
        }
    }
    virtual protected void MarkPixelToChange(int x, int y, bool _colorOfPen)
    {
        // Need to transform our 2D coordinates to our 1D array here.
        // My formula for this is [ y * (number of pixels in a row) + x = array index ]
        int pixelIndex = ((int)GetChunkSO().DrawingImage.ImageSprite.rect.width) * y + x; // this makes sure we scale to the correct element of the array
        if (pixelIndex > currentColors.Length || pixelIndex < 0)
        {
            return;
        }
        // My way of doing a pixel perfect checkand aslo making sure we arent somehow going out of bounds, as our currentColors are in 255 scale and our color array is 0-1
        if (GetChunkSO().DrawingImage.ColorArray.Length > pixelIndex)
        {
            if (_colorOfPen)
            {
                /*
                 * If we are changing to drawing color, check to it doesnt already contain the color.
                 * 1. If it doesnt contain the color lets add a pixel
                 * 2. then subtract from secondary color if it is up to date with the pixel we are changing.
                 */
                Color pixelColour = currentColors[pixelIndex];
                // Only counts a pixel that is not already the primary colour, so repainting the
                // same spot never counts it twice.
                if (pixelColour != GetChunkSO().PrimaryImage.ColorArray[pixelIndex])
                {
                    GetChunkSO().AddPixelToPrimary();
                    // Removes a pixel from the secondary count only if it really held the
                    // secondary colour, so the two counts stay consistent.
                    if (currentColors[pixelIndex] == GetChunkSO().SecondaryImage.ColorArray[pixelIndex]) GetChunkSO().SubtractPixelToSecondary();
                    currentColors[pixelIndex] = new Color(GetChunkSO().PrimaryImage.ColorArray[pixelIndex].r, GetChunkSO().PrimaryImage.ColorArray[pixelIndex].g, GetChunkSO().PrimaryImage.ColorArray[pixelIndex].b, GetChunkSO().PrimaryImage.ColorArray[pixelIndex].a);
                }

            }
            else
            {

                /*
                 * If we are changing to secondary color, check to it doesnt already contain the color.
                 * 1. If it doesnt contain the color lets add a pixel
                 * 2. then subtract from primary color if it is up to date with the pixel we are changing.
                 */
                Color pixelColour = currentColors[pixelIndex];
                if (pixelColour != GetChunkSO().SecondaryImage.ColorArray[pixelIndex])
                {
                    GetChunkSO().AddPixelToSecondary();
                    if (currentColors[pixelIndex] == GetChunkSO().PrimaryImage.ColorArray[pixelIndex]) GetChunkSO().SubtractPixelToPrimary();
                    currentColors[pixelIndex] = new Color(GetChunkSO().SecondaryImage.ColorArray[pixelIndex].r, GetChunkSO().SecondaryImage.ColorArray[pixelIndex].g, GetChunkSO().SecondaryImage.ColorArray[pixelIndex].b, GetChunkSO().SecondaryImage.ColorArray[pixelIndex].a);
                }
            }
        }
    }
    /// <summary>
    /// Writes every marked pixel with a single upload, instead of one upload per pixel.
    /// </summary>
    virtual protected void ApplyMarkedPixelChanges(bool _brushColour)
    {
        GetChunkSO().DrawingImage.ImageTexture.SetPixels32(currentColors);

        GetChunkSO().DrawingImage.ImageTexture.Apply();

    }
    virtual protected Manager GetManagerType()
    {
        return manager;
    }
    virtual protected DrawableChunkSO GetChunkSO()
    {
        return chunkSO;
    }
    virtual protected Vector2 WorldToPixelCoordinates(Vector2 world_position, Sprite _drawableSprite)
    {
        // Converting from sprite units into pixel coordinates
        Vector2 local_pos = transform.InverseTransformPoint(world_position);
        var pixelWidth = _drawableSprite.rect.width;
        var pixelHeight = _drawableSprite.rect.height;
        // Pixels per world unit, scaled by the object's x scale; the same factor is used for y,
        // which assumes square pixels.
        var unitsToPixels = pixelWidth / _drawableSprite.bounds.size.x * transform.localScale.x;
        var centered_x = local_pos.x * unitsToPixels + pixelWidth / 2;
        var centered_y = local_pos.y * unitsToPixels + pixelHeight / 2;
        // Moves the origin from the sprite's centre to its bottom-left, e.g. local (0,0) on a
        // 100x50 sprite becomes (50,25).
        return new Vector2(Mathf.RoundToInt(centered_x), Mathf.RoundToInt(centered_y));
    }
}
