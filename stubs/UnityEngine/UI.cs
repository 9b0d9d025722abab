// Stand-in for UnityEngine.UI (Text, Image, Button), UnityEngine.Events (UnityEvent, UnityAction) and
// UnityEngine.EventSystems (EventSystem). The UI has no layout or rendering: a Button is pressed by the start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Remapped(Dictionary<Object, Object> map);
    }

    /// <summary>Listeners that are methods of components inside an Instantiate'd tree follow the copies,
    /// as a scene's persistent listeners do.</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }

        internal override UnityEventBase Remapped(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var c in calls)
                copy.calls.Add(c.Target is Object t && map.TryGetValue(t, out var n) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), n, c.Method) : c);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        /// <summary>The stand-in's UI has no screen layout, so no pointer is ever over a UI element.</summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
