// Stands in for UnityEngine.EventSystems: event data, the pointer handler interfaces, EventTrigger (virtual On*
// methods) and the EventSystem, which turns the frame's touches into pointer events on the topmost enabled handler
// whose RectTransform rect holds the touch: down on Began, up and (released over the same object) click on Ended.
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
        public int pointerId;
        public Vector2 position;
        public Vector2 pressPosition;
        public GameObject pointerPress;
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector;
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
                    PointerEventData data = new PointerEventData(this) { pointerId = t.fingerId, position = t.position, pressPosition = t.position };
                    data.pointerPress = Raycast(t.position);
                    mPresses[t.fingerId] = data;
                    foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(data.pointerPress)) h.OnPointerDown(data);
                }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    PointerEventData data;
                    if (!mPresses.TryGetValue(t.fingerId, out data)) continue;
                    mPresses.Remove(t.fingerId);
                    data.position = t.position;
                    foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(data.pointerPress)) h.OnPointerUp(data);
                    if (t.phase == TouchPhase.Ended && data.pointerPress != null && Raycast(t.position) == data.pointerPress)
                        foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(data.pointerPress)) h.OnPointerClick(data);
                }
            }
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb.enabled && mb is T h) list.Add(h);
            return list;
        }

        /// <summary>The last (topmost) active handler object whose RectTransform rect, in screen pixels, holds pos.</summary>
        static GameObject Raycast(Vector2 pos)
        {
            GameObject hit = null;
            foreach (MonoBehaviour mb in StandIn.AllLive<MonoBehaviour>())
            {
                if (!(mb is IEventSystemHandler) || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                RectTransform rt = mb.GetComponent<RectTransform>();
                if (rt == null) continue;
                Vector2 h = rt.sizeDelta * 0.5f;
                Transform t = mb.transform;
                Vector3 a = t.TransformPoint(new Vector3(-h.x, -h.y, 0f)), b = t.TransformPoint(new Vector3(h.x, h.y, 0f));
                if (pos.x >= Mathf.Min(a.x, b.x) && pos.x <= Mathf.Max(a.x, b.x) && pos.y >= Mathf.Min(a.y, b.y) && pos.y <= Mathf.Max(a.y, b.y))
                    hit = mb.gameObject;
            }
            return hit;
        }
    }
}
