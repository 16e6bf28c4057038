/*
 * Builds a popup from a prefab and shows the Yes, No and OK buttons picked by a bit mask. After
 * hiding, it reports the clicked button through a callback.
 */
using UnityEngine;

public class MessageBox : PopupBoxBase
{
	public enum Result
	{
		/// <summary>
		/// Values are distinct bits, so they can be ORed into MsgBoxFlag; All is 7.
		/// </summary>
		Yes = 1,
		No = 2,
		OK = 4,
		All = (Yes | No | OK)
	}
	public delegate void EventMessageBoxCallback(Result result);
	
	protected	UILabel						mLabelText;
	protected	UIButton					mButtonYes;
	protected	UIButton					mButtonNo;
	protected	UIButton					mButtonOK;

	public	EventMessageBoxCallback			OnCallback = null;	
	public	int								MsgBoxFlag = (int)Result.Yes;
	public	string							Text = "";
	
	public static MessageBox Popup(string text, int msgboxFlag = (int)(MessageBox.Result.Yes | MessageBox.Result.No), EventMessageBoxCallback callback = null, string prefabPath = "UI/MessageBox")
	{
		// The MessageBox component is added to the prefab instance at run time, and SuperStart
		// later reads MsgBoxFlag and Text to set up the buttons and label.
		MessageBox inst = WJUtils.InstantiatePrefab(prefabPath, GameObject.Find("UI Root")).AddComponent<MessageBox>();
		inst.Show(null, PopupMode.ScaleOutbackWithAlpha);
		inst.MsgBoxFlag = msgboxFlag;
		inst.OnCallback = callback;
		inst.Text = text;
		
		return inst;
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();

		mLabelText = WJUtils.FindComponent<UILabel>(gameObject, "Description");		
		mButtonYes = WJUtils.FindComponent<UIButton>(gameObject, "Yes");
		mButtonNo = WJUtils.FindComponent<UIButton>(gameObject, "No");
		mButtonOK = WJUtils.FindComponent<UIButton>(gameObject, "Ok");
		
		mButtonOK.onClick.Add(new EventDelegate(this, "OnClickOk"));
		mButtonNo.onClick.Add(new EventDelegate(this, "OnClickNo"));
		mButtonYes.onClick.Add(new EventDelegate(this, "OnClickYes"));

		// Each button is shown only if its bit is set; the default Yes|No is 3, which hides OK.
		mButtonNo.gameObject.SetActive((MsgBoxFlag & (int)Result.No) != 0 ? true : false);
		mButtonOK.gameObject.SetActive((MsgBoxFlag & (int)Result.OK) != 0 ? true : false);
		mButtonYes.gameObject.SetActive((MsgBoxFlag & (int)Result.Yes) != 0 ? true : false);
		
		mLabelText.text = Text;
	}
	
	private void OnClickOk()
	{
		// Hides first, then reports OK to the callback if one is set.
		Hide(null, true);
		if (OnCallback != null) OnCallback(Result.OK);
	}

	private void OnClickYes()
	{
		Hide(null, true);
		if (OnCallback != null) OnCallback(Result.Yes);
	}

	private void OnClickNo()
	{
		Hide(null, true);
		if (OnCallback != null) OnCallback(Result.No);
	}
}
