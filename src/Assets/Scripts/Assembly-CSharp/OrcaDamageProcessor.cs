/*
 * Gives the orca 2200 starting health and, on death, turns it into a limp ragdoll. It softens the
 * joint drives, lets every body part fall and slow down, and removes the animation, sound, bite
 * and damage objects. It shares its references with the orca's joint strength, angle copy and
 * rigid body components.
 */
using UnityEngine;

public class OrcaDamageProcessor : IDamageTakerProcessor
{
	public OrcaJointStrengthControl jointStrengthControl;

	public OrcaAngleCopy jointAngleCopy;

	public OrcaRigidBodyControl rigidBodyControl;

	public GameObject soundTrigger1;

	public GameObject soundTrigger2;

	public GameObject soundTrigger3;

	public GameObject soundTrigger4;

	public GameObject soundTrigger5;

	public Animator bodyAnimator;

	public Animator headAnimator;

	public GameObject jawBite;

	public GameObject damageTaker1;

	public GameObject damageTaker2;

	public GameObject damageTaker3;

	public GameObject damageTaker4;

	public GameObject damageTaker5;

	public GameObject damageTaker6;

	public GameObject damageTaker7;

	public GameObject damageTaker8;

	public GameObject damageTaker9;

	public GameObject damageTaker10;

	public GameObject damageTaker11;

	public GameObject damageTaker12;

	public GameObject damageTaker13;

	public GameObject damageTaker14;

	public GameObject damageTaker15;

	public GameObject damageTaker16;

	public GameObject damageTaker17;

	public GameObject damageTaker18;

	public GameObject damageTaker19;

	public GameObject damageTaker20;

	public GameObject damageTaker21;

	public GameObject damageTaker22;

	public GameObject damageTaker23;

	public GameObject damageTaker24;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 2200f;
	}

	public override void processDeathExtra()
	{
		// Joint drives are softened first so the body goes limp; breakAllLimbs puts the dead drive
		// (spring 200, damper 50) on eight joints.
		animalScript.decreaseAliveCount();
		jointStrengthControl.breakAllLimbs();
		// Gravity on all eleven parts lets the carcass sink, and a drag of 3 slows that fall.
		rigidBodyControl.tailFinRight.useGravity = true;
		rigidBodyControl.tailFinLeft.useGravity = true;
		rigidBodyControl.tail2.useGravity = true;
		rigidBodyControl.tail1.useGravity = true;
		rigidBodyControl.topFin.useGravity = true;
		rigidBodyControl.backSpine.useGravity = true;
		rigidBodyControl.frontSpine.useGravity = true;
		rigidBodyControl.leftFin.useGravity = true;
		rigidBodyControl.rightFin.useGravity = true;
		rigidBodyControl.head.useGravity = true;
		rigidBodyControl.jaw.useGravity = true;
		rigidBodyControl.tailFinRight.drag = 3f;
		rigidBodyControl.tailFinLeft.drag = 3f;
		rigidBodyControl.tail2.drag = 3f;
		rigidBodyControl.tail1.drag = 3f;
		rigidBodyControl.topFin.drag = 3f;
		rigidBodyControl.backSpine.drag = 3f;
		rigidBodyControl.frontSpine.drag = 3f;
		rigidBodyControl.leftFin.drag = 3f;
		rigidBodyControl.rightFin.drag = 3f;
		rigidBodyControl.head.drag = 3f;
		rigidBodyControl.jaw.drag = 3f;
		// Object.Destroy takes effect at the end of the frame. Destroying the animators and the
		// angle copy stops the joints being driven toward animated poses. Destroying the jaw bite
		// and the twenty-four damage taker objects also removes their children.
		Object.Destroy(soundTrigger1);
		Object.Destroy(soundTrigger2);
		Object.Destroy(soundTrigger3);
		Object.Destroy(soundTrigger4);
		Object.Destroy(soundTrigger5);
		Object.Destroy(bodyAnimator);
		Object.Destroy(headAnimator);
		Object.Destroy(jointAngleCopy);
		Object.Destroy(jawBite);
		Object.Destroy(damageTaker1);
		Object.Destroy(damageTaker2);
		Object.Destroy(damageTaker3);
		Object.Destroy(damageTaker4);
		Object.Destroy(damageTaker5);
		Object.Destroy(damageTaker6);
		Object.Destroy(damageTaker7);
		Object.Destroy(damageTaker8);
		Object.Destroy(damageTaker9);
		Object.Destroy(damageTaker10);
		Object.Destroy(damageTaker11);
		Object.Destroy(damageTaker12);
		Object.Destroy(damageTaker13);
		Object.Destroy(damageTaker14);
		Object.Destroy(damageTaker15);
		Object.Destroy(damageTaker16);
		Object.Destroy(damageTaker17);
		Object.Destroy(damageTaker18);
		Object.Destroy(damageTaker19);
		Object.Destroy(damageTaker20);
		Object.Destroy(damageTaker21);
		Object.Destroy(damageTaker22);
		Object.Destroy(damageTaker23);
		Object.Destroy(damageTaker24);
	}
}
