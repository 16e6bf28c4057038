// Stands in for NGUI's widgets and containers (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture,
// UIAtlas/UISpriteData, UIPanel, UIRoot, UIAnchor, UIProgressBar): they hold their values; UIRoot scales itself so
// one unit is one virtual pixel, UIAnchor places itself at its screen side, UIPanel knows its clip corners.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mDepth;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    /// <summary>Sizes the widget to its content's natural size (sprites: their atlas size).</summary>
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0f, 1f); } }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData sd in spriteList)
            if (sd.name == name) return sd;
        return null;
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(spriteName) : null; }

    public override void MakePixelPerfect()
    {
        UISpriteData sd = GetAtlasSprite();
        if (sd == null) return;
        width = sd.width;
        height = sd.height;
    }
}

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] protected float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
}

public class UIPanel : UIRect
{
    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth;
    /// <summary>Clip region (centre x, y, size x, y) in local units; a zero size means the whole screen.</summary>
    public Vector4 baseClipRegion = Vector4.zero;
    public Vector2 clipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    Vector2 ClipSize
    {
        get
        {
            if (baseClipRegion.z > 0f && baseClipRegion.w > 0f) return new Vector2(baseClipRegion.z, baseClipRegion.w);
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float adj = root != null ? root.pixelSizeAdjustment : 1f;
            return new Vector2(Screen.width * adj, Screen.height * adj);
        }
    }

    public float width { get { return ClipSize.x; } }
    public float height { get { return ClipSize.y; } }

    /// <summary>Clip centre in the panel's local space (moves with clipOffset).</summary>
    internal Vector2 ClipCenter { get { return new Vector2(baseClipRegion.x, baseClipRegion.y) + clipOffset; } }

    /// <summary>Bottom-left, top-left, top-right, bottom-right corners of the clip region in world space.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector2 c = ClipCenter, h = ClipSize * 0.5f;
            Transform t = transform;
            return new Vector3[] {
                t.TransformPoint(new Vector3(c.x - h.x, c.y - h.y, 0f)), t.TransformPoint(new Vector3(c.x - h.x, c.y + h.y, 0f)),
                t.TransformPoint(new Vector3(c.x + h.x, c.y + h.y, 0f)), t.TransformPoint(new Vector3(c.x + h.x, c.y - h.y, 0f)) };
        }
    }
}

public class UIRoot : MonoBehaviour
{
    /// <summary>Virtual screen height in UI units (NGUI's fixed-size scaling).</summary>
    public int manualHeight = 1136;

    public float pixelSizeAdjustment { get { return manualHeight / (float)Mathf.Max(Screen.height, 1); } }

    void Awake() { UpdateScale(); }
    void Update() { UpdateScale(); }

    /// <summary>With an orthographic UI camera of size 1, one local unit of the root is one virtual pixel.</summary>
    void UpdateScale()
    {
        float s = 2f / manualHeight;
        transform.localScale = new Vector3(s, s, s);
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;
    public Vector2 pixelOffset = Vector2.zero;

    void Update()
    {
        Camera cam = uiCamera != null ? uiCamera : UICamera.mainCamera;
        if (cam == null) return;
        float fx = 0.5f, fy = 0.5f;
        if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) fx = 0f;
        if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) fx = 1f;
        if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) fy = 0f;
        if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) fy = 1f;
        float z = cam.WorldToScreenPoint(transform.position).z;
        Vector3 sp = new Vector3((fx + relativeOffset.x) * Screen.width + pixelOffset.x, (fy + relativeOffset.y) * Screen.height + pixelOffset.y, z);
        transform.position = cam.ScreenToWorldPoint(sp);
    }
}
