/*
 * Handles the snapshot panel's buttons by their object names: share, email and save-to-album each
 * play the button sound and work with the last screenshot, while close plays the close sound and
 * raises OnClickClose.
 */
using UnityEngine;

public class Snapshot : MonoBehaviour
{
	public delegate void EventClose();
	public event EventClose OnClickClose = null;

	/// <summary>
	/// Names not matched below are ignored.
	/// </summary>
	void OnSnapshotButtonClick()
	{
		string name = UIButton.current.name;
		if (name == "ButtonShare")
		{
			Common.PlaySoundEffect("Common:button");

			WJUtils.SharePhoto(WJUtils.SaveLastScreenshot(false), "fbYOUR_FACEBOOK_APP_ID", "YOUR_FACEBOOK_APP_ID");
		}
		else if (name == "ButtonEmail")
		{
			Common.PlaySoundEffect("Common:button");

			WJUtils.SendEMail("|Bounce Up!|Look at the best app for you!\n\nIt's the funnest Kids game.\n\nHere is a link to Bounce Up in the App Store: https://play.google.com/store/apps/details?id=com.lanvirex.bounceup|" + WJUtils.SaveLastScreenshot(false));
		}
		else if (name == "ButtonPhotos")
		{
			Common.PlaySoundEffect("Common:button");

			WJUtils.SaveLastScreenshotToSystemAlbum("BounceUp");
		}
		else if (name == "ButtonClose")
		{
			Common.PlaySoundEffect("Common:close");

			if (OnClickClose != null)
				OnClickClose();
		}
	}
}
