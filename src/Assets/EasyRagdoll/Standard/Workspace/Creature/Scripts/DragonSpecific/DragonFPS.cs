/*
 * Maps player input onto the Dragon AI while it is driven directly. The movement keys issue run,
 * walk or stop orders aimed 100 units ahead of FPSDock. The left mouse button opens the mouth and
 * switches DragonFire on and off. Every physics step steers the dragon toward that same forward
 * point. The lower spine rigidbody is the main body, the third-person dock and the source of the
 * forward direction.
 */
using System.Collections;
using UnityEngine;

public class DragonFPS : IFPSAnimControl
{
	/// <summary>
	/// The AI mode checks keep an order from being reissued every frame; an order is sent only when
	/// the key state calls for a different mode than the current one.
	/// </summary>
	public override void processFPSCommands()
	{
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
		{
			if (this.DragonScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION)
			{
				this.DragonScript.forceAnimalToRunToDestination(this.FPSDock.position + this.FPSDock.forward * 100f);
				base.StartCoroutine(this.prepareArms(0.2f));
			}
		}
		else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
		{
			if (this.DragonScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
			{
				this.DragonScript.forceAnimalToWalkToDestination(this.FPSDock.position + this.FPSDock.forward * 100f);
				// The walk order still targets the point ahead; 0.2 s later the legs animator
				// cross-fades to the backwards walk clip.
				base.StartCoroutine(this.walkBackwards(0.2f));
				base.StartCoroutine(this.prepareArms(0.2f));
			}
		}
		else if (this.DragonScript.getCurrentAIMode() != this.DragonScript.defaultIdleState)
		{
			this.DragonScript.forceStop();
			base.StartCoroutine(this.prepareArms(0.2f));
		}
		// Press and release are single-frame events, and the enabled checks keep the mouth
		// animation and the fire toggle in step with the button.
		if (Input.GetMouseButtonDown(0) && !this.DragonScript.dragonFire.enabled)
		{
			this.DragonScript.headAnimatorPlay("HeadOpenMouth", 0.1f);
			this.DragonScript.dragonFire.enabled = true;
		}
		if (Input.GetMouseButtonUp(0) && this.DragonScript.dragonFire.enabled)
		{
			this.DragonScript.headAnimatorPlay("HeadIdle", 0.3f);
			this.DragonScript.dragonFire.enabled = false;
		}
		// FireRide is called once per frame for as long as the fire stays on.
		if (this.DragonScript.dragonFire.enabled)
		{
			this.DragonScript.FireRide();
		}
	}

	public override void processFPSPhysics()
	{
		this.DragonScript.overrideDirection(32000f, 3f);
		// Runs every physics step, so the motion target follows the dock as it turns.
		this.DragonScript.overrideMotionTarget(this.FPSDock.position + this.FPSDock.forward * 100f);
	}

	public override void initFPSExtra()
	{
		base.StartCoroutine(this.prepareArms(0.2f));
		// Detection range drops to 100 and the fire starts switched off whenever direct control
		// begins.
		this.DragonScript.getPropsOverride().setMaxDetectionRange(100f);
		this.DragonScript.dragonFire.enabled = false;
	}

	public override void initFPS2Extra()
	{
	}

	public override void exitFPSExtra()
	{
	}

	public override Transform getFirstPersonDock()
	{
		return null;
	}

	public override Vector3 getFirstPersonDockOffset()
	{
		return new Vector3(0f, 0.6f, 0.4f);
	}

	public override Transform getThirdPersonDock()
	{
		return this.lowerSpine.transform;
	}

	public override Vector3 getThirdPersonDockOffset()
	{
		return new Vector3(0f, 2.1f, -5.5f);
	}

	public override Rigidbody getMainRigidBody()
	{
		return this.lowerSpine;
	}

	public override Vector3 getForwardDirection()
	{
		return this.lowerSpine.transform.forward;
	}

	private IEnumerator walkBackwards(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.DragonScript.legsAnimator.CrossFade("LegsWalkBackwards", 0.2f);
		yield break;
	}

	private IEnumerator prepareArms(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		yield break;
	}

	public override bool isNeedBullet()
	{
		return false;
	}

	public Rigidbody lowerSpine;

	public Dragon DragonScript;

	private float nextTimeCanAttack;
}
