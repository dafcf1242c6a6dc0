using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using FMODUnity;

public class ButtonSFX : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    /// <summary>
    /// EventRef lets the inspector pick an FMOD event path for this string.
    /// </summary>
    [SerializeField] [EventRef] private string clickEventName = "event:/Main Menu/SFX_Menu_Select"; // edit for default button click
    [SerializeField] [EventRef] private string hoverEventName = "event:/Main Menu/SFX_Menu_Highlight"; // edit for defualt button hover
    [SerializeField] private StudioEventEmitter clickSFXEvent;
    [SerializeField] private StudioEventEmitter hoverSFXEvent;
    [SerializeField] private bool wasSet = false;

    void Awake()
    {
        // normal behavior - will remove extra components to prevent issues later, keeping the click and hover ones
        if (transform.GetComponents<StudioEventEmitter>().Length > 2)
        {
            foreach (StudioEventEmitter _emitter in transform.GetComponents<StudioEventEmitter>())
            {
                if (_emitter != clickSFXEvent && _emitter != hoverSFXEvent) StartCoroutine(DestroyComponent(_emitter));
            }
        }
        clickSFXEvent.Event = clickEventName;
        hoverSFXEvent.Event = hoverEventName;
    }

    void OnValidate()
    {
        // wasSet is serialized, so this setup runs once per component rather than on every
        // inspector change.
        if (!wasSet)
        {
            // this ensures there is only 1 instance of the script
            if (GetComponent<ButtonSFX>() != this)
            {
                StartCoroutine(DestroyComponent(this));
            }
            // this removes extra emitter scripts if any exist on the object
            if (transform.GetComponents<StudioEventEmitter>().Length > 2)
            {
                foreach (StudioEventEmitter _emitter in transform.GetComponents<StudioEventEmitter>())
                {
                    StartCoroutine(DestroyComponent(_emitter));
                }
            }
            // setting up the click sfx event
            clickSFXEvent = gameObject.AddComponent<StudioEventEmitter>();
            hoverSFXEvent = gameObject.AddComponent<StudioEventEmitter>();
            wasSet = true;
        }
    }

    void OnDisable()
    {
    }

    // action when the button is clicked
    public void OnPointerClick(PointerEventData pointerEventData)
    {
        clickSFXEvent.Play();
    }

     // action when the cursor moves over the button
    public void OnPointerEnter(PointerEventData eventData)
    {
        hoverSFXEvent.Play();
    }

    // safe destroy on the components
    private IEnumerator DestroyComponent(MonoBehaviour _obj, bool _slowCheck = false)
    {
        // The slow check waits one extra frame before the end-of-frame wait.
        if (_slowCheck) { yield return null; }
        yield return new WaitForEndOfFrame();
        // OnValidate may not destroy components directly, so removal is deferred.
        DestroyImmediate(_obj);
    }

    
}
