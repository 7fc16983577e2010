/*
 * Gives the piranha 240 starting health. On death, its three bones fall under gravity with a drag
 * of 3, and both animators, the angle copy, the jaw bite and eight damage taker objects are
 * destroyed. No joint drives are changed here.
 */
using UnityEngine;

public class PiranhaDamageProcessor : IDamageTakerProcessor
{
	public PiranhaAngleCopy jointAngleCopy;

	public PiranhaRigidBodyControl rigidBodyControl;

	public Animator bodyAnimator;

	public Animator jawAnimator;

	public GameObject jawBite;

	public GameObject damageTaker1;

	public GameObject damageTaker2;

	public GameObject damageTaker3;

	public GameObject damageTaker4;

	public GameObject damageTaker5;

	public GameObject damageTaker6;

	public GameObject damageTaker7;

	public GameObject damageTaker8;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 240f;
	}

	public override void processDeathExtra()
	{
		animalScript.decreaseAliveCount();
		rigidBodyControl.bone1.useGravity = true;
		rigidBodyControl.bone2.useGravity = true;
		rigidBodyControl.bone3.useGravity = true;
		rigidBodyControl.bone1.drag = 3f;
		rigidBodyControl.bone2.drag = 3f;
		rigidBodyControl.bone3.drag = 3f;
		// Destroying the angle copy stops the joints being driven toward animated poses.
		Object.Destroy(bodyAnimator);
		Object.Destroy(jawAnimator);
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
	}
}
