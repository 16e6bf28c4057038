/*
 * Builds and animates an NGUI corner menu: a main button that slides two lists of extra buttons
 * out along the anchored corner's horizontal and vertical edges and back in again, plus two
 * always-visible outside rows that shift further along to make room while the menu is open.
 * InitPopupMenu, run from Awake, creates every button from sprite names in ButtonAtlas, each
 * stacked at the main button's position, and later code finds those buttons again by the same
 * names. ToggleMenu flips m_opened first and then runs the open or close tweens, whose outside-row
 * positions read m_opened, so that order matters. Clicks are forwarded to ClickTarget by
 * SendMessage, and the music button follows WJSound2D.Mute.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(UIAnchor))]
public class LBPopupMenu : MonoBehaviour
{
	/// <summary>
	/// Duration in seconds of every open, close and reposition tween.
	/// </summary>
	public float ANIMATION_TIME = 0.2f;

	public UIAtlas ButtonAtlas;
	public string ButtonMain;
	public string ButtonMainOpened;

	public List<string> ButtonHorizontal;
	public List<string> ButtonVertical;

	public List<string> ButtonHorizontalOutSide;
	public List<string> ButtonVerticalOutSide;

	public string ButtonMusic;
	public string ButtonMusicMute;

	public AudioClip ClickAudioClip;

	public GameObject ClickTarget;
	public string ClickTargetMethod;

	public AnimationClip ClickAnimation;

	/// <summary>
	/// Local position of the main button; left at zero, CreateMainButton derives one from the
	/// sprite size and anchor corner instead, so exactly (0,0) can't be requested.
	/// </summary>
	public Vector2 ButtonPosition = Vector2.zero;
	public int ButtonDepth = 500;
	public int ButtonSpace = 10;

	public delegate void EventCloseMenu();
	public delegate void EventOpenMenu();

	public event EventOpenMenu OnOpenMenu = null;
	public event EventCloseMenu OnCloseMenu = null;

	/// <summary>
	/// Last instance to run Awake; PopupMenu reaches the menu only through this, and OnDestroy
	/// clears it only if it still points here.
	/// </summary>
	static public LBPopupMenu Current = null;

	private bool m_opened = false;
	private GameObject m_buttonMain;
	private UIButton m_buttonMainUIButton;
	/// <summary>
	/// Main sprite's width and height, used as the step size for every other button, so spacing
	/// follows the main sprite whatever size the others have.
	/// </summary>
	private Vector2 m_buttonSize;
	private Vector2 m_originPosition;

	private GameObject m_buttonMainSprite;
	private GameObject m_buttonMainOpenedSprite;

	private GameObject m_buttonMusicSprite;
	private GameObject m_buttonMusicMuteSprite;

	private GameObject m_verticalOutSideGo;
	private GameObject m_horizontalOutSideGo;

	void Awake()
	{
		InitPopupMenu();
		Current = this;

		WJSound2D.OnMuteCallback += OnMuteCallback;
	}

	void OnDestroy()
	{
		if (Current == this)
		{
			Current = null;
		}

		WJSound2D.OnMuteCallback -= OnMuteCallback;
	}

	/// <summary>
	/// Creates a button under parent (this object when null) through WJNGUITools.AddButton, passing
	/// this component and the OnButtonClick name along; with ClickAnimation set it also gets an
	/// Animation holding the clip as "ClickAni", played by OnButtonClick rather than automatically.
	/// </summary>
	GameObject AddButton(string spriteName, int depth, GameObject parent = null)
	{
		if (parent == null)
		{
			parent = gameObject;
		}
		
		GameObject go = WJNGUITools.AddButton(parent, ButtonAtlas, spriteName, depth, this, "OnButtonClick");

		if (ClickAnimation)
		{
			Animation anim = go.AddComponent<Animation>();
			anim.AddClip(ClickAnimation, "ClickAni");
			anim.playAutomatically = false;
		}

		return go;
	}

	void CreateMainButton()
	{
		m_buttonMain = AddButton(ButtonMain, ButtonDepth, null);
		m_buttonMainUIButton = m_buttonMain.GetComponent<UIButton>();

		// Looks up the child named after the sprite; the lookups here and in the open, close and
		// remove code rely on object names matching sprite names.
		m_buttonMainSprite = m_buttonMain.transform.Find(ButtonMain).gameObject;
		UISprite spriteButton = m_buttonMainSprite.GetComponent<UISprite>();
		m_buttonSize = new Vector2(spriteButton.width, spriteButton.height);
		// Auto placement puts the button's centre half a sprite plus one unit in from the anchored
		// corner on each axis: a 100x80 sprite at TopRight gives (-51, -41), at BottomLeft (51,
		// 41); sides other than the four corners keep the positive BottomLeft offsets.
		if (ButtonPosition.x == 0 && ButtonPosition.y == 0)
		{
			float offsetX = spriteButton.width / 2 + 1;
			float offsetY = spriteButton.height / 2 + 1;

			UIAnchor anchor = GetComponent<UIAnchor>();
			switch (anchor.side)
			{
				case UIAnchor.Side.TopLeft:
				{
					offsetY = -offsetY;
				}
				break;
				case UIAnchor.Side.TopRight:
				{
					offsetX = -offsetX;
					offsetY = -offsetY;
				}
				break;
				case UIAnchor.Side.BottomLeft:
				{
				}
				break;
				case UIAnchor.Side.BottomRight:
				{
					offsetX = -offsetX;
				}
				break;
			}

			m_originPosition = new Vector2(offsetX, offsetY);
		}
		else
		{
			m_originPosition = ButtonPosition;
		}
		m_buttonMain.transform.localPosition = m_originPosition;

		// The opened-state sprite is added under the main button but hidden; ToggleMenu swaps it
		// with the normal sprite.
		if (!string.IsNullOrEmpty(ButtonMainOpened))
		{
			UISprite buttonUISprite = WJNGUITools.AddSprite(m_buttonMain, ButtonAtlas, ButtonMainOpened, ButtonDepth);
			m_buttonMainOpenedSprite = buttonUISprite.gameObject;
			m_buttonMainOpenedSprite.SetActive(false);
		}
	}

	void CreateHorizontalOutSideButtons(ref List<string> spriteNames)
	{
		m_horizontalOutSideGo = NGUITools.AddChild(this.gameObject);
		m_horizontalOutSideGo.name = "HorizontalOutSide";

		CreateOtherButtons(ref spriteNames, true, m_horizontalOutSideGo);

		ResetHorizontalOutSideButtonsPosition(true);
	}

	protected void CreateVerticalOutSideButtons(ref List<string> spriteNames)
	{
		m_verticalOutSideGo = NGUITools.AddChild(this.gameObject);
		m_verticalOutSideGo.name = "VerticalOutSide";
		
		CreateOtherButtons(ref spriteNames, true, m_verticalOutSideGo);

		ResetVerticalOutSideButtonsPosition(true);
	}

	/// <summary>
	/// Creates one button per sprite name, each stacked at m_originPosition and hidden unless
	/// isshowd; depth counts down from ButtonDepth, so with 500 the first is 499 and the second
	/// 498, all below the main button. Each call restarts the count, and the outside rows call this
	/// with isshowd true inside their own group objects.
	/// </summary>
	void CreateOtherButtons(ref List<string> spriteNames, bool isshowd = false, GameObject parent = null)
	{
		GameObject button;
		int depth = ButtonDepth;

		foreach (string item in spriteNames)
		{
			depth--;
			button = AddButton(item, depth, parent);
			button.transform.localPosition = m_originPosition;

			// Only a button whose sprite name equals ButtonMusic, and only when a mute sprite is
			// configured, gets the extra mute sprite; if several match, the fields keep the last
			// one.
			if (item == ButtonMusic && !string.IsNullOrEmpty(ButtonMusicMute))
			{
				m_buttonMusicSprite = button.transform.Find(ButtonMusic).gameObject;
				m_buttonMusicMuteSprite = WJNGUITools.AddSprite(button, ButtonAtlas, ButtonMusicMute, depth).gameObject;
				RefreshMusicButton();
			}

			button.SetActive(isshowd);
		}
	}

	/// <summary>
	/// Shared handler for every button; UIButton.current identifies the clicked one by its object
	/// name. The main button only toggles, since ToggleMenu sends its own message to ClickTarget;
	/// any other button flips the mute flag if it is the music button and then sends
	/// ClickTargetMethod to ClickTarget with this menu as argument.
	/// </summary>
	void OnButtonClick()
	{
		if (ClickAudioClip)
		{
			WJSound2D.PlayEffect(ClickAudioClip, false);
		}

		if (ClickAnimation)
		{
			Animation anim = UIButton.current.gameObject.GetComponent<Animation>();
			if (anim)
			{
				anim.Play("ClickAni");
			}
		}

		string goName = UIButton.current.name;
		if (goName == ButtonMain)
		{
			ToggleMenu();
		}
		else
		{
			if (goName == ButtonMusic)
			{
				WJSound2D.Mute = !WJSound2D.Mute;
			}

			if (ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod))
			{
				ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Moves the named buttons out in a line, each one step mp further than the last: origin (51,
	/// 41) with mp (90, 0) sends the first to (141, 41) and the second to (231, 41). DOKill first
	/// cancels a closing tween still running, so its OnComplete can't hide a button just reopened.
	/// </summary>
	void _OpenMenu(ref List<string> buttonNames, Vector2 mp)
	{
		GameObject ui;
		Transform t = gameObject.transform;
		Vector3 targetPosition = m_originPosition;
		for (int i = 0; i < buttonNames.Count; ++i)
		{
			targetPosition.x += mp.x;
			targetPosition.y += mp.y;
			ui = t.Find(buttonNames[i]).gameObject;
			ui.SetActive(true);
			ui.transform.DOKill();
			ui.transform.DOLocalMove(targetPosition, ANIMATION_TIME).
				SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Slides each named button back under the main button, and only after it arrives hides it and
	/// resets its scale; a button reopened before then loses this callback through the DOKill in
	/// the opening path.
	/// </summary>
	void _CloseMenu(ref List<string> buttonNames)
	{
		Transform t = gameObject.transform;
		Vector3 targetPosition = m_originPosition;
		for (int i = 0; i < buttonNames.Count; ++i)
		{
			GameObject button = t.Find(buttonNames[i]).gameObject;

			button.transform.DOKill();
			button.transform.DOLocalMove(targetPosition, ANIMATION_TIME).
				SetEase(Ease.Linear).
				OnComplete(() => 
				{
					button.SetActive(false);
					button.transform.localScale = Vector3.one;
				});
		}
	}

	/// <summary>
	/// Step per button is one sprite size plus ButtonSpace, signed to move away from the anchored
	/// corner: a 100x80 sprite with spacing 10 at TopRight gives (-110, -90). For any side other
	/// than the four corners it returns before moving anything or raising OnOpenMenu.
	/// </summary>
	void _OpenMenu(bool clickCallback)
	{
		float mpx = m_buttonSize.x + ButtonSpace;
		float mpy = m_buttonSize.y + ButtonSpace;

		UIAnchor anchor = GetComponent<UIAnchor>();
		switch (anchor.side)
		{
			case UIAnchor.Side.TopLeft:
			{
				mpy = -mpy;
			}
			break;
			case UIAnchor.Side.TopRight:
			{
				mpx = -mpx;
				mpy = -mpy;
			}
			break;
			case UIAnchor.Side.BottomLeft:
			{
			}
			break;
			case UIAnchor.Side.BottomRight:
			{
				mpx = -mpx;
			}
			break;
			default:
			{
				return;
			}
		}

		_OpenMenu(ref ButtonHorizontal, new Vector2(mpx, 0));
		_OpenMenu(ref ButtonVertical, new Vector2(0, mpy));

		// Outside rows slide further out past the opened lists; this reads m_opened, already
		// flipped by ToggleMenu.
		ResetHorizontalOutSideButtonsPosition();
		ResetVerticalOutSideButtonsPosition();

		if (OnOpenMenu != null)
			OnOpenMenu();
	}

	private void _CloseMenu(bool clickCallback)
	{
		_CloseMenu(ref ButtonHorizontal);
		_CloseMenu(ref ButtonVertical);

		ResetHorizontalOutSideButtonsPosition();
		ResetVerticalOutSideButtonsPosition();

		if (OnCloseMenu != null)
			OnCloseMenu();
	}

	#region Music
	/// <summary>
	/// Shows exactly one of the music and mute sprites to match WJSound2D.Mute, and does nothing
	/// until both exist.
	/// </summary>
	private void RefreshMusicButton()
	{
		bool isMuted = WJSound2D.Mute;
		if (m_buttonMusicSprite != null && m_buttonMusicMuteSprite != null)
		{
			m_buttonMusicSprite.SetActive(!isMuted);
			m_buttonMusicMuteSprite.SetActive(isMuted);
		}
	}
	#endregion

	#region OutSideButtons
	/// <summary>
	/// Place of the index-th horizontal outside button, one step per slot beyond any opened
	/// horizontal buttons. With sprite width 100, ButtonSpace 10 and three horizontal buttons,
	/// index 0 lands 4 x 110 = 440 from the origin when open and 110 when closed, rightward on
	/// left-anchored sides and leftward on right-anchored ones.
	/// </summary>
	private Vector3 GetHorizontalOutSideButtonPosition(int index)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		UIAnchor.Side side = anchor.side;

		Vector3 origin = m_originPosition;
		int addButtons = m_opened ? ButtonHorizontal.Count : 0;
		float buttonSpace = (addButtons + 1 + index) * (m_buttonSize.x + ButtonSpace);
		switch (side)
		{
			case UIAnchor.Side.BottomLeft:
			case UIAnchor.Side.TopLeft:
			{
				origin.x += buttonSpace;
			}
			break;
			case UIAnchor.Side.TopRight:
			case UIAnchor.Side.BottomRight:
			{
				origin.x -= buttonSpace;
			}
			break;
		}

		return origin;
	}

	/// <summary>
	/// Same as the horizontal case along y: downward for top sides and upward for bottom sides,
	/// skipping ButtonVertical.Count slots while open.
	/// </summary>
	private Vector3 GetVerticalOutSideButtonPosition(int index)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		UIAnchor.Side side = anchor.side;

		Vector3 origin = m_originPosition;
		int addButtons = m_opened ? ButtonVertical.Count : 0;
		float buttonSpace = (addButtons + 1 + index) * (m_buttonSize.y + ButtonSpace);
		switch (side)
		{
			case UIAnchor.Side.TopLeft:
			case UIAnchor.Side.TopRight:
			{
				origin.y -= buttonSpace;
			}
			break;
			case UIAnchor.Side.BottomLeft:
			case UIAnchor.Side.BottomRight:
			{
				origin.y += buttonSpace;
			}
			break;
		}

		return origin;
	}

	/// <summary>
	/// With immediately set, each child is placed at once, as at creation; otherwise it tweens
	/// there, overshooting when opening and moving linearly when closing. Child order defines the
	/// index, so removing a child shifts the later ones up one slot.
	/// </summary>
	private void ResetHorizontalOutSideButtonsPosition(bool immediately = false)
	{
		for (int i = 0; i < m_horizontalOutSideGo.transform.childCount; ++i)
		{
			Transform child = m_horizontalOutSideGo.transform.GetChild(i);
			child.DOKill();
			if (immediately)
			{
				child.localPosition = GetHorizontalOutSideButtonPosition(i);
			}
			else
			{
				child.DOLocalMove(GetHorizontalOutSideButtonPosition(i), ANIMATION_TIME).
					SetEase(m_opened ? Ease.OutBack : Ease.Linear);
			}
		}
	}

	private void ResetVerticalOutSideButtonsPosition(bool immediately = false)
	{
		for (int i = 0; i < m_verticalOutSideGo.transform.childCount; ++i)
		{
			Transform child = m_verticalOutSideGo.transform.GetChild(i);
			child.DOKill();
			if (immediately)
			{
				child.localPosition = GetVerticalOutSideButtonPosition(i);
			}
			else
			{
				child.DOLocalMove(GetVerticalOutSideButtonPosition(i), ANIMATION_TIME).
					SetEase(m_opened ? Ease.OutBack : Ease.Linear);
			}
		}
	}
	#endregion

	/// <summary>
	/// Refreshes the music icon whenever WJSound2D raises its mute callback; the passed flag is
	/// ignored and Mute is reread.
	/// </summary>
	private void OnMuteCallback(bool isMute)
	{
		RefreshMusicButton();
	}

	#region public functions
	/// <summary>
	/// Does nothing without an atlas and main sprite name. The main button goes first because it
	/// sets m_originPosition and m_buttonSize, which every other button's placement reads.
	/// </summary>
	public void InitPopupMenu()
	{
		if (ButtonAtlas == null || string.IsNullOrEmpty(ButtonMain))
			return;

		CreateMainButton();

		CreateOtherButtons(ref ButtonHorizontal);
		CreateOtherButtons(ref ButtonVertical);

		CreateVerticalOutSideButtons(ref ButtonVerticalOutSide);
		CreateHorizontalOutSideButtons(ref ButtonHorizontalOutSide);
	}

	/// <summary>
	/// Points UIButton.current at the main button while running, so a ClickTarget method reading
	/// the clicked name sees the main button even when this is called from code, and clears it
	/// afterwards. tweenTarget follows whichever main sprite is showing so press and hover tweens
	/// affect the visible one; clickCallback only decides whether ClickTarget is messaged.
	/// </summary>
	public void ToggleMenu(bool clickCallback = true)
	{
		UIButton.current = m_buttonMainUIButton;

		m_opened = !m_opened;
		if (m_buttonMainOpenedSprite != null)
		{
			m_buttonMainSprite.gameObject.SetActive(!m_opened);
			m_buttonMainOpenedSprite.gameObject.SetActive(m_opened);
		}

		if (m_opened)
		{
			if (m_buttonMainOpenedSprite != null)
			{
				m_buttonMainUIButton.tweenTarget = m_buttonMainOpenedSprite.gameObject;
			}
			_OpenMenu(clickCallback);
		}
		else
		{
			if (m_buttonMainOpenedSprite != null)
			{
				m_buttonMainUIButton.tweenTarget = m_buttonMainSprite.gameObject;
			}
			_CloseMenu(clickCallback);
		}

		if (clickCallback && ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod))
		{
			ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
		}

		UIButton.current = null;
	}

	public bool IsOpened
	{
		get
		{
			return m_opened;
		}
	}

	/// <summary>
	/// Toggles only from the closed state, so repeated calls send no repeated messages.
	/// </summary>
	public void OpenMenu(bool clickCallback = true)
	{
		if (!m_opened)
		{
			ToggleMenu(clickCallback);
		}
	}

	public void CloseMenu(bool clickCallback = true)
	{
		if (m_opened)
		{
			ToggleMenu(clickCallback);
		}
	}

	/// <summary>
	/// Drops the name from the first list holding it, horizontal before vertical, then destroys a
	/// direct child of that name; only when no such child exists does it search the outside rows,
	/// destroying the group child and re-laying out that row. It always ends with CloseMenu, which,
	/// if the menu was open, also messages ClickTarget.
	/// </summary>
	public void RemoveButton(string name)
	{
		int index = ButtonHorizontal.IndexOf(name);
		if (index != -1)
		{
			ButtonHorizontal.RemoveAt(index);
		}
		else if ((index = ButtonVertical.IndexOf(name)) != -1)
		{
			ButtonVertical.RemoveAt(index);
		}

		Transform childTransform = transform.Find(name);
		if (childTransform != null)
		{
			GameObject.Destroy(childTransform.gameObject);
		}
		else if ((index = ButtonHorizontalOutSide.IndexOf(name)) != -1)
		{
			ButtonHorizontalOutSide.RemoveAt(index);
			childTransform = m_horizontalOutSideGo.transform.Find(name);
			if (childTransform != null)
			{
				// Detached at once, so the buttons left are laid out without it.
				childTransform.parent = null;
				GameObject.Destroy(childTransform.gameObject);
			}
			ResetHorizontalOutSideButtonsPosition();
		}
		else if ((index = ButtonVerticalOutSide.IndexOf(name)) != -1)
		{
			ButtonVerticalOutSide.RemoveAt(index);
			childTransform = m_verticalOutSideGo.transform.Find(name);
			if (childTransform != null)
			{
				// Detached at once, so the buttons left are laid out without it.
				childTransform.parent = null;
				GameObject.Destroy(childTransform.gameObject);
			}
			ResetVerticalOutSideButtonsPosition();
		}

		CloseMenu();
	}

	/// <summary>
	/// Converts a dp offset through WJUtils.Dp2Pixel and applies it as the anchor's pixel offset,
	/// moving the whole menu.
	/// </summary>
	public void SetDpOffset(Vector2 newDpOffset)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		anchor.pixelOffset = WJUtils.Dp2Pixel(newDpOffset);
	}

	public void SetPixelOffset(Vector2 newPixelOffset)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		anchor.pixelOffset = newPixelOffset;
	}

	public Vector2 GetPixelOffset()
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		return anchor.pixelOffset;
	}
	#endregion
}
