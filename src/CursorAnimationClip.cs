/*
 * Animates the mouse cursor by cycling through a set of textures, and carries trail and brush
 * sizes for standard and 4K displays.
 */
using UnityEngine;

[System.Serializable]
public class CursorAnimationClip
{
    [Header("AnimationData")]
    [SerializeField] Texture2D[] _mouseFrames = new Texture2D[2];
    [Range(0.1f, 5)][SerializeField] private float frameRate = 0.1f;
    [SerializeField] float cursorHotScale = 1f;

    [Header("BrushData")]
    [SerializeField] float cursorTrailScaleStandard = 1f;
    [SerializeField] float cursorTrailScale4K = 1f;
    [SerializeField] int cursorBrushSize = 10;
    [SerializeField] int cursorBrushSize4K = 10;

    private float frameTimer;
    private int currentFrame;

    public float TrailSize { get { return cursorTrailScaleStandard; } }
    public float TrailSize4K { get { return cursorTrailScale4K; } }

    public int BrushSize { get { return cursorBrushSize; } }
    public int BrushSize4K { get { return cursorBrushSize4K; } }
    int frameCount => _mouseFrames.Length;

    public void CallAnimationUpdate()
    {
        // Time accumulates until the timer is non-negative, then frameRate is paid back and the
        // next frame shown. With frameRate 0.1 and a 0.016 step the timer falls to -0.084, so
        // roughly 0.1 seconds pass before the next change.
        frameTimer += Time.deltaTime;
        if (frameTimer >= 0)
        {
            frameTimer -= frameRate;
            currentFrame = (currentFrame + 1) % frameCount;
            // The hotspot uses cursorHotScale for both x and y, and the software mode draws the
            // texture as given.
            Cursor.SetCursor(_mouseFrames[currentFrame], new Vector2(cursorHotScale,cursorHotScale), CursorMode.ForceSoftware);
        }
    }
    public void ResetAnimationClip()
    { 
        frameTimer = 0f; 
        currentFrame = 0;
    }
}
