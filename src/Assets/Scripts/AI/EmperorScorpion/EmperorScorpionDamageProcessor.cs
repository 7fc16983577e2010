/*
 * Handles the emperor scorpion's health and death on top of IDamageTakerProcessor. On death it
 * lowers the shared alive count, weakens every joint for good, and destroys the venom, jaw and
 * damage-taker objects. It then cross-fades the legs and arms animators to idle. Delayed
 * coroutines then lower the limb masses and recompute the total after 1 s, remove both animators
 * after 1 s, and start the base class's showBloodPool after 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EmperorScorpionDamageProcessor : IDamageTakerProcessor
{
    public EmperorScorpionRigidBodyControl rigidBodyControl;
    public EmperorScorpionJointStrengthControl jointStrengthControl;

    public Animator legsAnimator;
    public Animator armsAnimator;

    public GameObject jawBite1;
    public GameObject jawBite2;
    public GameObject venomInjector;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GameObject damageTaker9;
    public GameObject damageTaker10;
    public GameObject damageTaker11;
    public GameObject damageTaker12;
    public GameObject damageTaker13;
    public GameObject damageTaker14;
    public EmperorScorpionJointCopy jointAngleCopy;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        // The base class reads this as the starting health, so the scorpion starts at 500.
        return 500f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        // Weakening the joints comes first, so the limbs go limp in the same call that removes the
        // damage dealers.
        jointStrengthControl.breakAllLimbs();
        Destroy(venomInjector);
        Destroy(jawBite1);
        Destroy(jawBite2);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);
        // The limbs settle into idle poses during the cross-fades, which are normalized to half a
        // state length. The animators are destroyed 1 s later.
        legsAnimator.CrossFade("LegsIdle", 0.5f);
        armsAnimator.CrossFade("ArmsIdle", 0.5f);       

        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// The masses set here add up to 5.9: two arms at 0.2, six tail parts and the sting at 0.3, a
    /// torso of 1, and eight legs at 0.3. computeTotalMass is called after them so the stored total
    /// includes the new values.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.armR.mass = 0.2f;
        rigidBodyControl.armL.mass = 0.2f;

        rigidBodyControl.tail1.mass = 0.3f;
        rigidBodyControl.tail2.mass = 0.3f;
        rigidBodyControl.tail3.mass = 0.3f;
        rigidBodyControl.tail4.mass = 0.3f;
        rigidBodyControl.tail5.mass = 0.3f;
        rigidBodyControl.tail6.mass = 0.3f;
        rigidBodyControl.sting.mass = 0.3f;

        rigidBodyControl.torso.mass = 1f;

        rigidBodyControl.legL1.mass = 0.3f;
        rigidBodyControl.legL2.mass = 0.3f;
        rigidBodyControl.legL3.mass = 0.3f;
        rigidBodyControl.legL4.mass = 0.3f;

        rigidBodyControl.legR1.mass = 0.3f;
        rigidBodyControl.legR2.mass = 0.3f;
        rigidBodyControl.legR3.mass = 0.3f;
        rigidBodyControl.legR4.mass = 0.3f;

        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        Destroy(legsAnimator);
        Destroy(armsAnimator);
    }

}
