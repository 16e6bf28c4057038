/*
 * Resumes a run after a revive: SuperStart resets the sphere and its follower and asks
 * GameManagers for the block to land on, then waits for a tap. A tap launches the sphere upward
 * once, guarded by mStartGame. The first landing is detected either by Update's height check or by
 * a physics collision. Whichever comes first sets mCollisionEnd, so the other does nothing. That
 * landing scores as a middle hit, shatters the block and hands the effect object to
 * GameNormalState, which becomes the active state.
 */
using UnityEngine;

public class GameReviveState : StateBase
{
	protected bool mStartGame = false;
	protected bool mCollisionEnd = false;
	protected GameObject mFirstObject = null;

	public GameReviveState ()
	{
	
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();

		mStartGame = false;
		mCollisionEnd = false;
		mIsShowedRecord = true;

		SphereMove mSphereMoveScript = mSphere.GetComponent<SphereMove>();
		mSphereMoveScript.ResetGame ();

		FollowSphere mFollowSphereScript = mSphere.GetComponent<FollowSphere>();
		mFollowSphereScript.ReviveGame ();
		// The returned object is the landing target that Update compares the sphere's height
		// against.
		mFirstObject = GameManagers.instance.ReviveGame();
		RefreshTrailFromIndex (2);
		ResetMotionBlurDefaultValue ();

		TopGdprTips.ButtonShow = true;
		ShowGuidNode ();
	}

	void Update(){
		if (!mCollisionEnd) {
			// The sphere counts as landed once its y is no more than 0.5 above the block's y. For
			// example, with the block at y 2.0, this triggers at 2.5 or lower, even if no
			// collision event has fired.
			if ((mSphere.transform.position.y) <= (mFirstObject.transform.position.y+0.5f))
			{
				mCollisionEnd = true;
				var gameManagerScript = GameManagers.instance;
				mSphereMove.velocity = new Vector3(gameManagerScript.VX, gameManagerScript.V1, mSphereMove.defaultPosZ);

				mIsMiddle = true;
				mIsBounce = false;
				this.mMiddleTime = 1;
				RefreshTrail ();

				PlayComboEffect (mIsMiddle, mIsBounce);
				PlayHitParticle (true, false, mSphere.transform.position);
				InitFracturedObjectFromKey (mFirstObject.GetComponent<CubeScript> ().CubeKey, mFirstObject.transform.position, false);
				// The block is hidden only after its fractured object has been created from the
				// block's key and position.
				mFirstObject.SetActive(false);

				CreatLabel ();
				OnCollisionEnded();
				mSphereMove.OnCollisionEnterEnd();
				PlayEffectSound ();
			}
		}
	}

	public override GameStateType GetGameStateType ()
	{
		return GameStateType.reviveState;
	}
		
	public override void OnClickSetSphereVelocity ()
	{
		if (!mStartGame) {
			Debug.Log ("---------start game-------------");
			mStartGame = true;
			GameManagers.instance.RealClickStartGame ();

			mSphereMove.velocity = new Vector3 (0, GameManagers.instance.V0, 0);
			OnClickSetSphereVelocityEnd ();
		}
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		if (!mCollisionEnd) {
			mCollisionEnd = true;
			var gameManagerScript = GameManagers.instance;
			mSphereMove.velocity = new Vector3(gameManagerScript.VX, gameManagerScript.V1, mSphereMove.defaultPosZ);

			mIsMiddle = true;
			mIsBounce = false;
			this.mMiddleTime = 1;
			RefreshTrail ();

			PlayComboEffect (mIsMiddle, mIsBounce);
			PlayHitParticle (true, false, collisionInfo.contacts[0].point);
			InitFracturedObject (collisionInfo, false);
			CreatLabel ();
			OnCollisionEnded();
			PlayEffectSound ();
		}
	}

	protected void OnCollisionEnded ()
	{
		// setGameState returns the new GameNormalState. The effect object is passed to it and
		// cleared here, so only the new state keeps the reference.
		var curState = PUtils.setGameState<GameNormalState> ();
		curState.mEffectObject = mEffectObject;
		curState.PlayEffectLabelAction (curState.mEffectObject);
		mEffectObject = null;
	}
}
