/*
 * Abstract ScriptableObject asset holding three serialized image references (primary, secondary
 * and drawing) that are exposed read-only. The conversation code reads the primary image's height
 * to space messages in its history.
 */
using UnityEngine;

public abstract class ChunkSO : ScriptableObject
{
    [SerializeField] protected ImageHolders primaryImage = null;
    [SerializeField] protected ImageHolders secondaryImage = null;
    [SerializeField] protected ImageHolders drawingImage = null;

    #region Accessors

    public ImageHolders PrimaryImage
    {
        get { return primaryImage; }
    }
    public ImageHolders SecondaryImage
    {
        get { return secondaryImage; }
    }
    public ImageHolders DrawingImage
    {
        get { return drawingImage; }
    }
    #endregion
}
