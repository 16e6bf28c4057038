// Stands in for UGUI (UnityEngine.UI): Graphic, Image, Text, Selectable and Button, plus UnityEngine.RectTransform
// (a transform with a size). A Button runs onClick when the EventSystem sends it a pointer click.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>A transform with a size. Here it is added beside the object's transform, which places it: on a
    /// screen-space canvas that transform's world position is in screen pixels.</summary>
    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        /// <summary>The rectangle in local space, around the pivot (the centre).</summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour { }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (enabled && gameObject.activeInHierarchy && interactable) m_OnClick.Invoke();
        }
    }
}
