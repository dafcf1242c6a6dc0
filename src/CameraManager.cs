/*
 * Moves this object each frame toward the player by a fixed fraction of the gap, with the goal
 * shifted one unit toward the cursor once the cursor leaves a rectangular dead zone around the
 * player. Start reads the player and cursor transforms from the shared gameplay asset, which Awake
 * has already registered this component with. While walking, the height is replaced by a sine wave
 * before the follow step, and a step sound plays near the wave's low point. Other scripts switch
 * walking, cursor lean and all movement on or off through the public setters.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    [Header("Object References")]
    [SerializeField] private Camera mainCamera;
    [SerializeField] private Camera paralaxingCamera;
    private Transform player;
    private Transform cursor;
    [SerializeField] private Animator changingAnimator;
    [SerializeField] private SpriteRenderer changingSprite;
    [SerializeField] private GameplayManagerSO gamemanagerSO;
    [SerializeField] private FMODUnity.StudioEventEmitter stepSound;

    [Header("Tunable Values")]
    [SerializeField] private float cameraLerp = 0.125f;

    [Header("Walk Shake Variables")]
    [SerializeField] private float speed = 1.0f;
    [SerializeField] private float depth = 1.0f;
    private bool isWalking;

    [Header("Cursor Movement")]
    [SerializeField] private bool showViewBox;
    [SerializeField] private bool calcuelateCursorPos = true;
    [SerializeField] private Vector2 cursorDeadzoneSize = new Vector2(5, 3);
    private bool moveViewPort;

    [SerializeField] private Vector2 directionWeighting = Vector2.one;

    private bool updateCamera = true;

    public Camera MainCam { get { return mainCamera; } }
    public Camera ParlaxCam { get { return paralaxingCamera; } }
    public Animator ChangingAnimator { get { return changingAnimator; } }
    public SpriteRenderer ChangingSprite { get { return changingSprite; } }

    /// <summary>
    /// Holds the result of the last Update, and keeps that value while cursor lean or camera
    /// updates are switched off.
    /// </summary>
    public bool MoveViewPort { get { return moveViewPort; } }
    public Vector2 CursorDeadzoneSize { get { return cursorDeadzoneSize; } }




    private void Awake()
    {
        gamemanagerSO.SetCamera(this,false);
    }
    private void Start()
    {
        // This only logs the problem, and Start still carries on to fetch the player and cursor.
        if(paralaxingCamera.transform.parent != mainCamera.transform.parent)
        {
            Debug.LogError("Camera arent parented to mangager, please make sure objects are parent toghter for paralaxing");
        }
        cursor = gamemanagerSO.Cursor.transform;
        player = gamemanagerSO.Player.transform;
    }
    private void Update()
    {
        if (!updateCamera){
            return;
        }

        Vector3 GoalPos = player.transform.position;
        if (calcuelateCursorPos)
        {
            Vector3 dist = (player.transform.position - cursor.position);

            // The dead zone sizes act as half-extents: with (5, 3), a cursor 6 units to the side
            // triggers the lean, but one 4 units away does not.
            Vector2 oneDDistance = new Vector2(Mathf.Abs(dist.x), Mathf.Abs(dist.y));

            // Leans toward the cursor only while it is outside the dead zone on either axis.
            moveViewPort = oneDDistance.x > cursorDeadzoneSize.x || oneDDistance.y > cursorDeadzoneSize.y;

            dist = dist.normalized;

            if (!isWalking)
            {
                // Vertical weighting is applied only while standing still.
                dist.y *= directionWeighting.y;
            }

            if (moveViewPort)
            {
                dist.x *= directionWeighting.x;
                // dist points from the cursor to the player, so subtracting it moves the goal
                // toward the cursor; a player at (0,0) and a cursor at (6,0) give a goal of (1,0)
                // with unit weighting.
                GoalPos -= dist;
            }
        }
        if (isWalking)
        {
            CallWalkShake();
        }


        // A constant t covers 12.5% of the remaining gap per frame, so a gap of 8 becomes 7 after
        // one frame and the smoothing depends on frame rate.
        transform.position = Vector3.Lerp(transform.position, GoalPos, cameraLerp);


    }

    private void OnGUI()
    {
    }

    private void OnDrawGizmos()
    {
        if (showViewBox)
        {
            Gizmos.color = Color.green;
            // The size is doubled because the dead zone is measured from the centre in each
            // direction.
            Gizmos.DrawWireCube(transform.position, new Vector3(cursorDeadzoneSize.x * 2, cursorDeadzoneSize.y * 2, 10));
            Gizmos.color = Color.white;
        }
    }

    private void CallWalkShake()
    {    
        // This is an absolute height between -depth and +depth, not an offset from the player.
        float y = depth * Mathf.Sin(Time.timeSinceLevelLoad * speed);
        transform.position = new Vector3(transform.position.x, y, transform.position.z);

        // Fires while the wave is within 0.0005 of its lowest point.
        if(y <= -(depth - 0.0005f))
        {
            stepSound.Play();
        }
    }

    public void StartWalking()
    {
        isWalking = true;
    }

    public void StopWalking()
    {
        isWalking = false;
    }

    public void SetCursorMovement(bool _state)
    {
        calcuelateCursorPos = _state;
    }

    public void SetUpdateCameraPosition(bool _state)
    {
        updateCamera = _state;
    }
}
