/*
 * Handles health and death for one of the hydra's two side heads; isLeftHead selects which one. On
 * start it takes a third of the main processor's default health, scaled by the animal's HP
 * multiplier, as both its current and its initial health. On death it kills its own side on Hydra,
 * HydraInfo and the joint control, removes its searcher, jaw bite and seven damage takers, and
 * destroys its own GameObject after 1.5 s. When the center head and the other side head are
 * already dead, it first runs the same whole-hydra teardown as HydraDamageProcessor, including the
 * delayed mass reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HydraHeadDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// The 1000 here is only an initial value; startExtraProcessing replaces it with the main
    /// processor's value divided by three.
    /// </summary>
    private float defaultInitHealth = 1000;
    public HydraDamageProcessor mainDamageProcessor;
    public Hydra hydra;
    public HydraInfo hydraInfo;
    public HydraRigidBodyControl rigidBodyControl;
    public HydraJointAngleCopy jointAngleCopy;
    public HydraJointStrengthControl jointStrengthControl;
    public Animator headAnimator;
    public GameObject jawBite;

    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;

    public bool isLeftHead;

    //override
    public override void startExtraProcessing()
    {
        // With the main default of 3000 and an HP multiplier of 1.5, this gives 1000, and both the
        // current and the initial health are then set to 1500.
        defaultInitHealth = mainDamageProcessor.getDefaultInitHealth() / 3;
        updateHealth(defaultInitHealth * animalScript.getPropsOverride().getHPMultiplier());
        updateActualInitHealth(defaultInitHealth * animalScript.getPropsOverride().getHPMultiplier());
    }
    public override void processDamageExtraExtra(float damage){ }
    public override float getDefaultInitHealth() { return defaultInitHealth; }
    public override void processDeath()
    {
        // The whole-hydra teardown needs the center head to be dead already.
        if(!hydra.isCenterHeadAlive()) //if center head is also dead
        {
            // This head's own kill call only comes afterwards, so it still reads as alive here.
            // The OR is therefore true only when the opposite side head is dead: for the left
            // head, that means the right head is dead, and the reverse for the right head.
            if (!hydra.isLeftHeadAlive() || !hydra.isRightHeadAlive()) //if this head is the last neck, process hydra death
            {
                IAnimal.removeFromAnimalRegister(getAnimalScript());
                animalScript.decreaseAliveCount();
                hydra.hideSelectCircle(); //hide circle on mouse over, do not trick player, wait until all necks die
                hydra.rigidBodyControlScript.deactivateAttachedWeapons(hydra.pathFindingScript.getMainScript().getDetachWeaponsArmorOnDeathFlag());
                jointStrengthControl.breakAllLimbs();
                Destroy(teamMarking); //trick player, no current use for teamMarking anymore so destroy
                Destroy(jointAngleCopy);
                Destroy(hydra); //this one was already disabled, just destroy
                Destroy(hydraInfo.GetComponent<Collider>()); //leave trigger collider, totally reset info
                Destroy(hydraInfo);
                Destroy(hydra.enemySearcher);
                StartCoroutine(changeMass(1f));
            }
        }

        // Only this head's side is marked dead, so its four damage positions leave HydraInfo and
        // the other heads stay targetable.
        if(isLeftHead)
        {
            hydra.killLeftHead();
            hydraInfo.killLeftHead();
            jointStrengthControl.killLeftHead();
        }
        else
        {
            hydra.killRightHead();
            hydraInfo.killRightHead();
            jointStrengthControl.killRightHead();
        }

        // This is the base class's searcher for this head. hydra.enemySearcher is destroyed only
        // in the whole-hydra branch above.
        Destroy(enemySearcher);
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

        // Only the head animator is faded here, because the leg animators belong to the main
        // processor.
        headAnimator.CrossFade("HeadIdle", 0.2F);
        StartCoroutine(destroyAnimators(1f));
        // The GameObject is destroyed at 1.5 s, after the head animator is removed at 1 s. The
        // mass coroutine fires at 1 s, so it also runs before this object goes.
        StartCoroutine(destroy(1.5f));
    }

    //body parts
    private IEnumerator changeMass(float waitTime)
    {
        // Same one-second delay and mass values as the main processor, because either processor
        // may be the one that runs the final teardown.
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
        Destroy(headAnimator);
    }

    private IEnumerator destroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
