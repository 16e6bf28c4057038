/*
 * Connects the scene's LBPopupMenu.Current to the game: Start subscribes to its open and close
 * events, adds a full-screen touch mask, and removes the store and more-games buttons when they
 * don't apply. The mask fades in while the menu is open and closes the menu when touched.
 * OnPopupMenuClick dispatches menu clicks by button name to sounds, dialogs and this class's
 * events. Start relies on LBPopupMenu's Awake having set Current.
 */
using UnityEngine;
using DG.Tweening;

public class PopupMenu : MonoBehaviour
{
	public delegate void EventParamNull();

	public event EventParamNull OnClickGoHome = null;
	public event EventParamNull OnClickTakePhoto = null;
	public event EventParamNull OnPurchased = null;

	public event EventParamNull OnMenuOpen = null;
	public event EventParamNull OnMenuClose = null;

	protected NGUIEventDelegate mMask = null;

	// Use this for initialization
	void Start()
	{
		Store.OnStorePurchasedCallback += OnStoreCallback;

		LBPopupMenu.Current.OnCloseMenu += OnClosePopupMenu;
		LBPopupMenu.Current.OnOpenMenu += OnOpenPopupMenu;

		CreateMaskSprite();

		if (Common.IsInAppPurchased())
		{
			LBPopupMenu.Current.RemoveButton("but_store");
		}
		if (!WJUtils.IsMoreGameEnabled())
		{
			LBPopupMenu.Current.RemoveButton("but_mgame");
		}
	}

	void OnDestroy()
	{
		Store.OnStorePurchasedCallback -= OnStoreCallback;
	}

	void CreateMaskSprite()
	{
		// Mask depth sits 50 below ButtonDepth, under menu buttons whose depths count down from
		// ButtonDepth as long as no list holds 50 or more; the huge scale and BoxCollider let it
		// catch touches across the screen while it stays transparent until opened.
		UISprite sprite = NGUITools.AddSprite(gameObject, LBPopupMenu.Current.ButtonAtlas, "none", int.MaxValue);
		sprite.depth = LBPopupMenu.Current.ButtonDepth - 50;
		sprite.color = new Color(0, 0, 0, 0);
		mMask = sprite.gameObject.AddComponent<NGUIEventDelegate>();
		mMask.transform.localScale = new Vector3(2999, 2999, 1);
		mMask.gameObject.SetActive(false);
		mMask.gameObject.AddComponent<BoxCollider>();
		mMask.OnTouchBegin += OnTouchMaskSprite;
		mMask.name = "Mask";
	}
	
	void OnTouchMaskSprite(NGUIEventDelegate sender)
	{
		// CloseMenu here uses its default clickCallback, so ClickTarget is messaged with
		// UIButton.current set to the main button.
		LBPopupMenu.Current.CloseMenu();
		mMask.RemoveEventFocus();
	}

	void OnOpenPopupMenu()
	{
		mMask.gameObject.SetActive(true);
		UISprite sprite = mMask.GetComponent<UISprite>();
		sprite.DOKill();
		// Tagged with the sprite as id so the next sprite.DOKill cancels it; reopening during a
		// close fade thus stops that fade's OnComplete from deactivating the mask.
		DOTween.To(()=> sprite.alpha, (a)=> sprite.alpha = a, 0.3f, 0.3f).
			SetEase(Ease.Linear).
			SetId(sprite);

		if (OnMenuOpen != null)
			OnMenuOpen();
	}

	void OnClosePopupMenu()
	{
		UISprite sprite = mMask.GetComponent<UISprite>();
		sprite.DOKill();
		DOTween.To(()=> sprite.alpha, (a)=> sprite.alpha = a, 0, 0.3f).
			SetEase(Ease.Linear).
			OnComplete(()=> {
				mMask.gameObject.SetActive(false);
			}).
			SetId(sprite);

		if (OnMenuClose != null)
			OnMenuClose();
	}

	void OnStoreCallback()
	{
		if (OnPurchased != null)
			OnPurchased();

		// Rechecks purchase state after every store callback and drops the store button once it
		// reports purchased; RemoveButton also closes the menu.
		if (Common.IsInAppPurchased())
		{
			LBPopupMenu.Current.RemoveButton("but_store");
		}
	}

	/// <summary>
	/// Its signature fits LBPopupMenu's SendMessage call, which passes the menu as argument; the
	/// clicked button is read from UIButton.current. Actions that leave the menu close it with
	/// clickCallback false, so ToggleMenu sends no further click message.
	/// </summary>
	public void OnPopupMenuClick(LBPopupMenu popupMenu)
	{
		string name = UIButton.current.name;
		if (name == "but_take_photo")
		{
			if (OnClickTakePhoto != null)
				OnClickTakePhoto();

			LBPopupMenu.Current.CloseMenu(false);
		}
		else if (name == "but_home")
		{
			Common.PlaySoundEffect("Common:button");

			if (OnClickGoHome != null)
				OnClickGoHome();
		}
		else if (name == "but_store")
		{
			Store.ShowMainStore();

			LBPopupMenu.Current.CloseMenu(false);
		}
		else if (name == "but_menu_open")
		{
			Common.PlaySoundEffect("Common:button");
		}
		else if (name == "but_mic_o")
		{
			Common.PlaySoundEffect("Common:button");
		}
		else if (name == "but_mgame")
		{
			Common.PlaySoundEffect("Common:button");

			WJUtils.ShowMoreGameDialog("YOUR_MORE_GAME_APP_ID", "market://search?q=lorvaria&c=apps");
		}
		else if (name == "but_info")
		{
			InfoDialog.ShowDialog();

			LBPopupMenu.Current.CloseMenu(false);
		}
		else if (name == "but_gamecenter")
		{
			Common.PlaySoundEffect("Common:button");
			WJUtils.GameCenterShowLeaderBoard();
		}
	}
}
