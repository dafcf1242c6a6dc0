/*
 * Tracks whether a 2D trigger overlap is active and raises playerEnter or playerExit on each enter
 * and exit.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class EventPlayerTrigger : MonoBehaviour
{
    public UnityEvent playerEnter;
    public UnityEvent playerExit;

    private bool isPlayerColliding;

    /// <summary>
    /// Overlaps aren't counted, so a single exit clears the flag even if another collider still
    /// overlaps.
    /// </summary>
    public bool IsPlayerColliding { get { return isPlayerColliding; } }
    private void OnTriggerEnter2D(Collider2D _col2D)
    {
        isPlayerColliding = true;


        playerEnter?.Invoke();
    }

    private void OnTriggerExit2D(Collider2D _col2D)
    {
        isPlayerColliding = false;


        playerExit?.Invoke();
    }

}
