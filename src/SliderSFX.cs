/*
 * Plays FMOD sounds for a slider: the hold sound starts when the pointer goes down, and on release
 * the release sound plays while the hold sound stops. Setup runs in OnValidate while loadEmitors
 * is set, swapping any existing emitters for two fresh ones, then clears the flag so later
 * validations leave them alone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using FMODUnity;

[RequireComponent(typeof(Slider))]
public class SliderSFX : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private Slider slider;

    private string defaultHoldSFX = "event:/Main Menu/SFX_Menu_Slider_Hold";
    private string defaultReleaseSFX = "event:/Main Menu/SFX_Menu_Slider_Release";
    [SerializeField] private StudioEventEmitter clickSFX;
    [SerializeField] private StudioEventEmitter slideSFX;

    [SerializeField] private bool loadEmitors = true;

    void OnValidate()
    {
        if (loadEmitors)
        {
            Debug.Log("Reloading Slider : "+gameObject.name);
            // The emitter list is taken before the new emitters are added, so only older emitters
            // are queued for removal.
            foreach (StudioEventEmitter _emitter in transform.GetComponents<StudioEventEmitter>())
            {
                StartCoroutine(DestroyComponent(_emitter));
            }
            clickSFX = gameObject.AddComponent<StudioEventEmitter>();
            slideSFX = gameObject.AddComponent<StudioEventEmitter>();
            clickSFX.Event = defaultReleaseSFX;
            slideSFX.Event = defaultHoldSFX;
            slider = GetComponent<Slider>();
            loadEmitors = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        slideSFX.Play();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        clickSFX.Play();
        slideSFX.Stop();
    }

    // safe destroy on the components
    private IEnumerator DestroyComponent(MonoBehaviour _obj, bool _slowCheck = false)
    {
        if (_slowCheck) { yield return null; }
        yield return new WaitForEndOfFrame();
        DestroyImmediate(_obj);
    }
}
