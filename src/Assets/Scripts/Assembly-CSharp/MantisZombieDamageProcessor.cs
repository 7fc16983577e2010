/*
 * Runs the mantis zombie's death sequence on top of the shared damage processor, starting from 700
 * health. On death it destroys the hook, piercer and hit objects and removes the joint angle
 * copier. It then eases the three animators back to idle and calls breakAllLimbs on the joint
 * strength control. Three coroutines finish the job from that one call: at 1 second fixed low
 * masses and high angular drag are set and the animators are removed, and at 3 seconds the blood
 * pool is shown.
 */
using System.Collections;
using UnityEngine;

public class MantisZombieDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public JointAngleCopyHumans jointAngleCopy;
    public MantisZombieJointStrengthControl jointStrengthControl;
    public GameObject hook1;
    public GameObject hook2;
    public GameObject piercer1;
    public GameObject piercer2;

    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator headAnimator;
    /// <summary>
    /// A body outside rigidBodyControl's set whose mass is also reset on death.
    /// </summary>
    public Rigidbody assRigidBody;

    /// <summary>
    /// The 23 hit objects, each destroyed as a whole GameObject on death.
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

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 700.0f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        Destroy(hook1);
        Destroy(hook2);
        Destroy(piercer1);
        Destroy(piercer2);
        // Destroys only that component and leaves its GameObject in place.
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
        Destroy(damageTaker22);
        Destroy(damageTaker23);

        // Layer 0 with time offset 0 starts each idle state from its beginning. The 0.2 cross-fade
        // has one second to blend before destroyAnimators removes these animators.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);

        jointStrengthControl.breakAllLimbs();

        // All three delays count from this call in scaled time, so masses and animators change
        // together at 1 s and the blood pool appears at 3 s.
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    /// <summary>
    /// After the wait, sets angular drag 50 on both spine bodies and fixed masses on the spine,
    /// head, limb and assRigidBody bodies, then recomputes the total.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.lowerSpineRigidBody.angularDrag = 50.0f;
        rigidBodyControl.upperSpineRigidBody.angularDrag = 50.0f;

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
        assRigidBody.mass = 0.5f;

        // Called last so the total is summed from the new masses rather than the old ones.
        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Removes the three Animator components after the wait; their GameObjects remain.
    /// </summary>
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
