// Stands in for NGUI's UIScrollView, UIDragScrollView and SpringPanel: the scroll view moves its panel's content
// (the panel's clip region staying put on screen), keeps the content within the clip region, and is dragged by
// touches on UIDragScrollView colliders; SpringPanel eases a panel's position to a target.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;

    bool mPressed;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    /// <summary>Bounds of the content's widgets in the scroll view's own space.</summary>
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    /// <summary>Moves the content by a local offset; the clip region moves back so it stays in place.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    /// <summary>Puts the content's top-left corner at the clip region's top-left corner.</summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        Vector2 c = p.ClipCenter;
        Vector3 offset = Vector3.zero;
        if (canMoveHorizontally) offset.x = (c.x - p.width * 0.5f) - b.min.x;
        if (canMoveVertically) offset.y = (c.y + p.height * 0.5f) - b.max.y;
        MoveRelative(offset);
    }

    /// <summary>Brings the content back inside the clip region (at once or by a spring); true if it had to move.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        UIPanel p = panel;
        if (p == null) return false;
        Bounds b = bounds;
        Vector2 c = p.ClipCenter;
        Vector3 offset = Vector3.zero;
        if (canMoveHorizontally) offset.x = Constrain(b.min.x, b.max.x, c.x - p.width * 0.5f, c.x + p.width * 0.5f, true);
        if (canMoveVertically) offset.y = Constrain(b.min.y, b.max.y, c.y - p.height * 0.5f, c.y + p.height * 0.5f, false);
        if (offset.sqrMagnitude < 0.0001f) return false;
        if (instant) MoveRelative(offset);
        else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        return true;
    }

    /// <summary>Offset that keeps [min,max] covering the view [vmin,vmax]; content smaller than the view is aligned
    /// to the view's start (left, or top when alignLow is false).</summary>
    static float Constrain(float min, float max, float vmin, float vmax, bool alignLow)
    {
        if (max - min <= vmax - vmin) return alignLow ? vmin - min : vmax - max;
        if (min > vmin) return vmin - min;
        if (max < vmax) return vmax - max;
        return 0f;
    }

    /// <summary>A press on the content starts a drag; its release springs the content back within bounds.</summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            SpringPanel sp = GetComponent<SpringPanel>();
            if (sp != null) sp.enabled = false;
        }
        else if (mPressed) RestrictWithinBounds(false);
        mPressed = pressed;
    }

    internal void Drag(Vector2 delta)
    {
        if (!mPressed || UICamera.currentCamera == null || UICamera.currentTouch == null) return;
        Camera cam = UICamera.currentCamera;
        Transform parent = transform.parent;
        float z = cam.WorldToScreenPoint(transform.position).z;
        Vector2 pos = UICamera.currentTouch.pos;
        Vector3 a = cam.ScreenToWorldPoint(new Vector3(pos.x - delta.x, pos.y - delta.y, z));
        Vector3 b = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, z));
        Vector3 move = parent != null ? parent.InverseTransformPoint(b) - parent.InverseTransformPoint(a) : b - a;
        if (!canMoveHorizontally) move.x = 0f;
        if (!canMoveVertically) move.y = 0f;
        move.z = 0f;
        MoveRelative(move);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView View { get { return scrollView != null ? scrollView : (scrollView = NGUITools.FindInParents<UIScrollView>(gameObject)); } }

    void OnPress(bool pressed) { if (View != null) View.Press(pressed); }
    void OnDrag(Vector2 delta) { if (View != null) View.Drag(delta); }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 cur = transform.localPosition;
        Vector3 next = Vector3.Lerp(cur, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
        if ((next - target).sqrMagnitude < 0.0001f) { next = target; enabled = false; }
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null) sv.MoveRelative(next - cur);
        else transform.localPosition = next;
    }
}
