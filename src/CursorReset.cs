/*
 * Resets the manager's cursor index to 0 in Awake.
 */
using UnityEngine;

public class CursorReset : MonoBehaviour
{
    [SerializeField]
    private GameplayManagerSO managerSO;

    private void Awake()
    {
        managerSO.IntializeCusorIndex(0, false);
    }
}
