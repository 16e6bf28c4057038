/*
 * Turns every EventTrigger callback into a C# event, so code can subscribe with += instead of
 * configuring entries in the Inspector. Each override first runs the base EventTrigger handler, so
 * any entries set there still fire, and then raises the matching event with the same event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UGUIEvent : EventTrigger {
    /// <summary>
    /// One generic delegate serves all seventeen events, each typed by the data its callback
    /// receives.
    /// </summary>
    public delegate void EventParam<T>(T t);
    public event EventParam<PointerEventData> onBeginDrag;
    public event EventParam<BaseEventData> onCancel;
    public event EventParam<BaseEventData> onDeselect;
    public event EventParam<PointerEventData> onDrag;
    public event EventParam<PointerEventData> onDrop;
    public event EventParam<PointerEventData> onEndDrag;
    public event EventParam<PointerEventData> onInitializePotentialDrag;
    public event EventParam<AxisEventData> onMove;
    public event EventParam<PointerEventData> onPointerClick;
    public event EventParam<PointerEventData> onPointerDown;
    public event EventParam<PointerEventData> onPointerEnter;
    public event EventParam<PointerEventData> onPointerExit;
    public event EventParam<PointerEventData> onPointerUp;
    public event EventParam<PointerEventData> onScroll;
    public event EventParam<BaseEventData> onSelect;
    public event EventParam<BaseEventData> onSubmit;
    public event EventParam<BaseEventData> onUpdateSelected;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        // An event with no subscribers is null, and invoking it would throw, so each raise is
        // guarded.
        if (onBeginDrag != null)
            onBeginDrag(eventData);
    }

    /// <summary>
    /// Cancel and submit come from the input module's buttons and are sent to the currently
    /// selected object.
    /// </summary>
    public override void OnCancel(BaseEventData eventData)
    {
        base.OnCancel(eventData);

        if (onCancel != null)
            onCancel(eventData);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);

        if (onDeselect != null)
            onDeselect(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        if (onDrag != null)
            onDrag(eventData);
    }

    /// <summary>
    /// Drop goes to the object under the pointer when a drag ends over it, not to the object being
    /// dragged.
    /// </summary>
    public override void OnDrop(PointerEventData eventData)
    {
        base.OnDrop(eventData);

        if (onDrop != null)
            onDrop(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if (onEndDrag != null)
            onEndDrag(eventData);
    }

    /// <summary>
    /// Sent when the pointer is pressed over a drag handler, before the drag threshold is crossed
    /// and ahead of OnBeginDrag.
    /// </summary>
    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        base.OnInitializePotentialDrag(eventData);

        if (onInitializePotentialDrag != null)
            onInitializePotentialDrag(eventData);
    }

    /// <summary>
    /// Carries the navigation direction as AxisEventData and is sent to the selected object.
    /// </summary>
    public override void OnMove(AxisEventData eventData)
    {
        base.OnMove(eventData);

        if (onMove != null)
            onMove(eventData);
    }

    /// <summary>
    /// Click fires only when press and release land on the same object.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (onPointerClick != null)
            onPointerClick(eventData);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (onPointerDown != null)
            onPointerDown(eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (onPointerEnter != null)
            onPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (onPointerExit != null)
            onPointerExit(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        if (onPointerUp != null)
            onPointerUp(eventData);
    }

    /// <summary>
    /// Because EventTrigger implements the drag and scroll interfaces, this object takes those
    /// events itself instead of letting them reach a parent such as a ScrollRect.
    /// </summary>
    public override void OnScroll(PointerEventData eventData)
    {
        base.OnScroll(eventData);

        if (onScroll != null)
            onScroll(eventData);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        if (onSelect != null)
            onSelect(eventData);
    }

    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);

        if (onSubmit != null)
            onSubmit(eventData);
    }

    /// <summary>
    /// Sent every frame to the currently selected object, so a subscriber here runs on each update
    /// while the object is selected.
    /// </summary>
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        base.OnUpdateSelected(eventData);

        if (onUpdateSelected != null)
            onUpdateSelected(eventData);
    }
}
