/*
 * Wraps one sprite and caches two per-pixel arrays for its texture: its original colours and a
 * uniform blank fill. InitializeColourArrays must run before the SetImage methods, which write one
 * of these arrays, or a given one, into the sprite's texture and apply it; before that they only
 * log an error.
 */
using UnityEngine;

[System.Serializable]
public class ImageHolders
{
    [SerializeField] Sprite sprite;
    [SerializeField][HideInInspector] bool isImageInitialized;
    [SerializeField][HideInInspector] Color[] blankColourArray;
    [SerializeField][HideInInspector] Color[] colorArray;
    private static Color clearColour = new Color(255, 255, 255, 255);

    public Sprite ImageSprite { get { return sprite; } }
    public Texture2D ImageTexture { get { return sprite.texture; } }
    public Color[] BlankColourArray { get { return blankColourArray; } }
    public Color[] ColorArray { get { return colorArray; } }

    public void InitializeColourArrays()
    {
        if (sprite == null)
        {
            Debug.LogError("Sprite Has Not Beeen Set", sprite);
            return;
        }
        // Reinitializing first restores the texture to its stored colours, then rebuilds both
        // arrays from it.
        if (isImageInitialized) { ClearImageColourArrays(); }
        blankColourArray = new Color[CalcuelatePixelAmount()];
        colorArray = new Color[CalcuelatePixelAmount()];
        int pixelIndex = 0;
        // Rows are outer and columns inner, so index = y * width + x; on a 4-pixel-wide texture,
        // pixel (1, 2) lands at 9, the same layout ChunkHolder uses.
        for (int y = 0; y < ImageTexture.height; y++)
        {
            for (int x = 0; x < ImageTexture.width; x++)
            {
                blankColourArray[pixelIndex] = clearColour;
                colorArray[pixelIndex] = ImageTexture.GetPixel(x, y);
                pixelIndex++;
            }
        }
        isImageInitialized = true;
    }
    public void ClearImageColourArrays()
    {
        // The texture is restored from colorArray before the arrays are emptied; on an
        // uninitialized image this only logs an error.
        SetImageDefault();
        blankColourArray = new Color[0];
        colorArray = new Color[0];
        isImageInitialized = false;
    }
    public float GetHeightInUnits()
    {
        if (sprite != null)
        {
            return ImageTexture.height / ImageSprite.pixelsPerUnit;
        }
        // -1 signals that no sprite is set.
        return -1f;
    }
    public float GetWidthInUnits()
    {
        return ImageTexture.width / ImageSprite.pixelsPerUnit;
    }
    public void SetImageBlank()
    {
        if (isImageInitialized)
        {
            ImageTexture.SetPixels(blankColourArray);
            ImageTexture.Apply();
        }
        else
        {
            Debug.LogError("Image Has not been initialize, Please initialize before trying to change pixels");
        }
    }
    public void SetImageDefault()
    {
        if (isImageInitialized)
        {
            ImageTexture.SetPixels(colorArray);
            ImageTexture.Apply();
        }
        else
        {
            Debug.LogError("Image Has not been initialize, Please initialize before trying to change pixels");
        }
    }
    public void SetImageToColourArray(Color[] _colourArray)
    {
        if (isImageInitialized)
        {
            ImageTexture.SetPixels(_colourArray);
            ImageTexture.Apply();
        }
        else
        {
            Debug.LogError($"Image Has not been initialize, Please initialize before trying to change pixels : {sprite.name}");
        }
    }
    public int CalcuelatePixelAmount()
    {
        if (sprite == null)
        {
            Debug.LogError("Sprite Has Not Beeen Set",sprite);
            return -1;
        }
        return (ImageTexture.width * ImageTexture.height) ;
    }

}
