/*
 * Shared logic for the tutorial steps. SuperStart turns on guide mode, resets the level and
 * target, places the tap hint and the step's mask, and seeds mMiddleTime from GuidMiddleNum. Each
 * step sets mHitObject as the block to land on and mArrviedObject as the x position to reach, and
 * calls SuperUpdate from its Update. A tap hides the hints and launches the sphere once. The
 * landing fires once through mCollisionEnd and schedules OnCollisionEnded after 0.7 seconds. After
 * that, reaching mArrviedObject's x pauses movement and calls GotoNextState.
 */
using UnityEngine;

public class GuidStateBase : StateBase
{
	protected bool mCollisionEnd = false;
	protected bool mStartGame = false;
	protected GameObject mHitObject = null;
	protected GameObject mArrviedObject = null;

	public GuidStateBase ()
	{
	
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();

		GameManagers.instance.IsGuid = true;

		RefreshSphereAndBackground ();

		var mgameLevelScript = GameObject.Find("GameLevel").GetComponent<GameLevel>();
		mgameLevelScript.ResetGameLevel ();

		var mTargetScript = GameObject.Find("Target").GetComponent<TargetScript>();
		mTargetScript.RefreshTargetHeight ();

        ShowTips ();
		ShowGuidMask ();

		// Seeded from the shared counter, so the middle count carries from one step to the next.
		mMiddleTime = GameManagers.instance.GuidMiddleNum;
		mHitCubeKey = "Cube003";
	}

	protected virtual void SuperUpdate ()
	{
		if (!mCollisionEnd) {
			if (mHitObject) {
				// The sphere lands when its y is at most 0.5 above the hit block's y. For example,
				// a block at y 3.0 triggers at 3.5.
				if ((mSphere.transform.position.y) <= (mHitObject.transform.position.y + 0.5f)) {
	                mCollisionEnd = true;
	                var gameManagerScript = GameManagers.instance;
	                mSphereMove.velocity = new Vector3(gameManagerScript.VX, gameManagerScript.V1, mSphereMove.defaultPosZ);
	                // Only steps 2 and 3 add to the middle counters here; step 1 landings leave
	                // them unchanged.
	                if(GetGameStateType() == GameStateType.guidStep2 || GetGameStateType() == GameStateType.guidStep3)
	                {
						mMiddleTime++;
						GameManagers.instance.GuidMiddleNum++;
	                }
	                PlayComboEffect (mIsMiddle, mIsBounce);
					PlayHitParticle (mIsMiddle, mIsBounce, mSphere.transform.position);
					InitFracturedObjectFromKey(mHitObject.GetComponent<CubeScript>().CubeKey, mHitObject.transform.position, false);
					mHitObject.SetActive(false);
					CreatLabel ();
					PlayEffectSound ();
					RefreshTrail ();
					SetBounceEffectActive (mIsBounce);
					// Invoke looks the method up by name, so a subclass override of
					// OnCollisionEnded is what runs after 0.7 seconds.
					Invoke ("OnCollisionEnded", 0.7f);
					Common.PlaySoundEffect ("SFX:bounce01");

					Debug.Log (GameManagers.instance.GuidMiddleNum);
				}
			}
		}

		// Runs every frame on either landing path. It needs both a finished landing and the
		// sphere's x reaching the arrival object's x before pausing movement and advancing.
		if (mSphere.transform.position.x >= mArrviedObject.transform.position.x && mCollisionEnd) {
			GameManagers.instance.PauseMove = true;
			GotoNextState ();
		}
	}
	protected void ShowTips ()
	{
		Vector3 _pos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width / 2, Screen.height / 2 + Screen.height * 0.1f, Camera.main.transform.position.z));
		GameObject.Find ("taptodrop").transform.position = new Vector3 (_pos.x, _pos.y, -1);
	}

	protected void HideTips ()
	{
		GameObject.Find ("taptodrop").transform.position = new Vector3 (-1000, -1000, 0);
	}

	protected void ShowGuidMask ()
	{
		GameObject.Find ("Guid_Mask").transform.localPosition = Vector3.zero;
		GameObject.Find (GetGuidTipsKey ()).transform.localPosition = new Vector3 (0, Common.IsIpad () ? 100 : 160, 0);
	}

	protected void HideGuidMask ()
	{
		GameObject.Find ("Guid_Mask").transform.localPosition = new Vector3 (-9000, 0, 0);
		GameObject.Find (GetGuidTipsKey ()).transform.localPosition = new Vector3 (-9000, 0, 0);
	}

	/// <summary>
	/// Steps 1 to 3 each map to their own tip object name. Any other state type, including step 4,
	/// falls to the last one.
	/// </summary>
	protected string GetGuidTipsKey ()
	{
		var _key = "";
		if (GetGameStateType () == GameStateType.guidStep1) {
			_key = "@1020";
		} else if (GetGameStateType () == GameStateType.guidStep2) {
			_key = "@1021";
		} else if (GetGameStateType () == GameStateType.guidStep3) {
			_key = "@1022";
		} else {
			_key = "@1023";
		}
		return _key;
	}

	public override GameStateType GetGameStateType ()
	{
		return GameStateType.guidStep1;
	}

	public override void OnClickSetSphereVelocity ()
	{
		if (!mStartGame) {

			HideTips ();
			HideGuidMask ();
			Debug.Log ("---------start game-------------");
			mStartGame = true;
			mSphereMove.velocity = new Vector3 (0, GameManagers.instance.V0, 0);
			OnClickSetSphereVelocityEnd ();
			GameManagers.instance.RealClickStartGame();
		}
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		if (!mCollisionEnd) {
			mCollisionEnd = true;
			var gameManagerScript = GameManagers.instance;
			// Only x and y are set here, so z keeps its current value. The y value comes from
			// GetOnCollisionVelocityY for this collision.
			mSphereMove.velocity.x = gameManagerScript.VX;
			mSphereMove.velocity.y = GetOnCollisionVelocityY(collisionInfo);
			mIsBounce = false;
			// Only step 4 counts the landing as a bounce. mIsMiddle keeps whatever value the step
			// set.
			if(GetGameStateType () == GameStateType.guidStep4)
			{
				mIsBounce = true;
			}
			if(mIsMiddle)
			{
	            GameManagers.instance.GuidMiddleNum++;
			}
			InitFracturedObject (collisionInfo, false);
			CreatLabel ();
			RefreshTrail ();
			SetBounceEffectActive (mIsBounce);
			PlayEffectSound ();
			Invoke ("OnCollisionEnded", 0.7f);
			Debug.Log ("collision" + GameManagers.instance.GuidMiddleNum);
		}
	}
		
	protected void PlayHitBunceEffect ()
	{
		if (GetGameStateType () == GameStateType.guidStep4) {
			ChangeTrailType (4);
			SetBounceEffectActive (true);
		}
	}

	protected virtual void OnCollisionEnded ()
	{
	}

	public virtual void GotoNextState ()
	{
	}

	/// <summary>
	/// Any effect object still held when this state is destroyed is removed 0.5 seconds later.
	/// </summary>
	void OnDestroy(){
		if (mEffectObject) {
			GameObject.Destroy (mEffectObject, 0.5f);
		}
	}
}
