/*
 * Drives one round of play: Update checks the sphere each frame and ends the round once, either
 * when it falls below the screen or when it rises past the target's TargetHeight. Failure tears
 * down the HUD and shows the failure dialog at once. Success switches the trail and bounce effects
 * and shows the success dialog 1.5 seconds later. Taps reach OnClickSetSphereVelocity to launch
 * the sphere upward, and landings arrive through SuperOnCollisionEnter, which resets velocity and
 * spawns labels and effects.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class GameNormalState : StateBase
{
	protected override void SuperStart()
	{
		base.SuperStart();
		this.mSphereTramsform = this.mSphere.transform;
		this.mTrailIndex = 2;
		this.mMiddleTime = 1;
		this.mButtonsSet.transform.localPosition = new Vector3(0f, -2000f, 0f);
		this.HideGuidNode();
		this.mTargetScript = GameObject.Find("Target").GetComponent<TargetScript>();
		TopGdprTips.ButtonShow = false;
		TopGdprTips.Close();
		this.HideBestLabel();
		this.ShowPauseButton();
	}

	private void Update()
	{
		// A screen y below -80 pixels means the sphere has left the bottom of the view; mGameOver
		// makes this branch and the success branch each fire only once.
		if (Camera.main.WorldToScreenPoint(this.mSphereTramsform.position).y < -80f && !this.mGameOver)
		{
			this.mGameOver = true;
			// Moves the sphere 1000 units down so it stays out of view after the round ends.
			this.mSphere.transform.position = new Vector3(this.mSphere.transform.position.x, this.mSphere.transform.position.y - 1000f, this.mSphere.transform.position.z);
			this.HidePauseButton();
			this.HidePauseDialog();
			this.DeleteLabelObject();
			this.ShowBestLabel();
			GameManagers.instance.SetGameDead();
			this.mSphereMove.ResetGame();
			FailedDialog.ShowDialog();
			PUtils.PlayVibrationEffect(PUtils.VibrateType.Heavy);
			Common.PlaySoundEffect("SFX:death");
			return;
		}
		if (this.mSphereTramsform.position.y > this.mTargetScript.TargetHeight && !this.mGameOver)
		{
			this.mGameOver = true;
			this.HidePauseButton();
			this.HidePauseDialog();
			this.DeleteLabelObject();
			this.ShowBestLabel();
			this.RefreshTrailFromIndex(4);
			this.SetBounceEffectActive(true);
			this.mSphereMove.SetGameComplate(true);
			// Invoked by name, so renaming ShowSuccessDialog breaks the delayed dialog.
			base.Invoke("ShowSuccessDialog", 1.5f);
		}
	}

	protected void ShowSuccessDialog()
	{
		// Clears labels again just before the dialog; fields already nulled are skipped.
		this.DeleteLabelObject();
		SuccessDialog.ShowDialog();
	}

	protected void DeleteLabelObject()
	{
		// Each check uses Unity's object test, so destroyed or unset references are skipped, and
		// nulling them afterwards makes repeat calls do nothing.
		if (this.mNewRecordObject)
		{
			UnityEngine.Object.Destroy(this.mNewRecordObject);
			this.mNewRecordObject = null;
		}
		if (this.mEffectObject)
		{
			UnityEngine.Object.Destroy(this.mEffectObject);
			this.mEffectObject = null;
		}
		if (this.mComboLabel)
		{
			UnityEngine.Object.Destroy(this.mComboLabel);
			this.mComboLabel = null;
		}
	}

	public override StateBase.GameStateType GetGameStateType()
	{
		return StateBase.GameStateType.normalState;
	}

	public override void OnClickSetSphereVelocity()
	{
		if (this.mGameOver)
		{
			return;
		}
		// Replaces only the vertical speed with V0, keeping the horizontal and depth speed.
		this.mSphereMove.velocity = new Vector3(this.mSphereMove.velocity.x, GameManagers.instance.V0, this.mSphereMove.velocity.z);
		this.OnClickSetSphereVelocityEnd();
	}

	public override void SuperOnCollisionEnter(Collision collisionInfo)
	{
		Debug.Log("------on collision enter-----");
		// Both flags are cleared first; SetBounceEffectActive then receives whatever mIsBounce
		// holds after the calls in between.
		this.mIsBounce = false;
		this.mIsMiddle = false;
		this.mSphereMove.velocity.x = GameManagers.instance.VX;
		this.mSphereMove.velocity.y = this.GetOnCollisionVelocityY(collisionInfo);
		this.InitFracturedObject(collisionInfo, true);
		this.CreatLabel();
		this.RefreshTrail();
		this.SetBounceEffectActive(this.mIsBounce);
		this.PlayEffectSound();
	}

	private void OnDestroy()
	{
		this.HideBounceEffect();
		this.DeleteLabelObject();
	}

	protected int mPassHeight;

	protected Transform mSphereTramsform = null;

	protected TargetScript mTargetScript = null;
}
