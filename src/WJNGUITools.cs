/*
 * Helpers for building and animating NGUI widget hierarchies: they find the "UI Root" object, add
 * buttons and sprites from an atlas, and walk a GameObject's children recursively to fade, tint,
 * shift depth or swap the atlas on each widget. The colour tweens use DOTween with the widget as
 * the tween id, so a later call can kill that widget's running tween before starting its own. The
 * scroll helpers reset a UIScrollView, offset it along its movement axis, then let SpringPanel
 * move it to a target position.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;

public class WJNGUITools
{
	public static UIRoot GetActiveUIRoot()
    {
        // GameObject.Find returns only active objects, so an inactive root gives null here.
        var ui_root = GameObject.Find("UI Root");
        if (ui_root)
            return ui_root.GetComponent<UIRoot>();
        return null;
    }

    public static GameObject GetActiveUIRootGameObject()
    {
        var ui_root = GameObject.Find("UI Root");
        return ui_root;
    }

    public static GameObject AddButton(GameObject parent, UIAtlas atlas, string spriteName, int depth = 0, MonoBehaviour onClickTarget = null, string onClickMethod = null)
    {
        var btn_go = NGUITools.AddChild(parent);
        // The button stays inactive while its sprite and collider are added and is switched on
        // only after the collider has been sized.
        btn_go.SetActive(false);
        btn_go.name = spriteName;
        var btn = btn_go.AddComponent<UIButton>();

        var sprite = AddSprite(btn_go, atlas, spriteName, depth);
        var sprite_data = sprite.GetAtlasSprite();
        btn.tweenTarget = sprite.gameObject;

        var collider = btn_go.AddComponent<BoxCollider>();
        // The collider takes the atlas sprite's pixel width and height, with zero depth on z.
        collider.size = new Vector3(sprite_data.width, sprite_data.height, 0);
        btn_go.SetActive(true);
        if (onClickTarget != null)
        {
            // onClickMethod is used only when a target is given; the EventDelegate resolves it by
            // name on that target.
            btn.onClick.Add(new EventDelegate(onClickTarget, onClickMethod));
        }

        return btn_go;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = 0)
    {
        // The depth passed here is replaced on the next line by the caller's value.
        var sprite = NGUITools.AddSprite(go, atlas, spriteName, int.MaxValue);
        sprite.depth = depth;
        sprite.name = spriteName;
        // The size comes from the atlas sprite's own dimensions, whereas CloneSprite copies width
        // and height from the source, so a resized source keeps its size.
        sprite.MakePixelPerfect();

        return sprite;
    }

    public static UISprite CloneSprite(UISprite fromSprite, GameObject toParent, int depth = 0)
    {
        var sprite = NGUITools.AddSprite(toParent, fromSprite.atlas, fromSprite.spriteName, int.MaxValue);
        sprite.depth = depth;
        sprite.name = fromSprite.name + "(Clone)";
        sprite.width = fromSprite.width;
        sprite.height = fromSprite.height;

        return sprite;
    }

    /// <summary>
    /// Recursive walk that fades each widget's alpha to 0 while keeping its RGB. A child whose
    /// activeSelf is false is skipped along with its whole subtree. Widgets are visited parent
    /// first, so when the root has a widget, the root's own tween carries the deactivation.
    /// </summary>
    private static void FadeOutChildren(GameObject go, float time, bool stopAllAction, ref bool inactive, GameObject inActiveGo)
    {
        if (!go.activeSelf)
            return;

        var widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            if (stopAllAction)
                DOTween.Kill(widget);

            var start_color = widget.color;
            start_color.a = 0;
            var tween = DOTween.To(() =>
            {
                return widget.color;
            }
            , (Color everyValue) =>
            {
                widget.color = everyValue;
            }
            , start_color
            , time);
            tween.SetId(widget);

            if (inactive)
            {
                tween.OnComplete(() =>
                {
                    inActiveGo.SetActive(false);                   
                });
                // Clearing the flag, shared by reference with the whole walk, means only this first
                // widget's tween ever deactivates the root. No other widget adds a second callback.
                inactive = false;
            }
        }

        var trans = go.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            FadeOutChildren(trans.GetChild(i).gameObject, time, stopAllAction, ref inactive, inActiveGo);
        }
    }

    public static void FadeOutChildren(GameObject go, float time, bool stopAllAction = true, bool inactive = true)
    {
        // The root is both the start of the walk and the object to deactivate. inactive is a copy,
        // so clearing it during the walk does not affect the caller.
        FadeOutChildren(go, time, stopAllAction, ref inactive, go);
    }

    public static void FadeInChildren(GameObject go, float time, bool stopAllAction = true, bool active = true)
    {
        // Only the root is activated; children get false, so an inactive child is skipped below
        // together with its subtree.
        if (active)
            go.SetActive(true);

        if (!go.activeSelf)
            return;

        var widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            if (stopAllAction)
                DOTween.Kill(widget);

            var start_color = widget.color;
            start_color.a = 0;
            // Alpha is forced to 0 first and then tweened to 1, so even a partly transparent
            // widget ends fully opaque.
            widget.color = start_color;

            var end_color = start_color;
            end_color.a = 1;
            var tween = DOTween.To(() =>
            {
                return widget.color;
            }
            , (Color everyValue) =>
            {
                widget.color = everyValue;
            }
            , end_color
            , time);
            tween.SetId(widget);
        }

        var trans = go.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            FadeInChildren(trans.GetChild(i).gameObject, time, stopAllAction, false);
        }
    }

    /// <summary>
    /// There is no activeSelf check here, so inactive children are tinted too. The target colour
    /// includes alpha, and any running tween is always killed.
    /// </summary>
    public static void TintToChildren(GameObject go, Color color, float time)
    {
        var widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            DOTween.Kill(widget);
            var tween = DOTween.To(() =>
            {
                return widget.color;
            }
            , (Color everyValue) =>
            {
                widget.color = everyValue;
            }
            , color
            , time);
            tween.SetId(widget);
        }

        var trans = go.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            TintToChildren(trans.GetChild(i).gameObject, color, time);
        }
    }

    /// <summary>
    /// Adds the offset to every widget, including inactive ones. For example, depths 3 and 5 with
    /// offset 10 become 13 and 15, so their relative order is kept.
    /// </summary>
    public static void SetChildrenZOrder(GameObject go, int offset)
    {
        var widget = go.GetComponent<UIWidget>();
        if (widget != null)
            widget.depth += offset;

        for (int i = 0; i < go.transform.childCount; ++i)
        {
            SetChildrenZOrder(go.transform.GetChild(i).gameObject, offset);
        }
    }

    public static void ScrollViewAutoScroll(UIScrollView scrollView, float strength = 5, float delay = 0)
    {
        scrollView.ResetPosition();
        Vector3 posStart = scrollView.transform.localPosition;

        if (scrollView.movement == UIScrollView.Movement.Vertical)
        {
            // The content is pushed up by its full height, clamped by RestrictWithinBounds, and
            // then sprung back to posStart, so it appears to scroll from the end to the start.
            scrollView.MoveRelative(new Vector3(0, scrollView.bounds.size.y, 0));
        }
        else if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            scrollView.MoveRelative(new Vector3(-scrollView.bounds.size.x, 0, 0));
        }
        else
        {
            // For movement types other than vertical or horizontal, ResetPosition has already run
            // but nothing is animated.
            return;
        }

        scrollView.RestrictWithinBounds(true);

        if (delay > 0.001f)
        {
            // A scale tween to the current scale works only as a timer. Killing the transform's
            // tweens first drops any earlier pending timer.
            scrollView.transform.DOKill();
            scrollView.transform.DOScale(scrollView.transform.localScale, delay)
                                .OnComplete(()=>
                                    {
                                        SpringPanel.Begin(scrollView.gameObject, posStart, strength);
                                    });
        }
        else
        {
            SpringPanel.Begin(scrollView.gameObject, posStart, strength);
        }
        
    }

    public static void MoveScrollView(UIScrollView scrollView, float boundSizePercent = 1f, float strength = 5)
    {
        scrollView.ResetPosition();
        Vector3 newpos = scrollView.transform.localPosition;
        float sub;
        if (scrollView.movement == UIScrollView.Movement.Vertical)
        {
            // sub is how far the content exceeds the panel. For example, with bounds 800, panel
            // 500 and percent 0.5, the move is min(300, 400) = 300. If the content fits, it
            // springs to the reset position.
            sub = scrollView.bounds.size.y - scrollView.panel.height;
            if (sub > 0)
            {
                newpos.y += Mathf.Min(sub, scrollView.bounds.size.y * boundSizePercent);
            }
        }
        else if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            sub = scrollView.bounds.size.x - scrollView.panel.width;
            if (sub > 0)
            {
                // The offset is negative, so Max picks the smaller distance, mirroring the
                // vertical case.
                newpos.x += Mathf.Max(-sub, -scrollView.bounds.size.x * boundSizePercent);
            }
        }
        else
        {
            return;
        }

        SpringPanel.Begin(scrollView.gameObject, newpos, strength);
    }

    public static void ChangeChildrenUISpriteAtlas(GameObject go, UIAtlas atlas)
    {
        // Guards against a null or destroyed object.
        if (!go)
            return;

        var sprite = go.GetComponent<UISprite>();
        if (sprite)
        {
            // A sprite is switched only when the new atlas has a sprite of the same name; any
            // other sprite keeps its current atlas.
            if (atlas.GetSprite(sprite.spriteName) != null)
            {
                sprite.atlas = atlas;
            }
        }

        var trans = go.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            ChangeChildrenUISpriteAtlas(trans.GetChild(i).gameObject, atlas);
        }
    }
}
