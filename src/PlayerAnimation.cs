/*
 * Plays the player's animation clips by polling PlayerController every frame. Speed picks run,
 * walk or idle, the aim state plays the aiming clip forward or in reverse, and the jump flags pick
 * the jump, fall or landing clip. Hit and Killed are called from outside, and Hit only sets a flag
 * that the next Update consumes.
 */
using UnityEngine;
using System.Collections;

public class PlayerAnimation : MonoBehaviour {
	public float runSpeedScale = 1.0f;
	public float walkSpeedScale = 1.0f;
	
	private PlayerController playerController;

	private float currentSpeed;

	private bool gotHit;

	// 2 -> home, 1-> right, -1 -> left
	private float aiming;
	public const float AIM_HOME = 2;
	private bool startAiming;
	private bool stopAiming;
	private bool stillAiming;

	public virtual void Awake () {
		animation.wrapMode = WrapMode.Loop;

		// Higher layers override lower ones, so hit and die take precedence over jumping, aiming
		// and movement. Idle on layer 0 shows whenever the others are faded out.
		animation["run"].layer = 1;
		animation["walk"].layer = 1;
		animation["idle"].layer = 0;
		animation["aiming"].layer = 2;
		animation["jump"].layer = 3;
		animation["jumpfall"].layer = 3;
		animation["jumpland"].layer = 3;
		animation["hit"].layer = 4;
		animation["die"].layer = 5;
		
		animation["run"].normalizedSpeed = runSpeedScale;
		animation["walk"].normalizedSpeed = walkSpeedScale;
		
		animation.SyncLayer(1);

		animation["jump"].wrapMode = WrapMode.ClampForever;
		animation["jumpfall"].wrapMode = WrapMode.ClampForever;
		animation["jumpland"].wrapMode = WrapMode.Once;
		animation["hit"].wrapMode = WrapMode.Once;
		animation["die"].wrapMode = WrapMode.ClampForever;
		
		animation.Stop();
		animation.Play("idle");
	}

	// Use this for initialization
	public virtual void Start () {
		playerController = (PlayerController)GetComponent(typeof(PlayerController));
	}

	// Update is called once per frame
	public virtual void Update () {
		currentSpeed = Mathf.Abs(playerController.GetSpeed());
		aiming = playerController.GetAiming();

		// GetSpeed is signed, hence the absolute value above. With walkSpeed 8, speeds above 12
		// run and speeds above 0.2 walk.
		if(currentSpeed > playerController.walkSpeed + 4) {
			animation.CrossFade("run");
			animation.Blend("jumpland", 0);
		}
		else if(currentSpeed > 0.2f) {
			animation.CrossFade("walk");
			animation.Blend("jumpland", 0);
		}
		else {
			animation.Blend("walk", 0, 0.3f);
			animation.Blend("run", 0, 0.3f);
		}

		if(playerController.GetAiming() != AIM_HOME) {
			// startAiming and stopAiming are edge flags, so the clip restarts only when the aim
			// state changes. Entering aim plays it forward and holds the last frame, and leaving
			// plays it backward once from a time of at most 1.
			if(startAiming) {
				startAiming = false;
				animation["aiming"].speed = 1;
				animation["aiming"].wrapMode = WrapMode.ClampForever;
				animation.Play("aiming");
			}
			stopAiming = true;
		}
		else {
			
			if(stopAiming) {
				stopAiming = false;
				animation["aiming"].speed = -1;
				animation["aiming"].wrapMode = WrapMode.Once;
				if(animation["aiming"].time > 1) animation["aiming"].time = 1;
				animation.Play("aiming");
			}
			startAiming = true;
		}
		
		if (gotHit) {
			animation.Play("hit");
			gotHit = false;
		}
		
		if (playerController.GetJumping()) {
			if(playerController.GetApex()) animation.CrossFade("jumpfall", 0.2f);
			else animation.CrossFade("jump", 0.2f);
		}
		else if(playerController.GetLand()) {
			animation.Play("jumpland");
		}
	}

	public virtual void Hit () {
		gotHit = true;
	}

	public virtual IEnumerator Killed () {
		animation.Stop();
		animation.Play("die");
		yield return new WaitForSeconds(2);
		animation.Stop();
		animation.Play("idle");
	}
}
