// Stands in for NGUI's UICamera: turns the frame's touches into NGUI messages. Each touch is hit against the active
// colliders its camera sees (under the UI root for a camera there, the others for a 3D camera; a widget on the
// object must be visible), the collider with the highest widget/panel depth (then the nearest) winning; the hit
// object gets OnPress(true), OnDragStart, OnDrag(Vector2 delta in pixels), OnDragEnd, OnPress(false) and OnClick
// (only if the touch stayed within the click threshold and was released over it), sent with SendMessage while
// currentTouch/currentTouchID/currentCamera tell which touch is being handled.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public bool dragStarted;
        internal bool clickable = true;
    }

    public delegate MouseOrTouch GetTouchCallback(int id, bool createIfMissing);

    const float DragThreshold = 40f;    // NGUI's touchDragThreshold, pixels
    const float ClickThreshold = 40f;   // NGUI's touchClickThreshold, pixels

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GetTouchCallback GetTouch = FindTouch;

    static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    public bool allowMultiTouch = true;

    /// <summary>The camera of the event-handling UICamera (the enabled one of highest camera depth).</summary>
    public static Camera mainCamera
    {
        get
        {
            List<UICamera> list = Active();
            return list.Count > 0 ? list[0].GetComponent<Camera>() : null;
        }
    }

    static MouseOrTouch FindTouch(int id, bool createIfMissing)
    {
        MouseOrTouch mt;
        if (!mTouches.TryGetValue(id, out mt) && createIfMissing)
            mTouches[id] = mt = new MouseOrTouch();
        return mt;
    }

    static List<UICamera> Active()
    {
        List<UICamera> list = new List<UICamera>();
        foreach (UICamera uc in StandIn.AllLive<UICamera>())
        {
            Camera cam = uc.GetComponent<Camera>();
            if (uc.enabled && uc.gameObject.activeInHierarchy && cam != null && cam.enabled) list.Add(uc);
        }
        list.Sort((a, b) => b.GetComponent<Camera>().depth.CompareTo(a.GetComponent<Camera>().depth));
        return list;
    }

    void Awake()
    {
        // A fresh UI (new scene after a reset) starts with no touches held.
        if (Active().Count == 0)
        {
            mTouches.Clear();
            currentTouch = null;
            currentTouchID = -100;
        }
    }

    void Update()
    {
        List<UICamera> cams = Active();
        if (cams.Count == 0 || cams[0] != this) return;
        currentCamera = GetComponent<Camera>();
        foreach (Touch t in Input.touches) ProcessTouch(t, cams);
    }

    void ProcessTouch(Touch t, List<UICamera> cams)
    {
        bool began = t.phase == TouchPhase.Began;
        bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
        if (began && !allowMultiTouch)
            foreach (KeyValuePair<int, MouseOrTouch> kv in mTouches)
                if (kv.Key != t.fingerId && kv.Value.pressed != null) return;
        MouseOrTouch mt = GetTouch(t.fingerId, began);
        if (mt == null) return;
        currentTouch = mt;
        currentTouchID = t.fingerId;
        if (began)
        {
            mt.pos = t.position;
            mt.delta = mt.totalDelta = Vector2.zero;
            mt.dragStarted = false;
            mt.clickable = true;
            mt.current = mt.pressed = mt.dragged = Raycast(mt.pos, cams);
            Notify(mt.pressed, "OnPress", true);
        }
        else
        {
            mt.delta = t.position - mt.pos;
            mt.pos = t.position;
            if (mt.delta != Vector2.zero)
            {
                mt.totalDelta += mt.delta;
                mt.current = Raycast(mt.pos, cams);
                if (mt.totalDelta.magnitude > ClickThreshold) mt.clickable = false;
                if (mt.dragged != null && !mt.dragStarted && mt.totalDelta.magnitude > DragThreshold)
                {
                    mt.dragStarted = true;
                    Notify(mt.dragged, "OnDragStart", null);
                }
                if (mt.dragged != null && mt.dragStarted) Notify(mt.dragged, "OnDrag", mt.delta);
            }
        }
        if (ended)
        {
            if (mt.dragStarted && mt.dragged != null) Notify(mt.dragged, "OnDragEnd", null);
            GameObject pressed = mt.pressed;
            if (pressed != null)
            {
                Notify(pressed, "OnPress", false);
                if (mt.clickable && pressed == mt.current && mt.pressed == pressed) Notify(pressed, "OnClick", null);
            }
            mTouches.Remove(t.fingerId);
        }
        currentTouch = null;
        currentTouchID = -100;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    static GameObject Raycast(Vector2 pos, List<UICamera> cams)
    {
        foreach (UICamera uc in cams)
        {
            Camera cam = uc.GetComponent<Camera>();
            bool uiCam = NGUITools.FindInParents<UIRoot>(uc.gameObject) != null;
            Collider best = null;
            int bestRank = int.MinValue;
            float bestDist = float.MaxValue;
            foreach (Collider c in StandIn.AllLive<Collider>())
            {
                GameObject go = c.gameObject;
                if (!c.enabled || !go.activeInHierarchy || (cam.cullingMask & (1 << go.layer)) == 0) continue;
                if ((NGUITools.FindInParents<UIRoot>(go) != null) != uiCam || !Visible(go)) continue;
                float dist;
                if (!Contains(cam, c.bounds, pos, out dist)) continue;
                int rank = uiCam ? RaycastDepth(go) : 0;
                if (rank > bestRank || (rank == bestRank && dist < bestDist)) { best = c; bestRank = rank; bestDist = dist; }
            }
            if (best != null) { currentCamera = cam; return best.gameObject; }
        }
        currentCamera = cams.Count > 0 ? cams[0].GetComponent<Camera>() : null;
        return null;
    }

    /// <summary>Whether the bounds, projected to the screen, cover pos; dist is their nearest depth.</summary>
    static bool Contains(Camera cam, Bounds b, Vector2 pos, out float dist)
    {
        float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue, z0 = float.MaxValue, z1 = float.MinValue;
        for (int i = 0; i < 8; i++)
        {
            Vector3 p = cam.WorldToScreenPoint(new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z));
            x0 = Mathf.Min(x0, p.x); x1 = Mathf.Max(x1, p.x);
            y0 = Mathf.Min(y0, p.y); y1 = Mathf.Max(y1, p.y);
            z0 = Mathf.Min(z0, p.z); z1 = Mathf.Max(z1, p.z);
        }
        dist = z0;
        return z1 >= 0f && pos.x >= x0 && pos.x <= x1 && pos.y >= y0 && pos.y <= y1;
    }

    /// <summary>A widget on the hit object must be enabled and not fully transparent (with its panel's alpha).</summary>
    static bool Visible(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w == null) return true;
        UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
        return w.enabled && w.alpha * (panel != null ? panel.alpha : 1f) > 0.001f;
    }

    /// <summary>NGUI's raycast depth: panel depth * 1000 + the object's widget depth (else its children's highest).</summary>
    static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        int depth = 0;
        if (w != null) depth = w.depth;
        else
        {
            bool any = false;
            foreach (UIWidget cw in go.GetComponentsInChildren<UIWidget>())
                if (!any || cw.depth > depth) { depth = cw.depth; any = true; }
        }
        UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
        return (panel != null ? panel.depth * 1000 : 0) + depth;
    }
}
