/*
 * Third tutorial step: landing on Cube_Third counts as a middle hit, and reaching Cube_Fourth's x
 * moves on to step 4.
 */
using UnityEngine;

public class GuidStep3State : GuidStateBase
{
	public GuidStep3State ()
	{
	}

	protected override void SuperStart ()
	{
		base.SuperStart ();
		mHitObject = GameObject.Find("Cube_Third");
		mArrviedObject = GameObject.Find("Cube_Fourth");
        mIsMiddle = true;
        mIsBounce = false;
	}

	void Update(){
		this.SuperUpdate ();
	}
		
	public override GameStateType GetGameStateType ()
	{
		return GameStateType.guidStep3;
	}
	
	public override void OnClickSetSphereVelocity ()
	{
		base.OnClickSetSphereVelocity ();
	}
	
	/// <summary>
	/// Always reports a middle hit for this step.
	/// </summary>
	protected override bool IsCollisionHitMiddle ()
	{
		return true;
	}

	public override void SuperOnCollisionEnter (Collision collisionInfo)
	{
		base.SuperOnCollisionEnter (collisionInfo);
	}

	public override void GotoNextState ()
	{
		// Removes this step's effect object right away and clears the combo text before switching.
		if (mEffectObject) {
			GameObject.Destroy (mEffectObject);
		}
		mComboLabel.text = "";
		PUtils.setGameState<GuidStep4State> ();
	}
}
