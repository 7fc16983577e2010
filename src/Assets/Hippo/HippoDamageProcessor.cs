/*
 * Supplies hippo-specific death handling and the starting health of 900 for the damage-taking
 * base. processDeathExtra lowers the alive count, removes the bite, blood splash, joint angle
 * copier and all damage-taker objects, returns the three animators to idle and breaks every limb.
 * It then schedules delayed steps: after one second the limb masses drop and the animators are
 * destroyed, and after three seconds the blood pool is shown. The other two extension hooks do
 * nothing for the hippo.
 */
using UnityEngine;

public class HippoDamageProcessor : IDamageTakerProcessor
{
    public QuadripedRigidBodyControl rigidBodyControl;
    public MammalsJointAngleCopy jointAngleCopy;
    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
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
    public GameObject jawBite;
    public GameObject bloodSplash;
    public HippoJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    { }

    public override void processDamageExtraExtra(float damage)
    { }

    public override float getDefaultInitHealth()
    {
        return 900f;
    }

    public override void processDeathExtra()
    {
        // Keeps the species alive count in step with deaths.
        animalScript.decreaseAliveCount();

        Destroy(jawBite);
        Destroy(bloodSplash);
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

        // CrossFade on layer 0 with normalized time 0 restarts each idle state from its start.
        // This gives the limbs a neutral pose before the animators are destroyed one second later.
        backLegsAnimator.CrossFade("BackIdle", 0.2f, 0, 0);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);

        jointStrengthControl.breakAllLimbs();

        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));

        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// Sets fixed masses after the delay: 0.3 for leg bones and neck, 1 for hooves and head, and 2
    /// for each spine section. computeTotalMass then runs so the stored total matches the new
    /// per-body values.
    /// </summary>
    private System.Collections.IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.tibiaLBackRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaLBackRigidBody.mass = 0.3f;
        rigidBodyControl.hooveLBackRigidBody.mass = 1f;
        rigidBodyControl.tibiaRBackRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaRBackRigidBody.mass = 0.3f;
        rigidBodyControl.hooveRBackRigidBody.mass = 1f;
        rigidBodyControl.tibiaLFrontRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 0.3f;
        rigidBodyControl.hooveLFrontRigidBody.mass = 1f;
        rigidBodyControl.tibiaRFrontRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 0.3f;
        rigidBodyControl.hooveRFrontRigidBody.mass = 1f;
        rigidBodyControl.neckRigidBody.mass = 0.3f;
        rigidBodyControl.headRigidBody.mass = 1f;
        rigidBodyControl.backSpineRigidBody.mass = 2f;
        rigidBodyControl.frontSpineRigidBody.mass = 2f;

        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Destroy on a component removes only the Animator components. Their GameObjects remain.
    /// </summary>
    private System.Collections.IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(backLegsAnimator);
        Destroy(frontLegsAnimator);
        Destroy(headAnimator);
    }
}
