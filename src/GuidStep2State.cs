/*
 * Second tutorial step: landing on Cube_Second counts as a middle hit, and reaching Cube_Third's x
 * moves on to step 3.
 */
using UnityEngine;

public class GuidStep2State : GuidStateBase
{
	public GuidStep2State ()
	{
	
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();
		mHitObject = GameObject.Find("Cube_Second");
		mArrviedObject = GameObject.Find("Cube_Third");
        mIsMiddle = true;
        mIsBounce = false;

	}

	void Update(){
		this.SuperUpdate ();
	}

	public override GameStateType GetGameStateType ()
	{
		return GameStateType.guidStep2;
	}
	
	public override void OnClickSetSphereVelocity ()
	{
		base.OnClickSetSphereVelocity ();
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		base.SuperOnCollisionEnter (collisionInfo);
	}

	/// <summary>
	/// Always reports a middle hit for this step.
	/// </summary>
	protected override bool IsCollisionHitMiddle ()
	{
		return true;
	}

	public override void GotoNextState ()
	{
		// Removes this step's effect object right away and clears the combo text before switching.
		if (mEffectObject) {
			GameObject.Destroy (mEffectObject);
		}
		mComboLabel.text = "";
		PUtils.setGameState<GuidStep3State> ();
	}
}
