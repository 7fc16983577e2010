/*
 * Supplies the mosasaurus's default health and handles its death on top of the
 * IDamageTakerProcessor base. On death it turns the animated swimmer into a limp, sinking body.
 * The joint drives go to the dead preset and every part rigidbody gets gravity and drag. The
 * animators, the joint angle copier, the jaw bite object and all thirty-nine damage-taker objects
 * are destroyed.
 */
using UnityEngine;
using UnityEngine.AI;

public class MosasaurusDamageProcessor : IDamageTakerProcessor
{
    public MosasaurusJointStrengthControl jointStrengthControl;
    public MosasaurusAngleCopy jointAngleCopy;
    public MosasaurusRigidBodyControl rigidBodyControl;

    public Animator backAnimator;
    public Animator headAnimator;

    public GameObject jawBite;

	/// <summary>
	/// These are separate objects, each destroyed at death. Adding a taker means adding a field
	/// here and a matching Destroy call below.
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
	public GameObject damageTaker35;
	public GameObject damageTaker36;
	public GameObject damageTaker37;
	public GameObject damageTaker38;
	public GameObject damageTaker39;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 3600F;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        // The drives go to the dead preset before the animation sources are destroyed, so the
        // joints stop holding the last animated pose at full strength.
        jointStrengthControl.breakAllLimbs();

        // Gravity is switched on and drag set to 3 for all sixteen part bodies, so the corpse
        // sinks and settles. A body left out of either list would keep its old setting.
        rigidBodyControl.back8.useGravity = true;
        rigidBodyControl.back7.useGravity = true;
        rigidBodyControl.back6.useGravity = true;
        rigidBodyControl.back5.useGravity = true;
        rigidBodyControl.back4.useGravity = true;
        rigidBodyControl.back3.useGravity = true;
        rigidBodyControl.back2.useGravity = true;
        rigidBodyControl.back1.useGravity = true;

        rigidBodyControl.backLeftFin.useGravity=true;
        rigidBodyControl.backRightFin.useGravity=true;

        rigidBodyControl.mainRigidBody.useGravity = true;
        rigidBodyControl.leftFin.useGravity = true;
        rigidBodyControl.rightFin.useGravity = true;
        rigidBodyControl.head.useGravity = true;
        rigidBodyControl.upperHead.useGravity = true;
        rigidBodyControl.jaw.useGravity = true;

        rigidBodyControl.back8.drag = 3F;
        rigidBodyControl.back7.drag = 3F;
        rigidBodyControl.back6.drag = 3F;
        rigidBodyControl.back5.drag = 3F;
        rigidBodyControl.back4.drag = 3F;
        rigidBodyControl.back3.drag = 3F;
        rigidBodyControl.back2.drag = 3F;
        rigidBodyControl.back1.drag = 3F;

        rigidBodyControl.backLeftFin.drag=3F;
        rigidBodyControl.backRightFin.drag=3F;

        rigidBodyControl.mainRigidBody.drag = 3F;
        rigidBodyControl.leftFin.drag = 3F;
        rigidBodyControl.rightFin.drag = 3F;
        rigidBodyControl.head.drag = 3F;
        rigidBodyControl.upperHead.drag = 3F;
        rigidBodyControl.jaw.drag = 3F;

        // Destroying the angle copier stops FixedUpdate from writing new joint targets, and
        // destroying the animators stops the reference transforms from moving.
        Destroy(backAnimator);
        Destroy(headAnimator);
        Destroy(jointAngleCopy);
        Destroy(jawBite);

        // Unity defers Destroy to the end of the frame, so these objects still exist for the rest
        // of the current update.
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
        Destroy(damageTaker35);
        Destroy(damageTaker36);
        Destroy(damageTaker37);
        Destroy(damageTaker38);
        Destroy(damageTaker39);
    }

}
