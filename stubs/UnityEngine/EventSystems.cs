// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, PointerEventData, the
// handler interfaces) and the stub-only pointer dispatch the host calls:
//
//   Engine.PointerDown(go)               IPointerDownHandler; selects the Selectable under it; mouse button 0 down next frame
//   Engine.PointerUp(go)                 IPointerUpHandler (after a PointerDown on go: at the last dragged-to
//                                        position, with the press position); mouse button 0 up next frame
//   Engine.Click(go)                     IPointerClickHandler (project handlers first, then Button.onClick if
//                                        interactable / Toggle flips isOn); selects as a press does
//   Engine.Drag(go, dx, dy[, over])      IBeginDragHandler, IDragHandler (delta = (dx,dy)), then released
//                                        over the object named (the raycast hit): its IDropHandler, IEndDragHandler
//
// As in Unity, an event goes to the first object from go up through its parents that has an
// active, enabled handler for it, and to every such handler on that object. The position is the
// object's position. Exceptions are reported like Debug.LogException (Engine.Exceptions).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta, pressPosition;
        public RaycastResult pointerCurrentRaycast;
    }

    /// <summary>
    /// EventSystem.current is the loaded EventSystem (one is made when none is loaded). The selected
    /// object is shared by all of them, so a script that cached an older one still sees it.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem currentField;
        static GameObject selected;
        public static EventSystem current
        {
            get
            {
                if (currentField != null && !currentField.gameObject.destroyed) return currentField;
                currentField = Engine.AllSceneObjects().SelectMany(g => g.comps.OfType<EventSystem>()).FirstOrDefault(e => !e.destroyed);
                if (currentField == null) currentField = new GameObject("EventSystem").AddComponent<EventSystem>();
                return currentField;
            }
            set { currentField = value; if (value == null) selected = null; }
        }
        public GameObject currentSelectedGameObject { get { return selected != null ? selected : null; } }
        public void SetSelectedGameObject(GameObject go) { selected = go; }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        // The press held since PointerDown: its release goes out where the pointer was last dragged to.
        static GameObject pressed;
        static Vector2 pressedAt;

        static PointerEventData MakeEvent(GameObject go, Vector2? position)
        {
            var p = position ?? (Vector2)go.transform.position;
            var e = new PointerEventData(EventSystem.current)
            {
                position = p,
                pressPosition = p,
            };
            e.pointerCurrentRaycast = new RaycastResult { gameObject = go };
            Input.mousePosition = p;
            return e;
        }

        /// <summary>The handlers of the first object from go upwards with an active, enabled T handler.</summary>
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            for (var t = go.transform; !ReferenceEquals(t, null); t = t.parentField)
            {
                var g = t.gameObjectField;
                if (g.destroyed || !g.activeInHierarchy) continue;
                var hs = g.comps.Where(c => !c.destroyed && c is T && (!(c is Behaviour b) || b.enabledField)).ToList();
                if (hs.Count > 0)
                {
                    // project handlers first, then the engine's own (Button, Toggle)
                    return hs.OrderBy(c => c.GetType().Assembly == stubAssembly ? 1 : 0).Cast<T>().ToList();
                }
            }
            return new List<T>();
        }
        static void Dispatch<T>(GameObject go, PointerEventData e, Action<T, PointerEventData> call) where T : class
        {
            if (ReferenceEquals(go, null) || go.destroyed || !go.activeInHierarchy) return;
            foreach (var h in Handlers<T>(go))
            {
                try { call(h, e); }
                catch (Exception ex) { Report(ex); }
            }
        }
        static void SelectFor(GameObject go)
        {
            GameObject sel = null;
            for (var t = go.transform; !ReferenceEquals(t, null); t = t.parentField)
            {
                var s = t.gameObjectField.comps.OfType<Selectable>().FirstOrDefault(x => !x.destroyed && x.enabledField);
                if (s != null) { if (s.interactable) sel = t.gameObjectField; break; }
            }
            EventSystem.current.SetSelectedGameObject(sel);
        }

        public static void PointerDown(GameObject go)
        {
            if (ReferenceEquals(go, null) || !go.activeInHierarchy) return;
            var e = MakeEvent(go, null);
            SelectFor(go);
            Input.SetMouseButtonForFrame(0);
            pressed = go; pressedAt = e.position;
            Dispatch<IPointerDownHandler>(go, e, (h, d) => h.OnPointerDown(d));
        }
        public static void PointerUp(GameObject go)
        {
            if (ReferenceEquals(go, null) || !go.activeInHierarchy) return;
            bool held = ReferenceEquals(pressed, go);
            pressed = null;
            var e = MakeEvent(go, held ? (Vector2)Input.mousePosition : (Vector2?)null);
            if (held) e.pressPosition = pressedAt;
            Dispatch<IPointerUpHandler>(go, e, (h, d) => h.OnPointerUp(d));
        }
        public static void Click(GameObject go)
        {
            if (ReferenceEquals(go, null) || !go.activeInHierarchy) return;
            var e = MakeEvent(go, null);
            SelectFor(go);
            Input.SetMouseButtonForFrame(0);
            Dispatch<IPointerClickHandler>(go, e, (h, d) => h.OnPointerClick(d));
        }
        public static void Drag(GameObject go, float dx, float dy, GameObject over = null)
        {
            if (ReferenceEquals(go, null) || !go.activeInHierarchy) return;
            var e = MakeEvent(go, null);
            var start = e.position;
            e.delta = Vector2.zero;
            Dispatch<IBeginDragHandler>(go, e, (h, d) => h.OnBeginDrag(d));
            e.delta = new Vector2(dx, dy);
            e.position = start + e.delta;
                        Input.mousePosition = e.position;
            Dispatch<IDragHandler>(go, e, (h, d) => h.OnDrag(d));
            if (over != null)
            {
                e.pointerCurrentRaycast = new RaycastResult { gameObject = over };
                Dispatch<IDropHandler>(over, e, (h, d) => h.OnDrop(d));
            }
            Dispatch<IEndDragHandler>(go, e, (h, d) => h.OnEndDrag(d));
        }
    }
}
