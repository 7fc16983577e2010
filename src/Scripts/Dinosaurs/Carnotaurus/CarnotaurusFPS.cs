/*
 * Turns keyboard and mouse input into commands for a Carnotaurus under player control. Movement
 * keys make the AI run or walk toward a point 100 units ahead of FPSDock, and releasing them stops
 * it. A mouse release sets a bite request, with a two-second cooldown. processFPSPhysics keeps
 * re-aiming the motion target at that point, and the dock methods supply the camera anchor, its
 * offsets and the main body.
 */
using UnityEngine;
using System.Collections;

public class CarnotaurusFPS : IFPSAnimControl
{
	public Rigidbody lowerSpine;
	public Carnotaurus CarnotaurusScript;
	private float nextTimeCanAttack;

	public override void processFPSCommands ()
	{

		if (Input.GetKey (KeyCode.W) || Input.GetKey (KeyCode.UpArrow)) {
			// The mode check keeps a held key from re-issuing the command and restarting the arm
			// coroutine on every call.
			if (CarnotaurusScript.getCurrentAIMode () != AIMode.FORCE_RUN_TO_DESTINATION) {
				CarnotaurusScript.forceAnimalToRunToDestination (FPSDock.position + FPSDock.forward * 100);
				StartCoroutine(prepareArms(0.2f));
			}
		} else if (Input.GetKey (KeyCode.S) || Input.GetKey (KeyCode.DownArrow)) {
			if (CarnotaurusScript.getCurrentAIMode () != AIMode.FORCE_WALK_TO_DESTINATION) {
				CarnotaurusScript.forceAnimalToWalkToDestination (FPSDock.position + FPSDock.forward * 100);
				StartCoroutine(walkBackwards(0.2f));
				StartCoroutine(prepareArms(0.2f));
			}
		} else if (CarnotaurusScript.getCurrentAIMode () != CarnotaurusScript.defaultIdleState) {
			CarnotaurusScript.forceStop ();
			StartCoroutine(prepareArms(0.2f));
		}

		CarnotaurusScript.processFightStateInFPS ();

		// Example: a release at 5.0 s pushes the next allowed time to 7.0 s, and this happens even
		// if a bite is still pending.
		if (Input.GetMouseButtonUp (0) && Time.timeSinceLevelLoad > nextTimeCanAttack) {
			nextTimeCanAttack = Time.timeSinceLevelLoad + 2;
			if (!CarnotaurusScript.UserUseBite) {
				CarnotaurusScript.UserUseBite = true;
			}
		}
	}

	public override void processFPSPhysics ()
	{
		if (CarnotaurusScript.getCurrentAIMode () == AIMode.IDLE) {
			CarnotaurusScript.overrideDirection (12000, 3);
		}
		// This is refreshed on every call, so the target follows FPSDock as it turns.
		CarnotaurusScript.overrideMotionTarget (FPSDock.position + FPSDock.forward * 100);
	}

	public override void initFPSExtra ()
	{
		StartCoroutine(prepareArms(0.2f));
		CarnotaurusScript.getPropsOverride ().setMaxDetectionRange (100);
	}

	public override void initFPS2Extra ()
	{

	}

	public override void exitFPSExtra ()
	{

	}

	public override Transform getFirstPersonDock ()
	{
		return null;
	}

	public override UnityEngine.Vector3 getFirstPersonDockOffset ()
	{
		return new Vector3 (0, 0.6f, 0.4f);
	}

	public override Transform getThirdPersonDock ()
	{
		return lowerSpine.transform;
	}

	public override UnityEngine.Vector3 getThirdPersonDockOffset ()
	{
		return new Vector3 (0, 1.3f, -3.5f);
	}

	public override Rigidbody getMainRigidBody ()
	{
		return lowerSpine;
	}

	public override UnityEngine.Vector3 getForwardDirection ()
	{
		return lowerSpine.transform.forward;
	}

	private IEnumerator walkBackwards(float waitTime){
		yield return new WaitForSeconds (waitTime);
		CarnotaurusScript.legsAnimator.CrossFade ("LegsWalkBackwards", 0.2f);
	}

	private IEnumerator prepareArms(float waitTime){
		yield return new WaitForSeconds (waitTime);
		CarnotaurusScript.armsAnimator.CrossFade ("FrontIdle", 0.2f);
	}

	public override bool isNeedBullet(){
		return false;
	}
}
