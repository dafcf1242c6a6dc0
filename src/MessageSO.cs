using UnityEngine;

/// <summary>
/// Message can be disabled after level 3
/// Room for imporvement just to do everything to level 3 or some other function as the calcuelate image colour function works the exact same as image
/// </summary>
public class MessageSO : DrawableChunkSO
{
    /// <summary>
    /// Returns 0 when uncoloured, 1 when primary leads or ties, 2 when secondary leads.
    /// </summary>
    public int CalcuelateImageColour()
    {
        if (primaryPixelsColoured == 0 && secondaryPixelsColoured == 0) { return 0; }
        // A tie above zero counts as primary.
        if (primaryPixelsColoured >= secondaryPixelsColoured)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }


    //Override the following functions just for the image colour percentage calculation property
    //This is done for level 4 reward

    public override void IntializeChunkColorArrays()
    {
        base.IntializeChunkColorArrays();
    }
    public override void ClearChunkColourArrays()
    {
        base.ClearChunkColourArrays();
    }
}
