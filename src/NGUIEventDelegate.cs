using UnityEngine;

/// <summary>
/// Turns NGUI's press, drag and click messages on this object's collider into C# events, so code can
/// subscribe with += instead of writing message methods. Only the first touch that presses the object
/// is followed; other touches are ignored until it is released.
/// </summary>
public class NGUIEventDelegate : MonoBehaviour
{
	public delegate void EventNGUIDelegate(NGUIEventDelegate sender);

	// 按下
	public event EventNGUIDelegate OnTouchBegin = null;
	// 拖动中（每次拖动消息）
	public event EventNGUIDelegate OnMoving = null;
	// 释放
	public event EventNGUIDelegate OnTouchEnd = null;
	// 单击（按下与释放都在本对象上，且没有拖远）
	public event EventNGUIDelegate OnSingleClick = null;

	// 触控的对象
	protected int mTouchId = int.MinValue;
	// 刚释放的触控，用来确认随后的单击属于它
	protected int mReleasedTouchId = int.MinValue;
	// 按下时的屏幕位置
	protected Vector2 mPressPos = Vector2.zero;

	/// <summary>Screen pixels the touch has moved since it pressed this object.</summary>
	public Vector2 PixelTotalOffsetPos { get; protected set; }

	/// <summary>The last drag step in NGUI units (pixels times the UI root's pixel size adjustment); it
	/// is still the last step when OnTouchEnd is raised, and zero after a press.</summary>
	public Vector2 NguiOffsetPos { get; protected set; }

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (mTouchId != int.MinValue)
				return;
			mTouchId = UICamera.currentTouchID;
			mPressPos = UICamera.currentTouch.pos;
			PixelTotalOffsetPos = Vector2.zero;
			NguiOffsetPos = Vector2.zero;
			if (OnTouchBegin != null) OnTouchBegin(this);
		}
		else if (mTouchId == UICamera.currentTouchID)
		{
			PixelTotalOffsetPos = UICamera.currentTouch.pos - mPressPos;
			mTouchId = int.MinValue;
			mReleasedTouchId = UICamera.currentTouchID;
			if (OnTouchEnd != null) OnTouchEnd(this);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (mTouchId != UICamera.currentTouchID)
			return;
		PixelTotalOffsetPos = UICamera.currentTouch.pos - mPressPos;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		NguiOffsetPos = delta * (root != null ? root.pixelSizeAdjustment : 1f);
		if (OnMoving != null) OnMoving(this);
	}

	void OnClick()
	{
		if (mReleasedTouchId != UICamera.currentTouchID)
			return;
		mReleasedTouchId = int.MinValue;
		if (OnSingleClick != null) OnSingleClick(this);
	}

	void OnDisable()
	{
		mTouchId = int.MinValue;
		mReleasedTouchId = int.MinValue;
	}

	// 释放第一响应者：NGUI不再把这次触控的拖动、释放和单击发给本对象，也不发出OnTouchEnd
	public void RemoveEventFocus()
	{
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if (touch == null && mTouchId != int.MinValue)
		{
			// 通过Touch ID抓取Touch事件
			touch = UICamera.GetTouch(mTouchId, false);
		}

		if (touch != null)
		{
			touch.dragStarted = false;
			touch.pressed = null;
			touch.dragged = null;
			touch.current = null;
		}
		mTouchId = int.MinValue;
	}
}
