/*
 * Shows a captured texture in a framed panel over a dimming mask and routes the frame's buttons.
 * Awake needs children named MaskTexture, SnapshotBg and SnapshotBg/SnapshotTexture, hides the
 * mask and frame, and wires every SnapshotBg child whose name starts with Button to OnButtonClick.
 * ShowSnapshot fits the frame to the texture's aspect ratio and shows it; CloseSnapshot hides it
 * again.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel), typeof(UIAnchor))]
public class LBSnapshot : MonoBehaviour
{
	public GameObject ButtonClickTarget;
	public string ButtonClickTargetMethod;
	public AudioClip ButtonClickAudioClip;

	static public LBSnapshot Current = null;

	private Transform m_snapshotBgTransform;
	private Transform m_snapshotTransform;
	private UITexture m_snapshotUITexture;
	private int m_textureMaxWidth;
	private int m_textureMaxHeight;
	private Vector3 m_snapshotBgDefaultScale;

	private GameObject m_maskSprite;

	void Awake()
	{
		m_maskSprite = transform.Find("MaskTexture").gameObject;
		m_maskSprite.SetActive(false);
		m_maskSprite.GetComponent<UISprite>().alpha = 0.01f;

		m_snapshotBgTransform = transform.Find("SnapshotBg");
		m_snapshotBgTransform.gameObject.SetActive(false);
		m_snapshotBgDefaultScale = m_snapshotBgTransform.localScale;

		m_snapshotTransform = transform.Find("SnapshotBg/SnapshotTexture");
		m_snapshotUITexture = m_snapshotTransform.GetComponent<UITexture>();
		// The texture's designed size times its scale becomes the fixed display area that
		// ShowSnapshot fills.
		m_textureMaxWidth = (int)(m_snapshotUITexture.width * m_snapshotTransform.localScale.x);
		m_textureMaxHeight = (int)(m_snapshotUITexture.height * m_snapshotTransform.localScale.y);

		foreach (Transform child in m_snapshotBgTransform)
		{
			if (child.gameObject.name.StartsWith("Button"))
			{
				child.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnButtonClick));
			}
		}

		Current = this;
	}

	void OnDestroy()
	{
		if (Current == this)
		{
			Current = null;
		}
	}

	/// <summary>
	/// ButtonClose hides the panel before the sound and forwarding; every button's name is then
	/// sent to ButtonClickTarget as a string.
	/// </summary>
	void OnButtonClick()
	{
		string goName = UIButton.current.name;
		if (goName == "ButtonClose")
		{
			CloseSnapshot();
		}

		if (ButtonClickAudioClip != null)
		{
			WJSound2D.PlayEffect(ButtonClickAudioClip, false);
		}

		if (ButtonClickTarget != null && !string.IsNullOrEmpty(ButtonClickTargetMethod))
		{
			ButtonClickTarget.SendMessage(ButtonClickTargetMethod, goName, SendMessageOptions.DontRequireReceiver);
		}
	}

	#region 截图，分享
	/// <summary>
	/// Mask alpha 0.3 dims the scene behind; CloseSnapshot returns it to 0.01.
	/// </summary>
	private void SetSnapshotVisible()
	{
		m_maskSprite.SetActive(true);
		m_maskSprite.GetComponent<UISprite>().alpha = 0.3f;
		m_snapshotBgTransform.gameObject.SetActive(true);
	}

	public void ShowSnapshot(Texture2D texture)
	{
		m_snapshotUITexture.mainTexture = texture;

		m_snapshotUITexture.width = m_textureMaxWidth;
		m_snapshotUITexture.height = m_textureMaxHeight;
		m_snapshotTransform.localScale = Vector3.one;

		// Only the frame's x scale changes, by texture aspect over area aspect: a 1920x1080
		// texture in a 400x300 area gives 1.778 / 1.333 = 1.333, stretching the frame wider.
		Vector2 scale = m_snapshotBgDefaultScale;
		float textureScale = (float)texture.width / texture.height;
		float areaScale = (float)m_textureMaxWidth / m_textureMaxHeight;
		float scaleX = textureScale / areaScale;
		scale.x = scaleX;
		scale.y = 1;
		m_snapshotBgTransform.localScale = scale;

		Vector3 pscale = Vector3.one;
		foreach (Transform child in m_snapshotBgTransform)
		{
			// Buttons get the inverse x scale, 0.75 in that example, so they keep their shape
			// inside the stretched frame.
			if (child.gameObject.name.StartsWith("Button"))
			{
				pscale.x = 1.0f / scale.x;
				pscale.y = 1;
				child.localScale = pscale; 
			}
		}

		m_maskSprite.SetActive(true);
		SetSnapshotVisible();
	}

	public void CloseSnapshot()
	{
		m_maskSprite.SetActive(false);
		m_maskSprite.GetComponent<UISprite>().alpha = 0.01f;
		m_snapshotBgTransform.gameObject.SetActive(false);
	}
	#endregion
}
