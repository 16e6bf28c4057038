/*
 * On devices reported as iPhoneX, sets this object's UIAnchor relative offset to (0, -0.05) and
 * enables the anchor.
 */
using UnityEngine;

public class IphoneXFit : MonoBehaviour {
	void Start () {
		if (WJUtils.GetDeviceType ().Equals ("iPhoneX")) {
			UIAnchor anchor = this.gameObject.GetComponent<UIAnchor> ();
			anchor.relativeOffset = new Vector2 (0, -0.05f);
			anchor.enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
