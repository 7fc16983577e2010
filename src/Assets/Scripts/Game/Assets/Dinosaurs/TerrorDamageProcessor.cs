/*
 * Sets the Terror's default health and handles its death. On death it lowers the shared alive
 * count, destroys the joint angle copier, the jaw and eighteen damage-taker objects, idles the
 * legs and breaks every limb joint. It then starts coroutines that lighten the body and destroy
 * the legs animator after 1 s, and call showBloodPool after 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TerrorDamageProcessor : IDamageTakerProcessor
{
    #region Define class`s fields
    public TerrorJointStrengthControl jointStrengthControl;
    public TerrorRigidBodyControl rigidBodyControl;
    public TerrorJointAngleCopy jointAngleCopy;
    public Animator legsAnimator;
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6, damageTaker7, damageTaker8,
            damageTaker9, damageTaker10, damageTaker11, damageTaker12, damageTaker13, damageTaker14, damageTaker15, damageTaker16, 
            damageTaker17, damageTaker18;
    public GameObject jawBite;
    #endregion


    #region Implement methods that have been left from the parent class
    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    /// <summary>
    /// The same figure is the threshold in Terror's fight logic below which pierced prey is light
    /// enough to carry.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 800;
    }
    #endregion


    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        // Unity's Destroy takes effect at the end of the frame, well before the delayed coroutines
        // run.
        Destroy(jointAngleCopy);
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
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);
        Destroy(damageTaker15);
        Destroy(damageTaker16);
        Destroy(damageTaker17);
        Destroy(damageTaker18);
        // The legs are crossfaded to idle a second before their animator is destroyed.
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        jointStrengthControl.breakAllLimbs();
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    #region Specific logic

    /// <summary>
    /// Sets a fixed mass for each part: 0.5 for the legs, neck and tail, 2 for the head, and 5 and
    /// 3 for the back and front spine. It then recomputes the total so later mass checks see the
    /// lighter body.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tibiaL.mass = 0.5f;
        rigidBodyControl.fibulaL.mass = 0.5f;
        rigidBodyControl.footL.mass = 0.5f;
        rigidBodyControl.tibiaR.mass = 0.5f;
        rigidBodyControl.fibulaR.mass = 0.5f;
        rigidBodyControl.footR.mass = 0.5f;
        rigidBodyControl.neck1.mass = 0.5f;
        rigidBodyControl.neck2.mass = 0.5f;
        rigidBodyControl.neck3.mass = 0.5f;
        rigidBodyControl.head.mass = 2f;
        rigidBodyControl.backSpineRigidBody.mass = 5f;
        rigidBodyControl.frontSpineRigidBody.mass = 3f;
        rigidBodyControl.tail1.mass = 0.5f;

        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
    }
    #endregion
}
