/*
 * Turns touches into sphere launches. A single tap, or a drag whose total vertical offset exceeds
 * 5 pixels, calls OnClickSetSphereVelocity on the state under GameState. This happens only while
 * the sphere is not colliding and WJUtils.CanClick returns true for the ClickSphere key.
 */
using UnityEngine;

public class TouchEvent : MonoBehaviour
{
	private void Awake()
	{
		NGUIEventDelegate touchDelegate = base.GetComponent<NGUIEventDelegate>();
		touchDelegate.OnMoving += this.OnTouchMoving;
		touchDelegate.OnSingleClick += this.OnItemClick;
	}

	private void Update()
	{
	}

	private void OnTouchMoving(NGUIEventDelegate go)
	{
		if (Mathf.Abs(go.PixelTotalOffsetPos.y) > 5f)
		{
			this.SetSphereVelocity();
		}
	}

	public bool IsTouchNGUI()
	{
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		// True only when the ray from the UI camera at the pointer hits a collider tagged UI.
		return Physics.Raycast(ray, out raycastHit) && raycastHit.collider.gameObject.tag == "UI";
	}

	private void OnItemClick(NGUIEventDelegate go)
	{
		this.SetSphereVelocity();
	}

	private void SetSphereVelocity()
	{
		if (!GameObject.Find("Sphere").GetComponent<SphereMove>().GetIsCollising() && WJUtils.CanClick("ClickSphere", 0.35f))
		{
			GameObject.Find("GameState").GetComponentInChildren<StateBase>().OnClickSetSphereVelocity();
		}
	}
}
