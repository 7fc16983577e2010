/*
 * Handles this species' death. It lowers the shared alive count, destroys the sound detectors, the
 * joint angle copier and every damage-taker object, and crossfades the animators to idle poses. It
 * then calls breakAllLimbs and starts staggered coroutines that lighten the rigidbodies and remove
 * the animators after 1 s, and show the blood pool after 3 s. Damage itself adds no extra handling
 * here, and starting health defaults to 1250.
 */
using System.Collections;
using UnityEngine;

public class ParasaurolophusDamageProcessor : IDamageTakerProcessor
{
    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 1250f;
    }

    public override void processDeathExtra()
    {
        // This updates the audio periods shared with living instances.
        animalScript.decreaseAliveCount();
        // Destroying the detectors stops any further swing hit sounds from this body.
        Object.Destroy(punchSoundDetector1);
        Object.Destroy(punchSoundDetector2);
        Object.Destroy(punchSoundDetector3);
        Object.Destroy(punchSoundDetector4);
        Object.Destroy(punchSoundDetector5);
        Object.Destroy(punchSoundDetector6);
        Object.Destroy(jointAngleCopy);
        // Each damageTaker field declared below is destroyed here; any new field needs a matching
        // line.
        Object.Destroy(damageTaker1);
        Object.Destroy(damageTaker2);
        Object.Destroy(damageTaker3);
        Object.Destroy(damageTaker4);
        Object.Destroy(damageTaker5);
        Object.Destroy(damageTaker6);
        Object.Destroy(damageTaker7);
        Object.Destroy(damageTaker8);
        Object.Destroy(damageTaker9);
        Object.Destroy(damageTaker10);
        Object.Destroy(damageTaker11);
        Object.Destroy(damageTaker12);
        Object.Destroy(damageTaker13);
        Object.Destroy(damageTaker14);
        Object.Destroy(damageTaker15);
        Object.Destroy(damageTaker16);
        Object.Destroy(damageTaker17);
        Object.Destroy(damageTaker18);
        Object.Destroy(damageTaker19);
        Object.Destroy(damageTaker20);
        Object.Destroy(damageTaker21);
        Object.Destroy(damageTaker22);
        Object.Destroy(damageTaker23);
        Object.Destroy(damageTaker24);
        Object.Destroy(damageTaker26);
        Object.Destroy(damageTaker27);
        Object.Destroy(damageTaker29);
        Object.Destroy(damageTaker30);
        Object.Destroy(damageTaker31);
        Object.Destroy(damageTaker32);
        Object.Destroy(damageTaker33);
        Object.Destroy(damageTaker34);
        Object.Destroy(damageTaker35);
        Object.Destroy(damageTaker36);
        Object.Destroy(damageTaker37);
        Object.Destroy(damageTaker38);
        Object.Destroy(damageTaker39);
        // The animators blend toward idle poses during the 1 s before destroyAnimators removes
        // them.
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f);
        tailAnimator.CrossFade("TailIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);
        jointStrengthControl.breakAllLimbs();
        // Mass and animator changes both happen after 1 s, and the blood pool after 3 s.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// Sets a fixed mass for each body part, heaviest at the back spine with 3.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tibiaL.mass = 0.5f;
        rigidBodyControl.fibulaL.mass = 0.5f;
        rigidBodyControl.footL.mass = 1f;
        rigidBodyControl.footL2.mass = 2f;
        rigidBodyControl.tibiaR.mass = 0.5f;
        rigidBodyControl.fibulaR.mass = 0.5f;
        rigidBodyControl.footR.mass = 1f;
        rigidBodyControl.footR2.mass = 2f;
        rigidBodyControl.upperArmL.mass = 0.3f;
        rigidBodyControl.lowerArmL.mass = 1f;
        rigidBodyControl.upperArmR.mass = 0.3f;
        rigidBodyControl.lowerArmR.mass = 1f;
        rigidBodyControl.neck.mass = 0.5f;
        rigidBodyControl.neck2.mass = 0.5f;
        rigidBodyControl.head.mass = 2f;
        rigidBodyControl.backSpineRigidBody.mass = 3f;
        rigidBodyControl.frontSpineRigidBody.mass = 2f;
        rigidBodyControl.tail1.mass = 0.3f;
        rigidBodyControl.tail2.mass = 0.3f;
        rigidBodyControl.tail3.mass = 0.3f;
        rigidBodyControl.tail4.mass = 0.3f;
        rigidBodyControl.tail5.mass = 2f;
        // Must run after the individual masses are set so the total reflects them.
        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Removing the animator components leaves the bones driven by physics alone.
    /// </summary>
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Object.Destroy(legsAnimator);
        Object.Destroy(armsAnimator);
        Object.Destroy(tailAnimator);
        Object.Destroy(headAnimator);
    }

    public ParasaurolophusJointStrengthControl jointStrengthControl;

    public TheropodsRigidBodyControl rigidBodyControl;

    public TheropodJointAngleCopy jointAngleCopy;

    public GameObject punchSoundDetector1;

    public GameObject punchSoundDetector2;

    public GameObject punchSoundDetector3;

    public GameObject punchSoundDetector4;

    public GameObject punchSoundDetector5;

    public GameObject punchSoundDetector6;

    public Animator legsAnimator;

    public Animator armsAnimator;

    public Animator tailAnimator;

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

    public GameObject damageTaker26;

    public GameObject damageTaker27;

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
}
