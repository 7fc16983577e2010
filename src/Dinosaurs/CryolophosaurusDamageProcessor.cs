/*
 * Handles this creature's death. It lowers the shared alive count, removes the joint-angle copier,
 * the jaw bite and the 33 damage-taker objects, blends every animator to its idle clip and breaks
 * all limbs. Timed coroutines then finish the ragdoll: after 1 s the part masses are lowered and
 * the animators destroyed, and after 3 s the blood pool is shown. Each new animal starts with 800
 * health.
 */
using UnityEngine;
using System.Collections;

public class CryolophosaurusDamageProcessor : IDamageTakerProcessor
{
    public CryolophosaurusJointStrengthControl jointStrengthControl;

    public TheropodJointAngleCopy jointAngleCopy;

    public TheropodsRigidBodyControl rigidBodyControl;

    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator tailAnimator;
    public Animator headAnimator;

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

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth() {

        return 800;
    }

    public override void processDeathExtra()
    {
        // Keeps the static count used by the audio timing in step with the number of animals still
        // alive.
        animalScript.decreaseAliveCount();

        Destroy(jointAngleCopy);

        // Destroying the jaw bite and the damage takers stops the corpse from holding prey or
        // taking more hits.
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

        // The 0.2 s blends to idle finish well before the animators are destroyed at 1 s, so the
        // body settles into the idle pose before it goes fully limp.
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f);
        tailAnimator.CrossFade("TailIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);

        jointStrengthControl.breakAllLimbs();

        // Both coroutines wait 1 s, so the masses change and the animators go at about the same
        // time, after the limbs have broken.
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));

        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// Sets every tracked body part to a light fixed mass. The feet, head, tail tip and spines stay
    /// heavier, between 1 and 2, so the corpse rests on them.
    /// </summary>
    IEnumerator changeMass(float waitTime) {

        yield return new WaitForSeconds(waitTime);

        //MASS MANAGEMENT
        //remove weights from dead body
        //legs
        rigidBodyControl.tibiaL.mass = 0.2f;
        rigidBodyControl.fibulaL.mass = 0.2f;
        rigidBodyControl.footL.mass = 0.2f;
        rigidBodyControl.footL2.mass = 1;

        rigidBodyControl.tibiaR.mass = 0.2f;
        rigidBodyControl.fibulaR.mass = 0.2f;
        rigidBodyControl.footR.mass = 0.2f;
        rigidBodyControl.footR2.mass = 1;

        //arms
        rigidBodyControl.upperArmL.mass = 0.1f;
        rigidBodyControl.lowerArmL.mass = 0.5f;

        rigidBodyControl.upperArmR.mass = 0.1f;
        rigidBodyControl.lowerArmR.mass = 0.5f;

        //head
        rigidBodyControl.neck.mass = 0.2f;
        rigidBodyControl.neck2.mass = 0.2f;
        rigidBodyControl.head.mass = 1;
        rigidBodyControl.jaw.mass = 0.5f;

        //spines
        rigidBodyControl.backSpineRigidBody.mass = 2;
        rigidBodyControl.frontSpineRigidBody.mass = 1;

        //tail
        rigidBodyControl.tail1.mass = 0.2f;
        rigidBodyControl.tail2.mass = 0.2f;
        rigidBodyControl.tail3.mass = 0.2f;
        rigidBodyControl.tail4.mass = 0.2f;
        rigidBodyControl.tail5.mass = 1;

        // Called after every part mass is set, so the total it computes uses all of the new
        // values.
        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime) {

        // Delays removal of the animators, so the idle blends started at death can finish first.
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(tailAnimator);
        Destroy(headAnimator);
    }

}
