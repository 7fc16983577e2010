/*
 * Handles the beetle's death. processDeathExtra lowers the alive count, sets every limb joint to
 * its slack dead drive, destroys the jaw and nine damage-taker objects, and crossfades to the dead
 * poses. Coroutines then lighten the body parts, recompute total mass and remove the animators
 * after 1 s, and call showBloodPool after 3 s. Default health is 900.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiantStagBeetleDamageProcessor : IDamageTakerProcessor
{
    public GiantStagBeetleRigidBodyControl rigidBodyControl;

    public GiantStagBeetleJointStrengthControl jointStrengthControl;

    public Animator antlersAnimator;
    public Animator legsAnimator;
    public Animator assAnimator;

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

    public GiantStagBeetleAngleCopy jointAngleCopy;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 900;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        jointStrengthControl.breakAllLimbs();

        Destroy(jawBite);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);

        antlersAnimator.CrossFade("AntlersIdle", 0.5f);
        assAnimator.CrossFade("AssDead", 0.5f);
        legsAnimator.CrossFade("LegsDead", 0.5f);

        // The 1 s delays let the 0.5 s crossfades into the dead poses finish before the animators
        // are destroyed.
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// The ten listed parts drop to 3.2 in total (2 × 0.2 + 2 × 0.5 + 6 × 0.3), while the antennas
    /// keep their mass. computeTotalMass then keeps the old total as the previous one.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.antlerR.mass = 0.2f;
        rigidBodyControl.antlerL.mass = 0.2f;
        
        rigidBodyControl.torso.mass = 0.5f;
        rigidBodyControl.ass.mass = 0.5f;

        rigidBodyControl.legL1.mass = 0.3f;
        rigidBodyControl.legL2.mass = 0.3f;
        rigidBodyControl.legL3.mass = 0.3f;
        
        rigidBodyControl.legR1.mass = 0.3f;
        rigidBodyControl.legR2.mass = 0.3f;
        rigidBodyControl.legR3.mass = 0.3f;

        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(antlersAnimator);
        Destroy(legsAnimator);
        Destroy(assAnimator);
    }


}
