// Plain stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// widgets keep what they are given, a Button runs its onClick listeners, and the event system only answers whether
// the pointer is over UI (set by the host or a test). Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Serializable as in Unity: Instantiate gives each copy its own event with the listeners it had.</summary>
    [System.Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>Always there, as a scene's event system is.</summary>
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>Whether the pointer is over a UI element; set by the host or a test.</summary>
        public bool pointerOverUI;
        public bool IsPointerOverGameObject() { return pointerOverUI; }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
