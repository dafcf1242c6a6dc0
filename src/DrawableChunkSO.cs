/*
 * Abstract chunk asset that keeps three images (primary, secondary and drawing) in step and counts
 * how many drawing pixels hold primary or secondary colour. Initialize prepares all three colour
 * arrays, records the shared pixel total and zeroes both counts. The Set*ColourArray methods
 * overwrite the drawing from one source and reset the counts to match, while Add/Subtract move a
 * count one pixel at a time. Clear frees the arrays and zeroes everything, so Initialize must run
 * again before they are used.
 */
using UnityEngine;

public abstract class DrawableChunkSO : ChunkSO
{
    /// <summary>
    /// Shared pixel total of all three images; keeps its old value when CalcuelatePixelCount finds
    /// a size mismatch.
    /// </summary>
    [SerializeField] protected int numberOfPixels;
    /// <summary>
    /// Held as a float, so dividing it by numberOfPixels gives a fraction rather than an integer
    /// quotient.
    /// </summary>
    [SerializeField] protected float primaryPixelsColoured;
    [SerializeField] protected float secondaryPixelsColoured;

    /// <summary>
    /// Call this function after setting the files
    /// </summary>
    public virtual void IntializeChunkColorArrays()
    {
        primaryImage.InitializeColourArrays();
        secondaryImage.InitializeColourArrays();
        drawingImage.InitializeColourArrays();

        // The return value is ignored here, so a mismatch shows up only in the log.
        CalcuelatePixelCount();

        SetPrimaryPixelCount(0);
        SetSecondaryPixelCount(0);
    }
    /// <summary>
    /// This function will clear the colour arrays
    /// Call on disable to clear array memory
    /// </summary>
    public virtual void ClearChunkColourArrays()
    {
        if (primaryImage != null) { primaryImage.ClearImageColourArrays(); };
        if (secondaryImage != null) { secondaryImage.ClearImageColourArrays(); }
        if (drawingImage != null) { drawingImage.ClearImageColourArrays(); }

        SetPrimaryPixelCount(0);
        SetSecondaryPixelCount(0);
        numberOfPixels = 0;
    }

    /// <summary>
    /// Drawing is compared with primary first, then with secondary. Example: primary and drawing at
    /// 4096 and secondary at 1024 logs an error naming the secondary sprite and returns -1.
    /// </summary>
    public int CalcuelatePixelCount()
    {
        if (drawingImage.CalcuelatePixelAmount() != primaryImage.CalcuelatePixelAmount())
        {
            Debug.LogError("Images Dont Matchup, Please Check to make sure correct Images are being used : " + primaryImage.ImageSprite, this);
            Debug.Log(drawingImage.CalcuelatePixelAmount() + "|||" + primaryImage.CalcuelatePixelAmount());
            Debug.Log(drawingImage.ImageTexture.width + "|||" + primaryImage.ImageTexture.width);
            Debug.Log(drawingImage.ImageTexture.height + "|||" + primaryImage.ImageTexture.height);
            return -1;
        }
        else if (drawingImage.CalcuelatePixelAmount() != secondaryImage.CalcuelatePixelAmount())
        {
            Debug.LogError("Images Dont Matchup, Please Check to make sure correct Images are being used : " + secondaryImage.ImageSprite, this);
            return -1;
        }
        else
        {
            numberOfPixels = drawingImage.CalcuelatePixelAmount();
            return drawingImage.CalcuelatePixelAmount();
        }
    }

    private void ClearPixelCount()
    {
        numberOfPixels = -1;
    }
    public virtual void SetDrawableColourArray()
    {
        drawingImage.SetImageToColourArray(drawingImage.ColorArray);
        SetPrimaryPixelCount(0);
        SetSecondaryPixelCount(0);
    }
    public virtual void SetPrimaryColourArray()
    {
        drawingImage.SetImageToColourArray(primaryImage.ColorArray);
        // Copying primary over the whole drawing makes every pixel primary, so its count becomes
        // the full total.
        SetPrimaryPixelCount(numberOfPixels);
        SetSecondaryPixelCount(0);
    }
    public virtual void SetSecondaryColourArray()
    {
        drawingImage.SetImageToColourArray(secondaryImage.ColorArray);
        SetSecondaryPixelCount(numberOfPixels);
        SetPrimaryPixelCount(0);
    }
    public virtual void SetBlankColourArray()
    {
        drawingImage.SetImageToColourArray(drawingImage.BlankColourArray);
        SetPrimaryPixelCount(0);
        SetSecondaryPixelCount(0);
    }
    public void AddPixelToPrimary()
    {
        // Not clamped, so it moves by exactly one per call whatever numberOfPixels is.
        primaryPixelsColoured++;
    }
    public void AddPixelToSecondary()
    {
        secondaryPixelsColoured++;
    }
    public void SubtractPixelToPrimary()
    {
        primaryPixelsColoured--;
    }
    public void SubtractPixelToSecondary()
    {
        secondaryPixelsColoured--;
    }
    public void SetPrimaryPixelCount(int _num)
    {
        primaryPixelsColoured = _num;
    }
    public void SetSecondaryPixelCount(int _num)
    {
        secondaryPixelsColoured = _num;
    }
}
