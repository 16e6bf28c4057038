/*
 * First tutorial step: the sphere lands on Cube_First, then must reach Cube_Second's x before
 * GuidStep2State takes over.
 */
using UnityEngine;

public class GuidStep1State : GuidStateBase
{
	public GuidStep1State ()
	{

	}

	protected override void SuperStart ()
	{
		base.SuperStart ();
		mHitObject = GameObject.Find("Cube_First");
		mArrviedObject = GameObject.Find("Cube_Second");
		// Runs after the base setup. The flags below are cleared so the first landing counts as
		// neither a middle hit nor a bounce.
		GameManagers.instance.ResetGame(false);
		this.mIsMiddle = false;

		var mgameLevelScript = GameObject.Find("GameLevel").GetComponent<GameLevel>();
		mgameLevelScript.ResetGameLevel ();

		var mTargetScript = GameObject.Find("Target").GetComponent<TargetScript>();
		mTargetScript.RefreshTargetHeight ();

        mIsMiddle = false;
        mIsBounce = false;

        PUtils.sGuidScene = true;
		WJUtils.GameCenterLogin ();
	
	}

	void Update(){
		this.SuperUpdate ();
	}

	public override GameStateType GetGameStateType ()
	{
		return GameStateType.guidStep1;
	}
	
	public override void OnClickSetSphereVelocity ()
	{
		base.OnClickSetSphereVelocity ();
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		base.SuperOnCollisionEnter (collisionInfo);
	}

	public override void GotoNextState ()
	{
		// Clears the combo text before switching to GuidStep2State.
		mComboLabel.text = "";
		PUtils.setGameState<GuidStep2State> ();
	}
}
