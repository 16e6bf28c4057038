/*
 * Sets up a fresh level and waits for the first drop. SuperStart resets the sphere, camera
 * follower, game manager, buttons, level display and target, and builds the level's start block.
 * It also shows dialogs and labels and submits leaderboard scores. A tap launches the sphere once.
 * The first landing on Cube_First, caught by Update's height check or by a collision, runs only
 * once through mCollisionEnd. That landing scores a middle hit, shatters the block and switches to
 * GameNormalState, handing over the effect object.
 */
using UnityEngine;
using System;


public class GameStartState : StateBase
{
	/// <summary>
	/// Static, so it keeps its value across state instances. It is true only for the first
	/// SuperStart in the process, which leaves TopGdprTips.ButtonShow unchanged on that start.
	/// </summary>
	public static bool sFirstStartGame = true;

	protected bool mStartGame = false;
	protected bool mCollisionEnd = false;
	protected GameObject mFirstObject = null;

	public GameStartState ()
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
		mFollowSphereScript.ResetGame ();

		GameManagers.instance.ResetGame(this.mSavedScore);

		mButtonsSet.GetComponent<ButtonEvent>().ResetGame();
		ShowGuidNode ();

		var mgameLevelScript = GameObject.Find("GameLevel").GetComponent<GameLevel>();
		mgameLevelScript.ResetGameLevel ();

		var mTargetScript = GameObject.Find("Target").GetComponent<TargetScript>();
		mTargetScript.RefreshTargetHeight ();
		GameManagers.instance.InitCubeFromStartState ();
		RefreshSphereAndBackground ();

		InitStartBlock ();
		RefreshTrailFromIndex (2);

		ShowGameCommonDialog();
		SkinDialog.ShowDialog ();
		ShowBounceLabel ();
		WJUtils.GameCenterLogin ();
		PUtils.FreeMemory ();

		ShowGdprTips ();
		if (!sFirstStartGame) {
			TopGdprTips.ButtonShow = true;
		}
		sFirstStartGame = false;
		ShowBestLabel ();
	}

	protected void ShowGameCommonDialog ()
	{
		// The rate prompt appears from level 3, and notification registration happens from level
		// 4. Level and best score are submitted to the two leaderboards on every start.
		if (GameManagers.instance.GetGameLevel () >= 3) {
			Common.ShowFirstTimeRate ();
		}

		if (GameManagers.instance.GetGameLevel () >= 4) {
			WJUtils.RegisterNotification ();
		}

		WJUtils.GameCenterSubmitScore (GameManagers.instance.GetGameLevel(), "BounceUp_leaderboard_level");
		WJUtils.GameCenterSubmitScore (GameManagers.instance.GetBestScore(), "BounceUp_leaderboard_score");
	}

	protected void InitStartBlock()
	{
		// The level is padded to three digits, so level 7 gives "Card007" and level 12 gives
		// "Card012".
		var cardKey = string.Format ("Card{0:D3}", GameManagers.instance.GetGameLevel ());
		// The start block prefab name comes from the hard card table for the DefficB group, and
		// from the normal table otherwise.
		var cardStartBlock = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? 
			GameCardHardTemplate.Tem (cardKey).startblock
			: GameCardTemplate.Tem (cardKey).startblock;
		// Any StartBlock from the previous run is destroyed before the new one is created under
		// Art. Unity defers Destroy to the end of the frame.
		if (GameObject.Find ("StartBlock")) {
			UnityEngine.Object.Destroy (GameObject.Find ("StartBlock"));
		}

		GameObject cube_block = WJUtils.InstantiatePrefab ("UI/Prefab/Cube/" + cardStartBlock, GameObject.Find ("Art"));
		cube_block.name = "StartBlock";
		cube_block.transform.position = Vector3.zero; 

		// Becomes the landing target used by Update. Its cube key and screen position are recorded
		// only if the child is found.
		mFirstObject = WJUtils.FindGameObjectByNameInAllChildren (cube_block, "Cube_First");
		if (mFirstObject) {
			mHitCubeKey = mFirstObject.GetComponent<CubeScript> ().CubeKey;
			Vector3 firstCubeScreenPos = Camera.main.WorldToScreenPoint (mFirstObject.transform.position);
			GameManagers.instance.SetFirstCubeScreenPos (firstCubeScreenPos);
		}
	}

	private void ShowBounceLabel(){
		var cardKey = string.Format ("Card{0:D3}", GameManagers.instance.GetGameLevel ());
		var cardBounce = (PUtils.GetGameABTeam () == PUtils.GameABTeam.DefficB) ? 
			GameCardHardTemplate.Tem (cardKey).bonus
			: GameCardTemplate.Tem (cardKey).bonus;
		// The bonus label is moved on screen only when the card's bonus value is 1. Its y is -291
		// on iPad and -388 elsewhere.
		if (1 == cardBounce) {
			GameObject.Find("BonusLevel").transform.localPosition = new Vector3(0, Common.IsIpad()?-291:-388, 0);
		} else {
			HideBounceLabel ();
		}
	}

	private void HideBounceLabel(){
		// Moving the label far off screen, rather than deactivating it, keeps it findable, since
		// GameObject.Find only returns active objects.
		GameObject.Find("BonusLevel").transform.localPosition = new Vector3 (-9999, 0, 0);
	}

	private void Update(){
		if (!mCollisionEnd) {
			// Lands once the sphere's y is at most 0.5 above Cube_First's y. For example, a block
			// at y 1.0 triggers at 1.5.
			if ((mSphere.transform.position.y) <= (mFirstObject.transform.position.y+0.5f))
			{
				Debug.Log ("<color=#00FF00>First Hit Update End:</color>");
				mCollisionEnd = true;
				var gameManagerScript = GameManagers.instance;
				mSphereMove.velocity = new Vector3(gameManagerScript.VX, gameManagerScript.V1, mSphereMove.defaultPosZ);

				mIsMiddle = true;
				mIsBounce = false;
				this.mMiddleTime = 1;

				PlayComboEffect (mIsMiddle, mIsBounce);
				RefreshTrail ();
				PlayHitParticle (true, false, mSphere.transform.position);
				InitFracturedObjectFromKey (mFirstObject.GetComponent<CubeScript> ().CubeKey, mFirstObject.transform.position, false);
				// The block is hidden after its fractured object has been created from its key and
				// position.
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
		return GameStateType.startState;
	}

	public override void OnClickSetSphereVelocity ()
	{
		if (!mStartGame) {
			Debug.Log ("---------start game-------------");
			mStartGame = true;

			mSphereMove.velocity = new Vector3 (0, GameManagers.instance.V0, 0);
			OnClickSetSphereVelocityEnd ();

			// The level start is tracked with the current score before RealClickStartGame runs.
			MTHelper.Track ("levelStart", new object[]{GameManagers.instance.score});
			GameManagers.instance.RealClickStartGame();
			HideBounceLabel ();
		}
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		if (!mCollisionEnd) {
			Debug.Log ("<color=#00FF00>First Hit SuperOnCollisionEnter End:</color>");
			mCollisionEnd = true;
			var gameManagerScript = GameManagers.instance;
			mSphereMove.velocity = new Vector3(gameManagerScript.VX, gameManagerScript.V1, mSphereMove.defaultPosZ);

			mIsMiddle = true;
			mIsBounce = false;
			this.mMiddleTime = 1;
			PlayComboEffect (mIsMiddle, mIsBounce);
			RefreshTrail ();

			PlayHitParticle (true, false, collisionInfo.contacts[0].point);
			InitFracturedObject (collisionInfo, false);
			CreatLabel ();
			OnCollisionEnded();
			PlayEffectSound ();
		}
	}

	protected void OnCollisionEnded ()
	{
		// The effect object is handed to the new GameNormalState and cleared here, so only that
		// state keeps it.
		var curState = PUtils.setGameState<GameNormalState> ();
		curState.mEffectObject = mEffectObject;
		curState.PlayEffectLabelAction (curState.mEffectObject);
		mEffectObject = null;
	}
}
