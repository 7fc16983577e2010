/*
 * Handles death for the hydra's center head and, when it dies last, for the whole creature.
 * processDeath always marks the center head dead on Hydra, HydraInfo and
 * HydraJointStrengthControl, destroys the path finder and jaw bite, and then runs
 * processDeathExtra. That step removes the 37 damage-taker objects, fades the three animators to
 * idle and schedules timed coroutines. Only when both side heads are already dead does it also
 * unregister the animal, break the limbs, strip the AI and info components and, after one second,
 * reset the body masses. HydraHeadDamageProcessor runs the same teardown from the side heads and
 * reads its health from this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HydraDamageProcessor : IDamageTakerProcessor
{
    public Hydra hydra;
    public HydraInfo hydraInfo;
    public HydraRigidBodyControl rigidBodyControl;
	public HydraJointAngleCopy jointAngleCopy;
    public HydraJointStrengthControl jointStrengthControl;
    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
    public Animator headAnimator;
    public GameObject jawBite;

	/// <summary>
	/// These 37 objects are referenced only by processDeathExtra, which destroys each one when the
	/// center head dies.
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

	public override void startExtraProcessing() { }
	public override void processDamageExtraExtra(float damage) { }
    /// <summary>
    /// The center head starts at 3000. Each HydraHeadDamageProcessor divides this value by 3,
    /// giving 1000 per side head before its HP multiplier is applied.
    /// </summary>
    public override float getDefaultInitHealth() { return 3000; }
    public override void processDeath()
    {
        // killCenterHead is only called further down, so the center head still counts as alive at
        // this point. That is why only the two side heads are tested here.
        if(!hydra.isLeftHeadAlive() && !hydra.isRightHeadAlive()) //process death if left, center, and right heads are all dead
        {
            IAnimal.removeFromAnimalRegister(getAnimalScript());
            animalScript.decreaseAliveCount();
            hydra.hideSelectCircle(); //hide circle on mouse over, do not trick player, wait until all necks die
            // Whether attached weapons and armor detach comes from the main script's flag, reached
            // through the path-finding script.
            hydra.rigidBodyControlScript.deactivateAttachedWeapons(hydra.pathFindingScript.getMainScript().getDetachWeaponsArmorOnDeathFlag());
            jointStrengthControl.breakAllLimbs();
            Destroy(teamMarking); //trick player, no current use for teamMarking anymore so destroy
            Destroy(jointAngleCopy);
            Destroy(hydra); //this one was already disabled, just destroy
            Destroy(hydraInfo.GetComponent<Collider>()); //leave trigger collider, totally reset info
            Destroy(hydraInfo);
            Destroy(hydra.enemySearcher);
			StartCoroutine(changeMass(1f));//change mass so it will not feel heavy while trying to drag it
		}
        // Runs whether or not the branch above ran, so the center head's damage positions and
        // joint state are cleared even while a side head lives on.
        hydra.killCenterHead();
        hydraInfo.killCenterHead();
        jointStrengthControl.killCenterHead();
        // pathFinder, teamMarking and animalScript are not declared in this class, so they are
        // fields of the base class.
        Destroy(pathFinder);
        Destroy(jawBite);
        processDeathExtra();
    }
	public override void processDeathExtra()
	{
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

		// The 0.2-second cross-fades to the idle states have long finished by the time
		// destroyAnimators removes the animators one second later.
		backLegsAnimator.CrossFade("BackIdle", 0.2F);
		frontLegsAnimator.CrossFade("FrontIdle", 0.2F);
		headAnimator.CrossFade("HeadIdle", 0.2F);
		StartCoroutine(destroyAnimators(1f));

		// The timings are ordered: animators go at 1 s, the blood pool appears at 3 s and the
		// whole GameObject is destroyed at 3.5 s. Destroying the GameObject stops coroutines
		// started on it, so the later time lets the earlier ones run first.
		StartCoroutine(showBloodPool(3f));
		StartCoroutine(destroy(3.5f));
    }

    //body parts
    private IEnumerator changeMass(float waitTime)
    {
        // Waits before resetting the masses, so the body first collapses with its live masses
        // after breakAllLimbs.
        yield return new WaitForSeconds(waitTime);
        //back
        rigidBodyControl.backTibiaL.mass = 1.0f;
        rigidBodyControl.backFibulaL.mass = 1.0f;
        rigidBodyControl.backFootL1.mass = 1.0f;
        rigidBodyControl.backFootL2.mass = 3.0f;
        rigidBodyControl.backTibiaR.mass = 1.0f;
        rigidBodyControl.backFibulaR.mass = 1.0f;
        rigidBodyControl.backFootR1.mass = 1.0f;
        rigidBodyControl.backFootR2.mass = 3.0f;
        //front
        rigidBodyControl.frontTibiaL.mass = 1.0f;
        rigidBodyControl.frontFibulaL.mass = 1.0f;
        rigidBodyControl.frontFootL.mass = 3.0f;
        rigidBodyControl.frontTibiaR.mass = 1.0f;
        rigidBodyControl.frontFibulaR.mass = 1.0f;
        rigidBodyControl.frontFootR.mass = 3.0f;
        //left
        rigidBodyControl.leftNeck1.mass = 1.0f;
        rigidBodyControl.leftNeck2.mass = 1.0f;
        rigidBodyControl.leftNeck3.mass = 1.0f;
        rigidBodyControl.leftHead.mass = 2.0f;
        rigidBodyControl.leftJaw.mass = 2.0f;
        //right
        rigidBodyControl.rightNeck1.mass = 1.0f;
        rigidBodyControl.rightNeck2.mass = 1.0f;
        rigidBodyControl.rightNeck3.mass = 1.0f;
        rigidBodyControl.rightHead.mass = 2.0f;
        rigidBodyControl.rightJaw.mass = 2.0f;
        //center
        rigidBodyControl.centerNeck1.mass = 1.0f;
        rigidBodyControl.centerNeck2.mass = 1.0f;
        rigidBodyControl.centerNeck3.mass = 1.0f;
        rigidBodyControl.centerHead.mass = 2.0f;
        rigidBodyControl.centerJaw.mass = 2.0f;
        //spine
        rigidBodyControl.backSpine.mass = 5.0f;
        rigidBodyControl.frontSpine.mass = 5.0f;
        //tail
        rigidBodyControl.tail1.mass = 1.0f;
        rigidBodyControl.tail2.mass = 1.0f;
        rigidBodyControl.tail3.mass = 1.0f;
        rigidBodyControl.tail4.mass = 1.0f;
        rigidBodyControl.tail5.mass = 3.0f;

        //recompute total mass !!!!!!
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Removing the animators leaves the ragdoll bones free of animation.
        Destroy(backLegsAnimator);
        Destroy(frontLegsAnimator);
        Destroy(headAnimator);
    }

    private IEnumerator destroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
