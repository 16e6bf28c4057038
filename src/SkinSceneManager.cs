/*
 * Runs the skin selection scene. Every prefab under Entities/Character/Prefab is instantiated,
 * numbered from 1 in load order, checked against its SkinTemplate unlock value and the player's
 * login-day count, and placed on the ScrollRoot row. Touch drags feed ScrollRoot, whose enter and
 * exit events colour and spin the node in the selection region and gray out the one leaving it.
 * The select button stores the chosen skin number and returns to the main scene; locked skins show
 * the unlock text instead of the button.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SkinSceneManager : PBase
{
	public static SkinSceneManager Instance { get; private set; }

	public string CurrentSkinUnlockTxt
	{
		get
		{
			// Indexes by the row position last reported through onEnter.
			return this.m_SkinList[this.m_SelectIndex].UnlockTxt;
		}
	}

	public void ShowBanner()
	{
		this.b_ShowBanner = true;
	}

	public void HideBanner()
	{
		this.b_ShowBanner = false;
		WJUtils.HideAds();
	}

	/// <summary>
	/// Hides the base check so banners are shown only while b_ShowBanner is true.
	/// </summary>
	protected new void OnBannerShow()
	{
		if (!this.b_ShowBanner)
		{
			return;
		}
		base.OnBannerShow();
	}

	protected override void SuperAwake()
	{
		base.SuperAwake();
		SkinSceneManager.Instance = this;
	}

	protected override void SuperStart()
	{
		base.SuperStart();
		this.OnBannerShow();
		this.m_SkinList = new List<SkinSceneManager.SkinInfo>();
		UnityEngine.Object[] prefabs = Resources.LoadAll("Entities/Character/Prefab");
		int index = 0;
		foreach (UnityEngine.Object prefab in prefabs)
		{
			// Incremented before use, so the first prefab gets Index 1 and the gray material
			// Sphere_01_Gray.
			index++;
			GameObject model = UnityEngine.Object.Instantiate(prefab) as GameObject;
			model.name = prefab.name;
			this.SetObjectMaterial(model, string.Format("Sphere_{0:D2}_Gray", index));
			SkinSceneManager.SkinInfo skinInfo = new SkinSceneManager.SkinInfo();
			skinInfo.Model = model;
			SkinTemplate skin = SkinTemplate.Tem(new object[]
			{
				prefab.name
			});
			skinInfo.IsUnlock = SkinSceneManager.GetSkinState(skin, out skinInfo.UnlockTxt);
			skinInfo.Index = index;
			this.m_SkinList.Add(skinInfo);
		}
		// Indices already follow load order, so list position i holds Index i+1;
		// OnClickSelectButton relies on this when it stores m_SelectIndex + 1.
		this.m_SkinList.Sort((SkinSceneManager.SkinInfo x, SkinSceneManager.SkinInfo y) => x.Index - y.Index);
		this.m_SkinList.ForEach(delegate(SkinSceneManager.SkinInfo x)
		{
			this.m_ScrollRoot.AddNode(x.Model);
		});
		this.m_ScrollRoot.onEnter += this.OnCharacterEnterSelectRegion;
		this.m_ScrollRoot.onExit += this.OnCharacterExitSelectRegion;
		GameObject touchEvent = WJUtils.FindGameObjectByName(GameObject.Find("UI Root"), "TouchEvent");
		NGUIEventDelegate touchDelegate = touchEvent.GetComponent<NGUIEventDelegate>();
		touchDelegate.OnTouchBegin += this.OnDragRootBegin;
		touchDelegate.OnMoving += this.OnDragRoot;
		touchDelegate.OnTouchEnd += this.OnDragRootEnd;
		this.MoveToSelectSkin();
		Common.PlaySoundEffect("Common:button");
		this.SetUnlockSkinHavedWatch();
		TopGdprTips.ButtonShow = false;
		// Shows the consent button only when Gdpr.IsEu is true and either the analytics or the
		// advertising choice is not set to true.
		if (Gdpr.IsEu() && (!Gdpr.GetChoose(Gdpr.ANALYTICS) || !Gdpr.GetChoose(Gdpr.ADVERTISING)))
		{
			TopGdprTips.ButtonShow = true;
		}
	}

	public void SetUnlockSkinHavedWatch()
	{
		// Checks skins Sphere_02 to Sphere_04 and marks each as seen once login days reach its
		// unlock value.
		for (int i = 2; i <= 4; i++)
		{
			string key = string.Format("Sphere_{0:D2}", i);
			SkinTemplate skinTemplate = SkinTemplate.Tem(new object[]
			{
				key
			});
			if (PUtils.GetLoginDays() >= skinTemplate.unlcokValue)
			{
				PUtils.SetNewSkinHavedWatch(skinTemplate.key);
			}
		}
	}

	public void MoveToSelectSkin()
	{
		int selectSphereSkin = GameManagers.instance.GetSelectSphereSkin();
		for (int i = 0; i < this.m_SkinList.Count; i++)
		{
			// Matches the stored skin number against Index; if none matches, nothing moves and the
			// buttons keep their scene state.
			if (this.m_SkinList[i].Index == selectSphereSkin)
			{
				this.m_ScrollRoot.MoveToIndex(i, false);
				this.OnSelectSkin(this.m_SkinList[i].IsUnlock, this.m_SkinList[i].UnlockTxt);
				break;
			}
		}
	}

	private static bool GetSkinState(SkinTemplate skin, out string unlockTxt)
	{
		unlockTxt = "";
		int unlcokValue = skin.unlcokValue;
		bool result;
		// An unlock value of 0 means always unlocked, with empty text.
		if (unlcokValue == 0)
		{
			result = true;
		}
		else
		{
			unlockTxt = string.Format(StringsTemplate.Tem(new object[]
			{
				"@1015"
			}).text, unlcokValue);
			// Appends progress, for example 2/3 after two login days toward a value of 3, in which
			// case the skin stays locked.
			unlockTxt = unlockTxt + "\n" + PUtils.GetLoginDays() + "/" + unlcokValue;
			result = (PUtils.GetLoginDays() >= unlcokValue);
		}
		return result;
	}

	private void OnDragRootBegin(NGUIEventDelegate sender)
	{
		this.m_ScrollRoot.DragBegin();
	}

	private void OnDragRoot(NGUIEventDelegate sender)
	{
		// Projects the drag offset onto the diagonal (0.707, 0.707), so both horizontal and
		// vertical drags scroll; an offset of (10, 0) moves by about 7.07.
		this.m_ScrollRoot.Move(Vector2.Dot(Vector2.one.normalized, sender.NguiOffsetPos));
	}

	private void OnDragRootEnd(NGUIEventDelegate sender)
	{
		this.m_ScrollRoot.Sprint(Vector2.Dot(Vector2.one.normalized, sender.NguiOffsetPos));
	}

	private void OnCharacterEnterSelectRegion(int index)
	{
		this.m_SelectIndex = index;
		// Stops running tweens before starting new ones so spin and scale do not fight.
		this.m_SkinList[index].Model.transform.DOKill(false);
		if (this.m_SkinList[index].IsUnlock)
		{
			// Only unlocked skins spin, a full turn every 5 s, looping until the tweens are killed
			// on exit.
			this.m_SkinList[index].Model.transform.DORotate(new Vector3(0f, -360f, 0f), 5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
		}
		this.m_SkinList[index].Model.transform.DOScale(this.m_ScrollRoot.SelectedScale, 0.15f).SetEase(Ease.Linear);
		// The selected node gets its coloured material; OnCharacterExitSelectRegion restores the
		// gray one.
		this.SetObjectMaterial(this.m_SkinList[index].Model, string.Format("Sphere_{0:D2}", this.m_SkinList[index].Index));
		this.OnSelectSkin(this.m_SkinList[index].IsUnlock, this.m_SkinList[index].UnlockTxt);
	}

	private void OnCharacterExitSelectRegion(int index)
	{
		this.m_SkinList[index].Model.transform.DOKill(false);
		this.m_SkinList[index].Model.transform.DOScale(this.m_ScrollRoot.defaultScale, 0.15f).SetEase(Ease.Linear);
		this.SetObjectMaterial(this.m_SkinList[index].Model, string.Format("Sphere_{0:D2}_Gray", this.m_SkinList[index].Index));
	}

	private void SetObjectMaterial(GameObject go, string materialName)
	{
		go.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Entities/Character/Materials/" + materialName);
	}

	public void OnClickSelectButton()
	{
		Common.PlaySoundEffect("Common:button");
		GameManagers.instance.SetSelectSphereSkin(this.m_SelectIndex + 1);
		MTHelper.TrackAppsflyerAndFacebook("new balls selected");
		SceneManager.LoadScene(Common.IsIpad() ? "P001_Ipad" : "P001");
	}

	public void OnClickReturnButton()
	{
		Common.PlaySoundEffect("Common:button");
		SceneManager.LoadScene(Common.IsIpad() ? "P001_Ipad" : "P001");
	}

	private void OnSelectSkin(bool unlock, string txt)
	{
		// Locked skins hide the select button and show the unlock text.
		this.mSelectButton.gameObject.SetActive(unlock);
		this.mUnlcokLabel.gameObject.SetActive(!unlock);
		this.mUnlcokLabel.text = txt;
	}

	[Header("Binding Properties")]
	public ScrollRoot m_ScrollRoot;

	public UIButton mSelectButton;

	public UILabel mUnlcokLabel;

	private List<SkinSceneManager.SkinInfo> m_SkinList;

	private int m_SelectIndex = 0;

	private bool b_ShowBanner = true;

	internal class SkinInfo
	{
		public GameObject Model;

		public int Index;

		public bool IsUnlock;

		public string UnlockTxt;
	}
}
