using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 淡入淡出的方式加载下一个场景
/// </summary>
public abstract class LoadingFade : MonoBehaviour
{
	/// <summary>
	/// 初始化.
	/// </summary>
	public abstract void Init();

	/// <summary>
	/// 渐显.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public abstract void FadeIn(ED_Void callback);

	/// <summary>
	/// 渐隐.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public abstract void FadeOut(ED_Void callback);
}

/// <summary>
/// 一个简单的淡入淡出场景过渡方式
/// </summary>
public class LoadingFade01 : LoadingFade
{
	protected	UIWidget	mWidget = null;

	#region 继承LoadingFade
	/// <summary>
	/// 初始化.
	/// </summary>
	public override void Init()
	{ 
		mWidget = WJUtils.FindComponent<UIWidget>(gameObject, "Widget");
		mWidget.alpha = 0f;
	}
	/// <summary>
	/// 渐显.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void FadeIn(ED_Void callback) { DOTween.To(()=> mWidget.alpha, a => mWidget.alpha = a, 1f, 0.6f).OnComplete(delegate() {if (callback != null) callback();});}
	/// <summary>
	/// 渐隐.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void FadeOut(ED_Void callback) { DOTween.To(()=> mWidget.alpha, a => mWidget.alpha = a, 0f, 0.6f).OnComplete(delegate() {if (callback != null) callback();});}
	#endregion 继承LoadingFade
}
