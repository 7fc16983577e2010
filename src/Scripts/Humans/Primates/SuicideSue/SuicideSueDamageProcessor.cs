/*
 * Handles this primate's death. It lowers the alive count, then either turns on the explosion when
 * a claw hook is piercing or detaches both hooks as loose physics weapons. It then removes the
 * joint-angle copying and the eleven damage takers, fades the animators to idle and breaks all
 * limbs. It starts delayed steps: after 1 s it lightens the bodies if no hook is piercing and
 * removes the animators, and after 3 s it shows a blood pool.
 */
using System.Collections;
using UnityEngine;

public class SuicideSueDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public GameObject hook1, hook2;
    public ClawHook hook1Script, hook2Script;
    public Animator legsAnimator, armsAnimator, headAnimator;
    public GameObject explosionObject;
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6,
        damageTaker7, damageTaker8, damageTaker9, damageTaker10, damageTaker11;
    public JointAngleCopyHumans jointAngleCopy;
    public SuicideSueJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        // Starting health for this character.
        return 70;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        updateHealth(-1);

        if (hook1Script.isPiercing() || hook2Script.isPiercing())
        {
            explosionObject.SetActive(true);
        }
        else
        {
            // The hook scripts are removed, and the hooks are moved under the animal's root
            // object. Each gets its own 0.2 mass rigidbody and an enabled weapon component.
            Destroy(hook1Script);
            Destroy(hook2Script);

            hook1.transform.parent = getAnimalScript().gameObject.transform;
            hook2.transform.parent = getAnimalScript().gameObject.transform;

            Rigidbody hook1RigidBody = hook1.AddComponent<Rigidbody>();
            Rigidbody hook2RigidBody = hook2.AddComponent<Rigidbody>();

            hook1RigidBody.mass = 0.2f;
            hook2RigidBody.mass = 0.2f;

            hook1.GetComponent<IWeapon>().enabled = true;
            hook2.GetComponent<IWeapon>().enabled = true;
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

        // Layer 0, normalized time 0: each animator restarts its idle clip from the beginning.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);

        jointStrengthControl.breakAllLimbs();

        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Piercing is checked again after the delay. While either hook is piercing, the masses are
        // left unchanged.
        if (!hook1Script.isPiercing() && !hook2Script.isPiercing())
        {
            rigidBodyControl.lowerSpineRigidBody.angularDrag = 50f;
            rigidBodyControl.upperSpineRigidBody.angularDrag = 50f;

            rigidBodyControl.lowerSpineRigidBody.mass = 0.5f;
            rigidBodyControl.upperSpineRigidBody.mass = 0.5f;
            rigidBodyControl.headRigidBody.mass = 0.2f;

            rigidBodyControl.tibiaRRigidBody.mass = 0.1f;
            rigidBodyControl.fibulaRRigidBody.mass = 0.1f;
            rigidBodyControl.footRRigidBody.mass = 0.2f;
            rigidBodyControl.tibiaLRigidBody.mass = 0.1f;
            rigidBodyControl.fibulaLRigidBody.mass = 0.1f;
            rigidBodyControl.footLRigidBody.mass = 0.2f;

            rigidBodyControl.upperArmRRigidBody.mass = 0.1f;
            rigidBodyControl.lowerArmRRigidBody.mass = 0.2f;
            rigidBodyControl.upperArmLRigidBody.mass = 0.1f;
            rigidBodyControl.lowerArmLRigidBody.mass = 0.2f;

            // The total mass is recomputed after the individual masses change.
            rigidBodyControl.computeTotalMass();
        }
    }

    /// <summary>
    /// One second after death the animators are removed, leaving the body to joints and physics.
    /// </summary>
    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
