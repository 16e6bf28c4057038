/*
 * Places its object at the level's target height on screen. The height comes from the game card
 * table for the player's A/B team, and each frame the world point is projected through the main
 * camera and back through the UI camera.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour
{
	private void Start()
	{
		this.RefreshTargetHeight();
	}

	private void Update()
	{
		Vector3 position = Camera.main.WorldToScreenPoint(this.mTargetPos);
		// Zero depth takes the point on the UI camera's plane; only y is copied, so x and z stay
		// put.
		position.z = 0f;
		Vector3 worldPos = UICamera.mainCamera.ScreenToWorldPoint(position);
		base.transform.position = new Vector3(base.transform.position.x, worldPos.y, base.transform.position.z);
	}

	public void RefreshTargetHeight()
	{
		this.TargetHeight = TargetScript.GetGameTargetHeight();
		this.mTargetPos = new Vector3(0f, this.TargetHeight, 0f);
	}

	public static int GetGameTargetHeight()
	{
		int gameLevel = GameManagers.instance.GetGameLevel();
		// Level 7 gives the key Card007.
		string cardKey = string.Format("Card{0:D3}", gameLevel);
		int result;
		if (GameCardTemplate.Dic().ContainsKey(cardKey) && PUtils.GetGameABTeam() == PUtils.GameABTeam.NormalA)
		{
			result = GameCardTemplate.Tem(new object[]
			{
				cardKey
			}).target;
		}
		else
		{
			// NormalA reads the normal table and DefficB the hard table; a key missing from the
			// team's table yields 1000.
			if (!GameCardHardTemplate.Dic().ContainsKey(cardKey) || PUtils.GetGameABTeam() != PUtils.GameABTeam.DefficB)
			{
				return 1000;
			}
			result = GameCardHardTemplate.Tem(new object[]
			{
				cardKey
			}).target;
		}
		return result;
	}

	protected Vector3 mTargetPos;

	public int TargetHeight;
}
