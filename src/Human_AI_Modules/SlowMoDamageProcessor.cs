/*
 * On death, turns the SlowMo into a limp ragdoll and drops its shotgun as a loose physics object.
 * processDeathExtra lowers the alive count, reparents the gun and gives it a new Rigidbody,
 * removes joint copying and the eleven damage-taker objects, fades the animators to idle, and
 * breaks every limb. It then starts coroutines that, after 1 s, lighten the body parts and remove
 * the animators, and after 3 s show a blood pool. Starting health is 100.
 */
using System.Collections;
using UnityEngine;

public class SlowMoDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public GameObject shotGun;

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
    public JointAngleCopyHumans jointAngleCopy;
    public SlowMoJointStrengthControl jointStrengthControl;
    public override void startExtraProcessing()
    {
        //not used
    }

    public override void processDamageExtraExtra(float damage)
    {
        //not used
    }

    public override float getDefaultInitHealth()
    {
        return 100;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        //unparent shotgun and add rigidbody
        shotGun.transform.parent = getAnimalScript().gameObject.transform;
        Rigidbody shotGunRigidBody = shotGun.AddComponent<Rigidbody>();
        shotGunRigidBody.mass = 0.5f;
        shotGunRigidBody.angularDrag = 0.5f;
        shotGun.GetComponent<IWeapon>().enabled = true;
        // The Shotgun component is removed only after the IWeapon component is enabled.
        Destroy(shotGun.GetComponent<Shotgun>());

        //destroy components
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

        //stop animation
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);

        //make it floppy
        jointStrengthControl.breakAllLimbs();

        //change mass
        StartCoroutine(changeMass(1));

        //destroy animators after animation is idle
        StartCoroutine(destroyAnimators(1));

        StartCoroutine(showBloodPool(3));
    }

    IEnumerator changeMass(float waitTime)
    {
        //wait for animation to stabalize
        yield return new WaitForSeconds(waitTime);

        // Angular drag of 50 strongly damps spine rotation, so the corpse settles instead of
        // spinning.
        rigidBodyControl.lowerSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.upperSpineRigidBody.angularDrag = 50f;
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

        // Recomputed after all the individual masses change, so the control's total matches the
        // new values.
        rigidBodyControl.computeTotalMass();
    }


    IEnumerator destroyAnimators(float waitTime)
    {
        //wait for animation to stabalize
        yield return new WaitForSeconds(waitTime);

        //destroy animators
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }

}
