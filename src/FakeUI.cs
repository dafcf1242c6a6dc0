/*
 * Caches the manager's main camera at Start; Update does nothing.
 */
using UnityEngine;

public class FakeUI : MonoBehaviour
{
    [SerializeField]
    private GameplayManagerSO managerSO;

    private Camera cam;

    void Start()
    {
        cam = managerSO.CameraManager.MainCam;
    }

    void Update()
    {
        
    }
}
