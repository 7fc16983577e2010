/*
 * Handles the mantis's death in timed stages. At death the alive count is lowered and every joint
 * drive drops to the weak dead strength so the body goes limp. The four piercer and twenty-eight
 * damage-taker objects are destroyed at the same moment. One second later, coroutines give all
 * twenty-four bodies small new masses, recompute the total and remove the three animators; a blood
 * pool coroutine is started with a three-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static UnityEngine.UI.GridLayoutGroup;

public class PrayingMantisDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// Its body fields are the ones rewritten by changeMass, and its computeTotalMass is called
    /// afterwards to refresh the stored total.
    /// </summary>
    public PrayingMantisRigidBodyControl rigidBodyControl;
    public PrayingMantisJointStrengthControl jointStrengthControl;
    public PrayingMantisJointAngleCopy jointAngleCopy;

    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator headAnimator;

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

    public GameObject piercer1;
    public GameObject piercer2;
    public GameObject piercer3;
    public GameObject piercer4;

    public override void startExtraProcessing() { }

    public override void processDamageExtraExtra(float damage) { }

    public override float getDefaultInitHealth() { return 2500; }

    /// <summary>
    /// All three coroutines start in the same call, so their delays count from the moment of death
    /// in scaled game time; they stop if this object is deactivated before they finish.
    /// </summary>
    public override void processDeathExtra() {
        animalScript.decreaseAliveCount();
        jointStrengthControl.breakAllLimbs();
        Destroy(piercer1);
        Destroy(piercer2);
        Destroy(piercer3);
        Destroy(piercer4);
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

        StartCoroutine(changeMass(1.0f));

        StartCoroutine(destroyAnimators(1.0f));

        StartCoroutine(showBloodPool(3.0f));
    }

    /// <summary>
    /// The new masses add up to 19: ass and spine 1+2+2, four legs at 0.5+0.5+1 = 8, two arms at
    /// 0.5+0.5+1 = 4, neck 1, antennae 0.5+0.5. The computeTotalMass call then moves the old total
    /// into the previous total and stores 19.
    /// </summary>
    IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.ass.mass = 1;
        rigidBodyControl.lowerSpine.mass = 2;
        rigidBodyControl.upperSpine.mass = 2;
        rigidBodyControl.leg1A.mass = 0.5f;
        rigidBodyControl.leg1B.mass = 0.5f;
        rigidBodyControl.leg1C.mass = 1;
        rigidBodyControl.leg2A.mass = 0.5f;
        rigidBodyControl.leg2B.mass = 0.5f;
        rigidBodyControl.leg2C.mass = 1;
        rigidBodyControl.leg3A.mass = 0.5f;
        rigidBodyControl.leg3B.mass = 0.5f;
        rigidBodyControl.leg3C.mass = 1;
        rigidBodyControl.leg4A.mass = 0.5f;
        rigidBodyControl.leg4B.mass = 0.5f;
        rigidBodyControl.leg4C.mass = 1;
        rigidBodyControl.leftArm1.mass = 0.5f;
        rigidBodyControl.leftArm2.mass = 0.5f;
        rigidBodyControl.leftArm3.mass = 1;
        rigidBodyControl.rightArm1.mass = 0.5f;
        rigidBodyControl.rightArm2.mass = 0.5f;
        rigidBodyControl.rightArm3.mass = 1;
        rigidBodyControl.neck.mass = 1;
        rigidBodyControl.antennaL.mass = 0.5f;
        rigidBodyControl.antennaR.mass = 0.5f;

        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Only the Animator components are destroyed, not their game objects, so the animated
    /// transforms keep the last pose they had and stop changing.
    /// </summary>
    IEnumerator destroyAnimators(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
