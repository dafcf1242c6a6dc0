using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    //SerializedFields
    [SerializeField] private string movementKeys = "Horizontal";
    private KeyCode runKey = KeyCode.LeftShift;
    [SerializeField] float walkSpeed = 5f;
    [SerializeField] float runSpeed = 10f;
    [SerializeField] bool canPlayerMove = true;

    //SerializeFields [HideInInspector]
    [SerializeField, HideInInspector] private Collider2D col = null;

    //Private Values
    private bool isRunning = false;
    private float currentInput = 0.0f;

    //SerializeFields Used to reference objects
    [SerializeField] private CameraManager cameraManager = null;
    [SerializeField] private GameplayManagerSO managerSO = null;

    private void Awake()
    {
        managerSO.SetPlayer(this);
    }

    private void Update()
    {
        // Read every frame in Update and applied in FixedUpdate so input is not missed between
        // physics steps.
        currentInput = Input.GetAxisRaw(movementKeys);

        //Used to stimulate the running to test speed
        if(managerSO.IsInDebug == true)
        {
            // Running is only possible in debug mode; otherwise isRunning keeps its last value,
            // false by default.
            isRunning = Input.GetKey(runKey);
        }
    }

    private void FixedUpdate()
    {
        //check the movement state, compare to debug state and button input.
        if(currentInput != 0)
        {
            if(canPlayerMove)
            {
                // Speeds are divided by 100 and applied per fixed step without deltaTime:
                // walkSpeed 5 moves 0.05 units per step, about 2.5 units per second at the default
                // 50 Hz.
                transform.position += (isRunning) ? new Vector3(currentInput * (runSpeed / 100), 0, 0) : new Vector3(currentInput * (walkSpeed / 100), 0, 0);
                cameraManager.StartWalking();
            }
        }else
        {
            if(canPlayerMove)
            {
                cameraManager.StopWalking();
            }
        }
    }

    //Set position of the player, used when loading a new scene
    public void PositionSet(float _tempPosX)
    {
        transform.position = new Vector3(_tempPosX, transform.position.y, transform.position.z);
    }
    
    //Set the player movement state based on _state
    public void SetPlayerMovement(bool _state, bool _stopMovementInstantly = false)
    {
        // The collider follows the movement flag, so a locked player also stops touching triggers.
        col.enabled = _state;
        canPlayerMove = _state;
        if (!_state)
        {
            cameraManager.StopWalking();

            if (_stopMovementInstantly == true)
            {
                cameraManager.SetUpdateCameraPosition(false);
            }
        }else if(_stopMovementInstantly == true)
        {
            cameraManager.SetUpdateCameraPosition(true);
            transform.position = cameraManager.transform.position;
        }
    }
}
