// Stands in for Unity (UnityEngine.UI, .Events, .EventSystems, .SceneManagement): the UI components and
// pointer events that the scripts use. Plain stand-in code written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>Sends pointer events, as the host reports them, to the enabled behaviours of the target object.</summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        int pointerFrame = -1;

        /// <summary>True in a frame in which a pointer event went to a UI object.</summary>
        public bool IsPointerOverGameObject() { return pointerFrame == EngineLoop.frame; }

        public void PointerDown(GameObject target) { Send<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData())); }
        public void PointerUp(GameObject target) { Send<IPointerUpHandler>(target, h => h.OnPointerUp(new PointerEventData())); }
        public void Click(GameObject target) { Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData())); }
        public void Drag(GameObject target, Vector2 delta) { Send<IDragHandler>(target, h => h.OnDrag(new PointerEventData { delta = delta })); }

        void Send<T>(GameObject target, Action<T> call)
        {
            pointerFrame = EngineLoop.frame + 1;
            foreach (Component c in target.components.ToArray())
            {
                if (!(c is T handler) || !((Behaviour)c).enabled) continue;
                try { call(handler); }
                catch (Exception e) { EngineLoop.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>GameData imports this namespace; nothing in it is called. Scenes are built by the host.</summary>
    public static class SceneManager { }
}
