/*
 * Last tutorial step: landing on Cube_Fourth counts as a middle bounce hit with upward speed V3.
 * Instead of moving to another step, it saves starting progress and shows the guide dialog one
 * second later.
 */
using UnityEngine;

public class GuidStep4State : GuidStateBase
{
	public GuidStep4State ()
	{
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();
		mHitObject = GameObject.Find("Cube_Fourth");
		mHitCubeKey = "Cube004";
		mIsMiddle = true;
        mIsBounce = true;
	}

	void Update(){
		SuperUpdate ();
	}

	/// <summary>
	/// This class's Update calls this version, which has no arrival check, so the step ends through
	/// OnCollisionEnded rather than GotoNextState.
	/// </summary>
	protected virtual void SuperUpdate ()
	{
		if (!mCollisionEnd) {
			if (mHitObject) {
				if ((mSphere.transform.position.y) <= (mHitObject.transform.position.y + 0.5f)) {
					mCollisionEnd = true;
					var gameManagerScript = GameManagers.instance;
					mSphereMove.velocity.x = gameManagerScript.VX;
					mSphereMove.velocity.y = GameManagers.instance.V3;
					// Both counters go up on this landing, as they do in steps 2 and 3.
					mMiddleTime++;
					GameManagers.instance.GuidMiddleNum++;
					PlayComboEffect (mIsMiddle, mIsBounce);
					PlayHitParticle (mIsMiddle, mIsBounce, mSphere.transform.position);
					var cubeKeyScript = mHitObject.GetComponent<CubeScript> ();
					// The block is hidden and shattered only when it carries a CubeScript.
					if (cubeKeyScript) {
						mHitObject.SetActive(false);
						InitFracturedObjectFromKey (cubeKeyScript.CubeKey, mHitObject.transform.position, true);
					}
					CreatLabel ();
					RefreshTrail ();
					SetBounceEffectActive (mIsBounce);
					PlayEffectSound ();
					Invoke ("OnCollisionEnded", 0.7f);
				}
			}
		}
	}
		
	public override GameStateType GetGameStateType ()
	{
		return GameStateType.guidStep4;
	}
	
	public override void OnClickSetSphereVelocity ()
	{
		base.OnClickSetSphereVelocity ();
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		base.SuperOnCollisionEnter (collisionInfo);
	}

	protected override void OnCollisionEnded ()
	{
		// Stores level 1 and best score 0 in PlayerPrefs and saves them before tracking the event.
		PlayerPrefs.SetInt ("gameLevel", 1);
		PlayerPrefs.SetInt ("bestScore", 0);
		PlayerPrefs.Save ();
		MTHelper.TrackAppsflyerAndFacebook ("level 1 reached");
		TopGdprTips.ButtonShow = true;
		Invoke ("GotoGameScene", 1.0f);
	}

	protected void GotoGameScene ()
	{
		// Any remaining effect object is destroyed 0.5 seconds later, and the reference is
		// cleared.
		if (mEffectObject) {
			GameObject.Destroy (mEffectObject, 0.5f);
			mEffectObject = null;
		}

		mComboLabel.text = "";
		GuidDialog.ShowDialog ();
	}
}
