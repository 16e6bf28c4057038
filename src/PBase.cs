/*
 * Base behaviour for scene controllers: Unity's Awake, Start and OnDestroy forward to virtual
 * SuperAwake, SuperStart and SuperDestroy, so subclasses extend them and call base. On wake it
 * turns off multi-touch and puts a full-screen input blocker over the UI. On start it polls every
 * 0.1 s until loading ends, then hides the blocker and calls OnFinishLoading once, while a 2 s
 * repeat keeps the banner shown.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PBase : MonoBehaviour
{
	private void Awake()
	{
		this.SuperAwake();
	}

	private void Start()
	{
		this.SuperStart();
	}

	private void OnDestroy()
	{
		this.SuperDestroy();
	}

	protected virtual void SuperAwake()
	{
		this.CloseTheMultiTouch();
		this.AutoInitEventMask();
	}

	protected virtual void SuperStart()
	{
		// Both repeats look up their methods by name.
		base.InvokeRepeating("OnBannerShow", 0f, 2f);
		base.InvokeRepeating("OnIsLoadingCheck", 0.1f, 0.1f);
		WJSound2D.PlayBackgroundMusic("bg", 1f);
		UICamera.mainCamera.nearClipPlane = -10f;
		UICamera.mainCamera.farClipPlane = 10f;
	}

	protected virtual void OnFinishLoading()
	{
	}

	protected virtual void SuperDestroy()
	{
		// Kills every DOTween tween in the app, not just this object's, without completing them.
		DOTween.KillAll(false);
		WJSound2D.StopAllEffect();
	}

	protected void AutoInitEventMask()
	{
		if (this.mEventMask != null)
		{
			UnityEngine.Object.Destroy(this.mEventMask);
		}
		this.mEventMask = NGUITools.AddChild<UIPanel>(GameObject.Find("UI Root"));
		this.mEventMask.name = "Event Mask";
		// The high depth and a 9999-unit collider let the mask catch touches anywhere until it is
		// deactivated.
		this.mEventMask.depth = 999;
		this.mEventMask.gameObject.SetActive(true);
		UIWidget uiwidget = NGUITools.AddChild<UIWidget>(this.mEventMask.gameObject);
		uiwidget.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999f, 9999f);
	}

	private void LateUpdate()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !LoadingScene.IsLoading)
		{
			WJUtils.CallAction_Void(16, string.Empty);
		}
	}

	protected void OnBannerShow()
	{
		if (!WJUtils.IsAdsVisible() && this.showBanner)
		{
			this.ShowAds();
		}
	}

	protected void OnIsLoadingCheck()
	{
		if (!LoadingScene.IsLoading)
		{
			if (this.mEventMask)
			{
				this.mEventMask.gameObject.SetActive(false);
			}
			// Cancels itself so OnFinishLoading runs only once.
			base.CancelInvoke("OnIsLoadingCheck");
			this.OnFinishLoading();
		}
	}

	protected void SetSceneTouchEnable(bool enable)
	{
		// An active mask blocks touches, hence the inverted flag.
		this.mEventMask.gameObject.SetActive(!enable);
	}

	protected void ShowAds()
	{
		Common.ShowAds(this.mAdPos);
	}

	protected void HideAds()
	{
		WJUtils.HideAds();
	}

	protected void OpenTheMultiTouch()
	{
		UICamera[] cameras = UnityEngine.Object.FindObjectsOfType<UICamera>();
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].allowMultiTouch = true;
		}
	}

	protected void CloseTheMultiTouch()
	{
		UICamera[] cameras = UnityEngine.Object.FindObjectsOfType<UICamera>();
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].allowMultiTouch = false;
		}
	}

	protected UIPanel mEventMask = null;

	protected Common.AdsPosition mAdPos = Common.AdsPosition.Bottom;

	public bool showBanner = true;
}
