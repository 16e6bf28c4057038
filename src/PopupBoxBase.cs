/*
 * Animates a popup's show and hide with DOTween. Awake finds the "Content" child to scale, or uses
 * the popup itself, and the UIRect whose alpha fades, then calls SuperAwake. Show grows the
 * content from 30% with OutBack while alpha goes from 0 to 1. Hide reverses this with InBack, then
 * destroys or deactivates the popup. Subclasses override the Super hooks and OnBeginHide instead
 * of Awake and Start.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 弹框基类：Awake/Start 转给 SuperAwake/SuperStart，弹出、隐藏动画（内容缩放 + 透明度）
/// 弹框预制体下名为 "Content" 的子节点是缩放的内容（没有则用弹框自身），透明度作用于弹框自身的 UIPanel/UIWidget
/// </summary>
public class PopupBoxBase : MonoBehaviour
{
	public enum PopupMode
	{
		ScaleOutbackWithAlpha,
	}

	protected const float PopupTime = 0.3f;

	protected GameObject mContent = null;
	protected UIRect mAlphaRect = null;
	protected Vector3 mContentScale = Vector3.one;
	protected bool mIsHiding = false;

	void Awake()
	{
		mContent = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Content");
		if (mContent == null) mContent = gameObject;
		// This scale, captured once, is where every Show ends, even if a Hide was interrupted part
		// way.
		mContentScale = mContent.transform.localScale;
		mAlphaRect = GetComponent<UIRect>();

		SuperAwake();
	}

	void Start()
	{
		SuperStart();
	}

	protected virtual void SuperAwake()
	{
	}

	protected virtual void SuperStart()
	{
	}

	/// <summary>
	/// 开始隐藏时调用
	/// </summary>
	protected virtual void OnBeginHide()
	{
	}

	/// <summary>
	/// 弹出：内容从小放大（OutBack），透明度 0 到 1
	/// </summary>
	public void Show(ED_Void onShown, PopupMode mode)
	{
		mIsHiding = false;
		gameObject.SetActive(true);

		Transform content = mContent.transform;
		// Kills any running scale tween without completing it, so a pending Hide's OnComplete
		// cannot destroy or deactivate the popup after this Show.
		content.DOKill();
		content.localScale = mContentScale * 0.3f;
		content.DOScale(mContentScale, PopupTime).SetEase(Ease.OutBack).OnComplete(delegate() {
			if (onShown != null) onShown();
		});
		TweenAlpha(0f, 1f);
	}

	/// <summary>
	/// 隐藏：内容缩小（InBack），透明度到 0，完成后销毁或隐藏；重复调用无效
	/// </summary>
	public void Hide(ED_Void onHidden, bool destroy)
	{
		// Show clears this flag, so a popup can hide again after it is shown again.
		if (mIsHiding) return;
		mIsHiding = true;

		OnBeginHide();

		Transform content = mContent.transform;
		content.DOKill();
		content.DOScale(mContentScale * 0.3f, PopupTime).SetEase(Ease.InBack).OnComplete(delegate() {
			if (onHidden != null) onHidden();
			if (destroy) Destroy(gameObject);
			else gameObject.SetActive(false);
		});
		// Starts from the current alpha, so a Hide during a Show fades from wherever the fade has
		// reached.
		TweenAlpha(mAlphaRect != null ? mAlphaRect.alpha : 1f, 0f);
	}

	void TweenAlpha(float from, float to)
	{
		if (mAlphaRect == null) return;

		UIRect rect = mAlphaRect;
		// Kills only the earlier fade, found by the id set on the tween below.
		DOTween.Kill(rect);
		rect.alpha = from;
		DOTween.To(() => rect.alpha, a => rect.alpha = a, to, PopupTime).SetEase(Ease.Linear).SetId(rect);
	}
}
