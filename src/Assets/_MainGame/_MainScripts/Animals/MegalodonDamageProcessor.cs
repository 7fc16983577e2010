/*
 * Sets the creature's starting health and turns it into a limp physics body when it dies. Death
 * first notifies the animal script and breaks every limb through the joint strength control. It
 * then enables gravity and sets drag to 3 on the fifteen rigidbodies held by the rigidbody
 * control. Finally it destroys both animators, the angle-copy component, the fifteen spike hook
 * objects, the tongue hook and the 34 damage-taker objects, so nothing keeps posing, biting or
 * taking hits.
 */
using UnityEngine;

public class MegalodonDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// The control components below are looked up only in processDeathExtra.
    /// </summary>
    public MegalodonJointStrengthControl jointStrengthControl;
    public MegalodonAngleCopy jointAngleCopy;
    public MegalodonRigidBodyControl rigidBodyControl;
    public Animator tailAnimator;
    public Animator frontAnimator;
    /// <summary>
    /// Kept as GameObjects, not hook components, so that death removes each entire object.
    /// </summary>
    public GameObject spike1Bite;
    public GameObject spike2Bite;
    public GameObject spike3Bite;
    public GameObject spike4Bite;
    public GameObject spike5Bite;
    public GameObject spike6Bite;
    public GameObject spike7Bite;
    public GameObject spike8Bite;
    public GameObject spike9Bite;
    public GameObject spike10Bite;
    public GameObject spike11Bite;
    public GameObject spike12Bite;
    public GameObject spike13Bite;
    public GameObject spike14Bite;
    public GameObject spike15Bite;
    public GameObject tongueBite;
    /// <summary>
    /// Objects that receive damage; all 34 are destroyed at death.
    /// </summary>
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
    public GameObject damageTaker25;
    public GameObject damageTaker26;
    public GameObject damageTaker27;
    public GameObject damageTaker28;
    public GameObject damageTaker29;
    public GameObject damageTaker30;
    public GameObject damageTaker31;
    public GameObject damageTaker32;
    public GameObject damageTaker33;
    public GameObject damageTaker34;

    public override void startExtraProcessing()
	{
	}
	
	public override void processDamageExtraExtra(float damage)
	{
	}
	
	/// <summary>
	/// Starting health used by the base damage processor.
	/// </summary>
	public override float getDefaultInitHealth()
	{
		return 3700;
	}
	
	public override void processDeathExtra()
	{
		// Notifies the animal script before the physical teardown.
		animalScript.decreaseAliveCount();

		// Breaks the limbs before gravity and drag are changed, so the freed parts fall with the
		// new settings.
		jointStrengthControl.breakAllLimbs();

		// Turns gravity on for every body, so the carcass sinks.
		rigidBodyControl.backFin2.useGravity = true;
		rigidBodyControl.backFin1.useGravity = true;
		rigidBodyControl.tail3.useGravity = true;
		rigidBodyControl.tail2.useGravity = true;
		rigidBodyControl.tail1.useGravity = true;
		rigidBodyControl.smallFin1.useGravity = true;
		rigidBodyControl.smallFin2.useGravity = true;
		rigidBodyControl.topFin.useGravity = true;
		rigidBodyControl.mainRigidBody.useGravity = true;
		rigidBodyControl.leftFin.useGravity = true;
		rigidBodyControl.rightFin.useGravity = true;
		rigidBodyControl.front.useGravity = true;
		rigidBodyControl.head.useGravity = true;
		rigidBodyControl.upperJaw.useGravity = true;
		rigidBodyControl.lowerJaw.useGravity = true;

		// A drag of 3 on every body slows the fall and the tumbling.
		rigidBodyControl.backFin2.drag = 3f;
		rigidBodyControl.backFin1.drag = 3f;
		rigidBodyControl.tail3.drag = 3f;
		rigidBodyControl.tail2.drag = 3f;
		rigidBodyControl.tail1.drag = 3f;
		rigidBodyControl.smallFin1.drag = 3f;
		rigidBodyControl.smallFin2.drag = 3f;
		rigidBodyControl.topFin.drag = 3f;
		rigidBodyControl.mainRigidBody.drag = 3f;
		rigidBodyControl.leftFin.drag = 3f;
		rigidBodyControl.rightFin.drag = 3f;
		rigidBodyControl.front.drag = 3f;
		rigidBodyControl.head.drag = 3f;
		rigidBodyControl.upperJaw.drag = 3f;
		rigidBodyControl.lowerJaw.drag = 3f;

		// Destroying the animators and the angle copy stops anything from driving the joint
		// targets. Unity removes destroyed objects at the end of the current frame.
		Destroy(tailAnimator);
		Destroy(frontAnimator);
		Destroy(jointAngleCopy);
		// Removing the hook objects ends any bite by the spikes or tongue.
		Destroy(spike1Bite);
		Destroy(spike2Bite);
		Destroy(spike3Bite);
		Destroy(spike4Bite);
		Destroy(spike5Bite);
		Destroy(spike6Bite);
		Destroy(spike7Bite);
		Destroy(spike8Bite);
		Destroy(spike9Bite);
		Destroy(spike10Bite);
		Destroy(spike11Bite);
		Destroy(spike12Bite);
		Destroy(spike13Bite);
		Destroy(spike14Bite);
		Destroy(spike15Bite);
		Destroy(tongueBite);
		// With the damage takers gone, the dead body can no longer be hit.
		Destroy(damageTaker1);
		Destroy(damageTaker2);
		Destroy(damageTaker3);
		Destroy(damageTaker4);
		Destroy(damageTaker5);
		Destroy(damageTaker6);
		Destroy(damageTaker7);
		Destroy(damageTaker8);
		Destroy(damageTaker9);
		Destroy(damageTaker10);
		Destroy(damageTaker11);
		Destroy(damageTaker12);
		Destroy(damageTaker13);
		Destroy(damageTaker14);
		Destroy(damageTaker15);
		Destroy(damageTaker16);
		Destroy(damageTaker17);
		Destroy(damageTaker18);
		Destroy(damageTaker19);
		Destroy(damageTaker20);
		Destroy(damageTaker21);
		Destroy(damageTaker22);
		Destroy(damageTaker23);
		Destroy(damageTaker24);
		Destroy(damageTaker25);
		Destroy(damageTaker26);
		Destroy(damageTaker27);
		Destroy(damageTaker28);
		Destroy(damageTaker29);
		Destroy(damageTaker30);
		Destroy(damageTaker31);
		Destroy(damageTaker32);
		Destroy(damageTaker33);
		Destroy(damageTaker34);
	}
}
