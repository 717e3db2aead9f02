// Stand-ins for UnityEngine.UI (Text, Image, Button, Slider), UnityEngine.Events (UnityEvent,
// UnityAction) and UnityEngine.EventSystems (EventSystem): plain components keeping what they show.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T>
    {
        List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> a) { listeners.Add(a); }
        public void Invoke(T value) { foreach (UnityAction<T> a in listeners.ToArray()) a(value); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public override string ToString() { return "Text \"" + text + "\""; }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public override string ToString() { return "Image " + sprite; }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// onValueChanged fires only when the value changes.
    /// </summary>
    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get { return current; }
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
        public override string ToString() { return "Slider " + current.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// No UGUI pointer events run here, so the pointer is never over a UGUI object.
    /// </summary>
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public bool IsPointerOverGameObject() { return false; }
    }
}
