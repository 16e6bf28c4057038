// Stands in for UnityEngine.EventSystems: event data, the pointer handler interfaces, EventTrigger (virtual On*
// methods) and the EventSystem, which turns the frame's touches into pointer events: the touch hits the topmost
// enabled Graphic whose RectTransform rect holds it, and the event goes to the first object from there up that
// handles it: down on Began, up and (released over the same handler) click on Ended.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public GameObject pointerPress;
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnCancel(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnDrop(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnMove(AxisEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnSubmit(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }

    public class EventSystem : UIBehaviour
    {
        readonly Dictionary<int, PointerEventData> mPresses = new Dictionary<int, PointerEventData>();

        void Update()
        {
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    PointerEventData data = new PointerEventData(this) { position = t.position };
                    GameObject hit = Raycast(t.position);
                    GameObject down = Handler<IPointerDownHandler>(hit);
                    foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(down)) h.OnPointerDown(data);
                    data.pointerPress = down != null ? down : Handler<IPointerClickHandler>(hit);
                    mPresses[t.fingerId] = data;
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    PointerEventData data;
                    if (!mPresses.TryGetValue(t.fingerId, out data)) continue;
                    mPresses.Remove(t.fingerId);
                    data.position = t.position;
                    foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(data.pointerPress)) h.OnPointerUp(data);
                    if (t.phase == TouchPhase.Ended && data.pointerPress != null && Handler<IPointerClickHandler>(Raycast(t.position)) == data.pointerPress)
                        foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(data.pointerPress)) h.OnPointerClick(data);
                }
            }
        }

        /// <summary>The enabled T components on go (active).</summary>
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb.enabled && mb is T h) list.Add(h);
            return list;
        }

        /// <summary>The first object from go up its parents that handles T, as events bubble up in UGUI.</summary>
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        /// <summary>The object of the last (topmost) enabled Graphic whose RectTransform rect, in screen pixels, holds
        /// pos (UGUI's graphic raycaster: a disabled Image takes no touches).</summary>
        static GameObject Raycast(Vector2 pos)
        {
            GameObject hit = null;
            foreach (UI.Graphic g in StandIn.AllLive<UI.Graphic>())
            {
                if (!g.enabled || !g.gameObject.activeInHierarchy) continue;
                RectTransform rt = g.GetComponent<RectTransform>();
                if (rt == null) continue;
                Vector2 h = rt.sizeDelta * 0.5f;
                Transform t = g.transform;
                Vector3 a = t.TransformPoint(new Vector3(-h.x, -h.y, 0f)), b = t.TransformPoint(new Vector3(h.x, h.y, 0f));
                if (pos.x >= Mathf.Min(a.x, b.x) && pos.x <= Mathf.Max(a.x, b.x) && pos.y >= Mathf.Min(a.y, b.y) && pos.y <= Mathf.Max(a.y, b.y))
                    hit = g.gameObject;
            }
            return hit;
        }
    }
}
