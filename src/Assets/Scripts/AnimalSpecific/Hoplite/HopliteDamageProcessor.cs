/*
 * Handles hits and death for a figure whose default starting health is 300. A hit that finds
 * health under 100 makes one coin flip that may drop the shield, and this happens once per life.
 * On death the figure detaches whatever equipment it holds, destroys the joint angle copier and
 * eleven damage taker objects, cross-fades its three animators to idle clips and sets every limb
 * to its dead drive. Three coroutines then finish the job: after one second the rigidbody masses
 * drop and the animators are destroyed, and showBloodPool is started with a three-second value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HopliteDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public JointAngleCopyHumans jointAngleCopy;
    public HopliteJointStrengthControl jointStrengthControl;
    public HoplitePike pike;
    public Sword sword;
    public DetachableWeapon shield;
    public DetachableWeapon helmet;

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

    /// <summary>
    /// Cleared by the first hit that finds health under 100, so the shield roll happens at most
    /// once, whether or not the shield drops.
    /// </summary>
    private bool canLoseShieldOnHit = true;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
        if (canLoseShieldOnHit && getHealth() < 100)
        {
            canLoseShieldOnHit = false;
            // About an even chance: a roll of exactly 0.5 or lower keeps the shield.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                shield.detach();
            }
        }
    }

    public override float getDefaultInitHealth()
    {
        return 300;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        // Each piece is checked on its own, so a figure that lacks any of them still dies
        // normally.
        if (pike != null)
        {
            pike.detach();
        }

        if (sword != null)
        {
            sword.detach();
        }

        if (shield != null)
        {
            shield.detach();
        }

        if (helmet != null)
        {
            helmet.detach();
        }

        Destroy(jointAngleCopy);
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

        // The animators fade toward idle here, but destroyAnimators removes them only one second
        // later, which gives the 0.2-second fade time to finish.
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);

        // All limbs get dead drives at once, before either delayed coroutine runs.
        jointStrengthControl.breakAllLimbs();
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));

        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// After the wait, gives both spine bodies an angular drag of 50 and gives each body part a
    /// small fixed mass. computeTotalMass is called only after every mass has been set.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.lowerSpineRigidBody.angularDrag = 50;
        rigidBodyControl.upperSpineRigidBody.angularDrag = 50;

        rigidBodyControl.lowerSpineRigidBody.mass = 0.3f;
        rigidBodyControl.upperSpineRigidBody.mass = 0.3f;
        rigidBodyControl.headRigidBody.mass = 0.3f;

        rigidBodyControl.tibiaRRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.1f;
        rigidBodyControl.footRRigidBody.mass = 0.3f;

        rigidBodyControl.tibiaLRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.1f;
        rigidBodyControl.footLRigidBody.mass = 0.3f;

        rigidBodyControl.upperArmRRigidBody.mass = 0.1f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.3f;

        rigidBodyControl.upperArmLRigidBody.mass = 0.1f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.3f;

        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
