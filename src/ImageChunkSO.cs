using UnityEngine;

[CreateAssetMenu(fileName = "ImageSO", menuName = "DrawableObjects/Drawing Image", order = 1)]
public class ImageChunkSO : DrawableChunkSO
{
    /// <summary>
    /// Percentage at or above which a piece snaps to a finished colour; at 100 every pixel must be
    /// coloured.
    /// </summary>
    [SerializeField, Range(0, 100)] private float imageFillPercentage = 100;
    /// <summary>
    /// Amount sent through percentageUpdate when a piece gains or loses a finished colour, negated
    /// on loss.
    /// </summary>
    [SerializeField, Range(0, 100)] private float imageFillWeight = 50;
    [SerializeField, Range(0, 100)] private float primaryPercentageValue;
    [SerializeField, Range(0, 100)] private float secondaryPercentageValue;
    private bool isPrimaryColourSet;
    private bool isSecondaryColourSet;

    public event System.Action<bool, float> percentageUpdate;

    /// <summary>
    /// This function also calculates the percentage of an image
    /// For Manual Use
    /// </summary>
    public override void IntializeChunkColorArrays()
    {
        base.IntializeChunkColorArrays();
        CalcuelateImagePercentage(false, false);
    }
    /// <summary>
    /// This function also calcualtes the percentage of an image to reset the values
    /// For Manual Use
    /// </summary>
    public override void ClearChunkColourArrays()
    {
        base.ClearChunkColourArrays();
        CalcuelateImagePercentage(false, false);
    }

    /// <summary>
    /// Used to Calculate The Image Percentage While Drawing
    /// </summary>
    public void CalcuelateImagePercentage(bool _checkForPrimayPercentage, bool _checkForSecondaryPercentage)
    {
        // Float division; e.g. 350 of 500 pixels gives 70.
        primaryPercentageValue = (primaryPixelsColoured / numberOfPixels) * 100;
        secondaryPercentageValue = (secondaryPixelsColoured / numberOfPixels) * 100;

        // Dropping below 70 releases the finished state, so a piece can drop out between 70 and
        // the fill threshold. Only one colour is released per call because of the else.
        if (primaryPercentageValue < 70 && isPrimaryColourSet)
        {
            percentageUpdate?.Invoke(true, -imageFillWeight);
            isPrimaryColourSet = false;
        }
        else if (secondaryPercentageValue < 70 && isSecondaryColourSet)
        {
            percentageUpdate?.Invoke(false, -imageFillWeight);
            isSecondaryColourSet = false;
        }

        if (primaryPercentageValue >= imageFillPercentage && _checkForPrimayPercentage)
        {
            if (!isPrimaryColourSet && !isSecondaryColourSet) // Set Primary
            {
                // SetPrimaryColourArray recurses into this method with both checks false, so it
                // only re-evaluates the release branch before the flags are set below.
                SetPrimaryColourArray();
                isPrimaryColourSet = true;
                isSecondaryColourSet = false;

                percentageUpdate?.Invoke(true, imageFillWeight);
            }
            else if (!isPrimaryColourSet && isSecondaryColourSet)
            {
                SetPrimaryColourArray();
                isPrimaryColourSet = true;
                isSecondaryColourSet = false;

                percentageUpdate?.Invoke(true, imageFillWeight);
                percentageUpdate?.Invoke(false, -imageFillWeight);
            }
        }
        else if (secondaryPercentageValue >= imageFillPercentage && _checkForSecondaryPercentage)
        {
            // Unlike the primary branch, the snap runs even when secondary is already set,
            // repainting the image each call.
            SetSecondaryColourArray();
            if (!isSecondaryColourSet && !isPrimaryColourSet)
            {
                isPrimaryColourSet = false;
                isSecondaryColourSet = true;

                percentageUpdate?.Invoke(false, imageFillWeight);
            }
            else if (!isSecondaryColourSet && isPrimaryColourSet)
            {
                isPrimaryColourSet = false;
                isSecondaryColourSet = true;

                percentageUpdate?.Invoke(false, imageFillWeight);
                percentageUpdate?.Invoke(true, -imageFillWeight);
            }

        }
    }
    /// <summary>
    /// Calculates The Image Percentage on Demand, Usually Used For Level end game Calculations
    /// </summary>
    /// <returns></returns>
    public Vector2 CallHeavyPercentageCalcuelationLvl5()
    {
        return new Vector2(primaryPercentageValue, secondaryPercentageValue);
    }


    //Override the following functions just for the image colour percentage calculation property
    //This is done for level 4 reward

    public override void SetDrawableColourArray()
    {
        base.SetDrawableColourArray();
        // Flags are cleared without raising percentageUpdate, so listeners keep any weight they
        // were given earlier.
        isPrimaryColourSet = false;
        isSecondaryColourSet = false;
        CalcuelateImagePercentage(false, false); //bool is for chacking the percentage while drawing
    }
    public override void SetPrimaryColourArray()
    {
        base.SetPrimaryColourArray();
        CalcuelateImagePercentage(false, false);
    }
    public override void SetSecondaryColourArray()
    {
        base.SetSecondaryColourArray();
        CalcuelateImagePercentage(false, false);
    }
}
