/*
 * Switches scenes through a transition. GotoScene stores the target scene and wait time in statics
 * and additively loads the loading scene. That scene's component fades in its LoadingFade overlay,
 * loads the blank scene, waits, loads the target, fades out and destroys itself. IsLoading blocks
 * overlapping switches until the fade-out ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
	/// <summary>
	/// 是否正在加载
	/// </summary>
	public static	bool				IsLoading = false;
	/// <summary>
	/// loading场景停留时间，默认1秒
	/// </summary>
	private static	float				sLoadingWait = 1f;
	/// <summary>
	/// 下一个场景
	/// </summary>
	private static	string				sNextScene = "";


	/// <summary>
	/// 加载下一个场景功能的脚本
	/// </summary>
	private LoadingFade					mLoadingFadeFunction = null;


	/// <summary>
	/// 切到指定场景
	/// </summary>
	public static void GotoScene(string toSceneKey, string loadingSceneName = "LoadingScene", float loadingWait = 1f)
	{
		// A second call made during a transition is dropped, not queued.
		if (IsLoading) return;

		sLoadingWait = loadingWait;
		sNextScene = toSceneKey;
		IsLoading = true;
		SceneManager.LoadSceneAsync(loadingSceneName, LoadSceneMode.Additive);
	}

	#region 系统回调
    void Awake()
    {
		mLoadingFadeFunction = gameObject.GetComponent<LoadingFade>();
		if (mLoadingFadeFunction) mLoadingFadeFunction.Init();
		else Debug.LogError("需要在此处挂上 LoadingFade 接口来实现切场景动画!");
    }

    void Start()
	{
        // Keeps the overlay alive while the single-mode loads below unload every other scene.
        DontDestroyOnLoad(this.gameObject);

        mLoadingFadeFunction.FadeIn(delegate() {
            StartCoroutine(LoadNextScene());
        });
    }
	#endregion 系统回调

	/// <summary>
	/// 读取下一个场景.
	/// </summary>
	/// <returns>The next scene.</returns>
    private IEnumerator LoadNextScene()
	{
		// 先回到空白场景
		AsyncOperation oper = SceneManager.LoadSceneAsync("LoadingBlankScene");
		yield return oper;

		// 等待一段时间，保证之前的数据销毁清理完毕
		yield return new WaitForSeconds(sLoadingWait);

		// 加载下一个场景 
		oper = SceneManager.LoadSceneAsync(sNextScene);
		yield return oper;

		// 切换场景完毕，渐隐离开
		mLoadingFadeFunction.FadeOut(delegate() {    
			IsLoading = false;
			
			// 销毁场景切换组件，防止再次切换场景删除了这个组件，导致切换不到场景
			DestroyImmediate(this.gameObject);
		});
	}
}
