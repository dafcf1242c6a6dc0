/*
 * Plays a hover sound when the mouse enters this object's 2D collider; on click it invokes
 * clickEvent and then plays a click sound.
 */
using UnityEngine;
using UnityEngine.Events;
using FMODUnity;


[RequireComponent(typeof(Collider2D))]
public class Clickable : MonoBehaviour
{
    public UnityEvent clickEvent;
    [SerializeField]
    private StudioEventEmitter hoverSFX;
    [SerializeField]
    private StudioEventEmitter clickSFX;
    [SerializeField]
    private StudioEventEmitter sliderDownSFX;

    public void OnMouseDown()
    {
        clickEvent?.Invoke();
        clickSFX.Play();

    }
    public void OnMouseEnter()
    {
        hoverSFX.Play();
    }

}
