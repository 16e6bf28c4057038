// Stands in for NGUI's NGUITools (AddChild, AddSprite, FindInParents) and NGUIMath (CalculateRelativeWidgetBounds).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A new child of parent at its origin, unrotated, unscaled, on its layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("New Game Object");
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A new child named after T, holding a T.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    /// <summary>A child sprite of the atlas; depth int.MaxValue means one above the highest widget under go.</summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = int.MaxValue)
    {
        if (depth == int.MaxValue)
        {
            depth = 0;
            foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
                depth = Mathf.Max(depth, w.depth + 1);
        }
        UISprite sprite = AddChild<UISprite>(go);
        sprite.depth = depth;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>Bounds of the active widgets in t and below, in t's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform t)
    {
        return CalculateRelativeWidgetBounds(t, t);
    }

    /// <summary>Bounds of the active widgets in content and below, in relativeTo's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        Vector3 min = Vector3.zero, max = Vector3.zero;
        bool any = false;
        Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            float hx = w.width * 0.5f, hy = w.height * 0.5f;
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = toLocal.MultiplyPoint(w.transform.TransformPoint(new Vector3((i & 1) == 0 ? -hx : hx, (i & 2) == 0 ? -hy : hy, 0f)));
                if (!any) { min = max = p; any = true; continue; }
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
