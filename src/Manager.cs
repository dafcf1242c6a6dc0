/*
 * Base class for the drawing managers' shared pen state. Their Update loops zero
 * previousDragPosition when the pen changes collider or leaves one, and noDrawingOnCurrentDrag
 * blocks drawing until the mouse is released.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
    [SerializeField]protected bool clearOnEnd = true;

    protected bool noDrawingOnCurrentDrag = false;
    protected Vector2 previousDragPosition = Vector2.zero;
    protected Collider2D lastHitObject = null;
    protected bool mouseWasPreviouslyHeldDown = false;

    // Public getter/setter
    #region Accessors
    public Vector2 PreviousDragPosition { get { return previousDragPosition; } }

    public void SetDragPosition(Vector2 _dragPos)
    {
        previousDragPosition = _dragPos;
    }

    #endregion
}
