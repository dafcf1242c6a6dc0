// Stand-in for Unity's UnityEvents, uGUI (images, buttons, sliders), the event system's pointer
// handlers and TextMeshPro's text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal abstract IEnumerable<Delegate> Listeners { get; }
        public override string ToString() => "[" + string.Join(", ", Listeners.Select(d => d.Method.DeclaringType?.Name + "." + d.Method.Name)) + "]";
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> calls = new List<UnityAction>();

        internal override IEnumerable<Delegate> Listeners => calls;
        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            // Only listeners added by AddListener are called, unlike Unity, whose Invoke also
            // calls the persistent listeners set in the Inspector.
            foreach (UnityAction call in calls.ToList())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        internal override IEnumerable<Delegate> Listeners => calls;
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class PointerEventData { }

    public class UIBehaviour : MonoBehaviour { }

    /// <summary>The event system's part: pointer events on a UI object reach its enabled handlers.</summary>
    public static class EventSystem
    {
        internal static void Send<T>(GameObject target, Action<T, PointerEventData> handler)
        {
            var data = new PointerEventData();
            foreach (T h in target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled))
            {
                Engine.Guard(() => handler(h, data));
            }
        }

        public static void Click(GameObject target)
        {
            Send<IPointerDownHandler>(target, (h, d) => h.OnPointerDown(d));
            Send<IPointerUpHandler>(target, (h, d) => h.OnPointerUp(d));
            Send<IPointerClickHandler>(target, (h, d) => h.OnPointerClick(d));
        }

        public static void Hover(GameObject target) => Send<IPointerEnterHandler>(target, (h, d) => h.OnPointerEnter(d));
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        private float valueField;
        private float maxValueField = 1;

        /// <summary>
        /// Setting minValue does not re-clamp value here, unlike Unity, whose minValue setter
        /// clamps value and may raise onValueChanged.
        /// </summary>
        public float minValue;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float maxValue { get { return maxValueField; } set { maxValueField = value; this.value = valueField; } }

        public float value
        {
            get { return valueField; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValueField);
                if (clamped != valueField)
                {
                    valueField = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
