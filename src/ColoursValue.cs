using UnityEngine;

/*
 * This is a script for edtiting colours around the Paintable Interface,  
 * We can then reference this! :D
 */
public static class ColoursValue
{
    /// <summary>
    /// Maps each paintable colour to its Unity colour; any value not listed here falls through to
    /// black.
    /// </summary>
    public static Color ReturnPaintableColour(PaintableColors _colour)
    {
        switch (_colour)
        {
            case PaintableColors.Red:
                return Color.red;
            case PaintableColors.Yellow:
                return Color.yellow;
            case PaintableColors.Blue:
                return Color.blue;
            case PaintableColors.Green:
                return Color.green;
            default:
                return Color.black;
        }
    }
}
