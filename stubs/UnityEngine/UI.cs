// Stand-in for Unity UI (Text, Button, Image, Scrollbar, CanvasGroup) and the EventSystem: they keep
// their values; a host presses buttons by invoking onClick. An image showing a picture reports it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class CanvasGroup : Behaviour
    {
        float groupAlpha = 1;
        /// <summary>Kept between 0 and 1, as in Unity.</summary>
        public float alpha { get => groupAlpha; set => groupAlpha = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.Events
{
    /// <summary>Its listeners are copied with the object; one bound to a component of the copied hierarchy is bound to the copy's.</summary>
    [Serializable]
    public class UnityEvent
    {
        public List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
        public FontStyle fontStyle;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        Sprite spriteValue;

        public Sprite sprite
        {
            get => spriteValue;
            set
            {
                spriteValue = value;
                if (value != null) Engine.Report($"{gameObject.name} shows a {value.texture.width}x{value.texture.height} picture");
            }
        }
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Typed commands press buttons directly, so the pointer is never over the UI.</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true while the pointer is over a
        /// UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
    }
}
