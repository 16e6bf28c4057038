/*
 * Moves a UI object under a per-side screen container and animates it between a shown and a hidden
 * local position worked out from its widget bounds and side, or fades its alpha, or scales it.
 * PlaceToSide sets the side and parent, and the move methods recompute both positions from the
 * current bounds on each call. Each animation takes an optional callback that receives this
 * component when the tween completes, and the AndDestroy variants destroy the object after that
 * callback.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 保持在某个边上的组件.
/// 		此组件会根据指定的所属边，来计算 本 UIWidget 的显示/隐藏时的位置,
/// 		以此来实现靠边显示/隐藏。
/// </summary>
public class KeepSideWidget : MonoBehaviour
{
	/// <summary>
	/// Drives both position calculations; while it stays Center, the shown and hidden positions are
	/// both zero, so MoveIn and MoveOut tween to the origin.
	/// </summary>
	protected UIAnchor.Side						mSide = UIAnchor.Side.Center;
	
	/// <summary>
	/// 放置到对应边.
	/// </summary>
	/// <param name="side">Side.</param>
	/// <param name="isShowed">If set to <c>true</c> is showed.</param>
    public void PlaceToSide(UIAnchor.Side side, bool isShowed = false)
    {
		mSide = side;
		
		// The container is found by the side's enum name; for example, Left gives "UI
		// Root/Screen_Left". The object is re-parented there before any position is computed.
		WJUtils.AddChild(GameObject.Find("UI Root/" + "Screen_" + mSide), gameObject, true);

		// Sets the position at once, with no tween, so a later MoveIn starts from the hidden spot
		// when isShowed is false.
		gameObject.transform.localPosition = isShowed ? CalcShowLocalPosition() : CalcHideLocalPosition();
    }
    
    #region Move显示和隐藏
    /// <summary>
    /// Move改变 显示位置
    /// </summary>
    public void MoveIn(float duration = 0.3f, Ease ease = Ease.InOutSine, EventKeepSideWidget callback = null, float delay = 0f)
    {
		// Kills every tween on this transform, scale tweens from BounceIn or BounceOut included,
		// so a new move does not fight a running one; the killed tween's callback is not called.
		gameObject.transform.DOKill();
		gameObject.transform.DOLocalMove(CalcShowLocalPosition(), duration).SetEase(ease).OnComplete(delegate() {
			if (callback != null) callback(this);
		}).SetDelay(delay);
    }
    
    /// <summary>
    /// Move改变 隐藏位置
    /// </summary>
    public void MoveOut(float duration = 0.3f, Ease ease = Ease.InOutSine, EventKeepSideWidget callback = null, float delay = 0f)
    {		
		gameObject.transform.DOKill();
		gameObject.transform.DOLocalMove(CalcHideLocalPosition(), duration).SetEase(ease).OnComplete(delegate() {
			if (callback != null) callback(this);
		}).SetDelay(delay);
    }

    /// <summary>
    /// Move改变隐藏位置并销毁自己，约定好自己会被销毁
    /// </summary>
    public void MoveOutAndDestroy(float duration = 0.3f, Ease ease = Ease.InOutSine, EventKeepSideWidget callback = null, float delay = 0f)
    {
        // The caller's callback runs first, then the object is destroyed; the check skips Destroy
        // if the object is already gone.
        MoveOut(duration, ease, delegate(KeepSideWidget sender) {
            if (callback != null) callback(this);
            if (this.gameObject) Destroy(this.gameObject);
        }, delay);
    }
	#endregion Move显示和隐藏

    #region 透明度显示和隐藏
    /// <summary>
    /// 显示 - 透明度，支持 UIWidget 和 UIPanel
    /// </summary>
    public void FadeIn(float duration = 0.3f, Ease ease = Ease.InOutSine, EventKeepSideWidget callback = null, float delay = 0f)
    {
        // UIWidget takes precedence over UIPanel; with neither component the method does nothing
        // and the callback never fires.
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            DOTween.Kill(widget);
            // Alpha tweens from its current value, so fading in an already opaque widget just
            // waits out the duration before calling back.
            DOTween.To(() => widget.alpha, a => widget.alpha = a, 1f, duration).SetEase(ease).OnComplete(delegate() {
                if (callback != null) callback(this);
            }).SetDelay(delay);
        }
        else
        {
            UIPanel panel = gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                DOTween.Kill(panel);
                DOTween.To(() => panel.alpha, a => panel.alpha = a, 1f, duration).SetEase(ease).OnComplete(delegate() {
                    if (callback != null) callback(this);
                }).SetDelay(delay);
            }
        }
    }
    /// <summary>
    /// 隐藏 - 透明度，支持 UIWidget 和 UIPanel
    /// </summary>
    public void FadeOut(float duration = 0.3f, Ease ease = Ease.InOutSine, EventKeepSideWidget callback = null)
    {		
        // Mirrors FadeIn toward alpha 0 but takes no delay, so it starts at once.
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            DOTween.Kill(widget);
            DOTween.To(() => widget.alpha, a => widget.alpha = a, 0f, duration).SetEase(ease).OnComplete(delegate() {
                if (callback != null) callback(this);
            });
        }
        else
        {
            UIPanel panel = gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                DOTween.Kill(panel);
                DOTween.To(() => panel.alpha, a => panel.alpha = a, 0f, duration).SetEase(ease).OnComplete(delegate() {
                    if (callback != null) callback(this);
                });
            }
        }
    }
    /// <summary>
    /// 隐藏 - 透明度，支持 UIWidget 和 UIPanel，约定好自己会被销毁
    /// </summary>
    public void FadeOutAndDestroy(float duration = 0.3f, Ease ease = Ease.InOutSine, EventKeepSideWidget callback = null)
    {
        FadeOut(duration, ease, delegate(KeepSideWidget sender) {
            if (callback != null) callback(this);
            if (this.gameObject) Destroy(this.gameObject);
        });
    }

    /// <summary>
    /// 直接设置透明度
    /// </summary>
    /// <param name="alpha">透明度的值.</param>
    public void SetAlpha(float alpha)
    {
        // Sets alpha immediately, for example before FadeIn to pick its starting value; with
        // neither component nothing changes.
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            DOTween.Kill(widget);
            widget.alpha = alpha;
        }
        else
        {
            UIPanel panel = gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                DOTween.Kill(panel);
                panel.alpha = alpha;
            }
        }
    }
    #endregion 透明度显示和隐藏

	#region 大小缩放显示和隐藏
	/// <summary>
	/// 显示 - 大小缩放，使用Scale
	/// </summary>
	public void BounceIn(float duration = 0.3f, Ease ease = Ease.OutBack, EventKeepSideWidget callback = null, float delay = 0f)
	{
		gameObject.transform.DOKill();
		// Scale is reset to 0.3 before growing, so BounceIn always plays from 0.3 to 1, even on an
		// object already at full size.
		gameObject.transform.localScale = Vector3.one * 0.3f;
		gameObject.transform.DOScale(1f, duration).SetEase(ease).OnComplete(delegate() {
			if (callback != null) callback(this);
		}).SetDelay(delay);

	}
	/// <summary>
	/// 隐藏 - 大小缩放，使用Scale
	/// </summary>
	public void BounceOut(float duration = 0.3f, Ease ease = Ease.InBack, EventKeepSideWidget callback = null, float delay = 0f)
	{
		gameObject.transform.DOKill();
		// Shrinks to 0.3 rather than 0, so the object stays visible at that size unless it is
		// destroyed or hidden some other way.
		gameObject.transform.DOScale(0.3f, duration).SetEase(ease).OnComplete(delegate() {
			if (callback != null) callback(this);
		}).SetDelay(delay);
	}
	/// <summary>
	/// 隐藏 - 大小缩放，使用Scale，并销毁自己，约定好自己会被销毁
	/// </summary>
	public void BounceOutAndDestroy(float duration = 0.3f, Ease ease = Ease.InBack, EventKeepSideWidget callback = null, float delay = 0f)
	{
		BounceOut(duration, ease, delegate(KeepSideWidget sender) {
			if (callback != null) callback(this);
			if (this.gameObject) Destroy(this.gameObject);
		}, delay);
	}
	#endregion 大小缩放显示和隐藏

    #region 保持在某个边上的相关描述文件
    /// <summary>
    /// 计算显示位置.
    /// </summary>
    /// <returns>The show local position.</returns>
    protected virtual Vector2 CalcShowLocalPosition()
    {
        // Bounds are measured in this transform's local space; subtracting the center puts the
        // bounds center on the parent origin, and half a size is then added toward the side.
        // Bounds centered at (0,0) with size 200x100 give extents (100,50), so Bottom shows at
        // (0,50), with the bottom edge on the parent origin.
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);
        Vector2 posShow = Vector2.zero;
        switch (mSide)
        {
			case UIAnchor.Side.Bottom:	posShow = -b.center + new Vector3(0f, b.extents.y, 0f);							break;
			case UIAnchor.Side.BottomLeft:posShow = -b.center + new Vector3(b.extents.x, b.extents.y, 0f);					break;
			case UIAnchor.Side.BottomRight:posShow = -b.center + new Vector3(-b.extents.x, b.extents.y, 0f);				break;
			case UIAnchor.Side.Center:	posShow = new Vector3(0f, 0f, 0f);													break;
			case UIAnchor.Side.Left:	posShow = -b.center + new Vector3(b.extents.x, 0f, 0f);							break;
			case UIAnchor.Side.Right:	posShow = -b.center + new Vector3(-b.extents.x, 0f, 0f);							break;
			// Corners offset by both extents, but their shown and hidden positions differ only in
			// y, so corner widgets slide vertically.
			case UIAnchor.Side.TopLeft:	posShow = -b.center + new Vector3(b.extents.x, -b.extents.y, 0f);				break;
			case UIAnchor.Side.Top:		posShow = -b.center + new Vector3(0f, -b.extents.y, 0f);							break;
			case UIAnchor.Side.TopRight:posShow = -b.center + new Vector3(-b.extents.x, -b.extents.y, 0f);					break;
        }
        // Returning a Vector2 drops z, so assigning the result to localPosition sets z to 0.
        return posShow;
    }
    /// <summary>
    /// 计算隐藏位置.
    /// </summary>
    /// <returns>The hide local position.</returns>
    protected virtual Vector2 CalcHideLocalPosition()
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);
        Vector2 posShow = Vector2.zero;
        switch (mSide)
        {
			// Hidden positions put the widget on the far side of the parent origin: for the
			// 200x100 example, Bottom hides at (0,-50) and Left at (-100,0).
			case UIAnchor.Side.Bottom:	posShow = -b.center + new Vector3(0f, -b.extents.y, 0f);						break;
			case UIAnchor.Side.BottomLeft:posShow = -b.center + new Vector3(b.extents.x, -b.extents.y, 0f);				break;
			case UIAnchor.Side.BottomRight:posShow = -b.center + new Vector3(-b.extents.x, -b.extents.y, 0f);				break;
            case UIAnchor.Side.Center:	posShow = new Vector3(0f, 0f, 0f);												break;
			case UIAnchor.Side.Left:	posShow = -b.center + new Vector3(-b.extents.x, 0f, 0f);						break;
			case UIAnchor.Side.Right:	posShow = -b.center + new Vector3(b.extents.x, 0f, 0f);							break;
			case UIAnchor.Side.TopLeft:	posShow = -b.center + new Vector3(b.extents.x, b.extents.y, 0f);				break;
			case UIAnchor.Side.Top:		posShow = -b.center + new Vector3(0f, b.extents.y, 0f);							break;
			case UIAnchor.Side.TopRight:posShow = -b.center + new Vector3(-b.extents.x, b.extents.y, 0f);					break;
        }
        return posShow;
    }
	#endregion 保持在某个边上的相关描述文件

	/// <summary>
	/// 一些变量的定义.
	/// </summary>
	public delegate void EventKeepSideWidget(KeepSideWidget sender);
}
