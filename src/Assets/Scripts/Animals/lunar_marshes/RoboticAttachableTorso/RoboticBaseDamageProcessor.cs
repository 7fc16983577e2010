/*
 * Handles death for a robotic legged body. It removes the animal's control components and hit
 * colliders and weakens the leg joints. Over the next seconds it lightens the body parts and
 * removes the legs animator. Damage needs no extra handling here. startExtraProcessing must run
 * before death, because it builds the weak drive given to the legs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoboticBaseDamageProcessor : IDamageTakerProcessor
{
    public float defaultInitHealth;

    public TheropodBaseRigidBodyControl rigidBodyControl;
    public TheropodBaseJointAngleCopy jointAngleCopy;

    public Animator legsAnimator;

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

    /// <summary>
    /// Weak leg drive (spring 20, damper 2) that lets the legs go limp.
    /// </summary>
    private JointDrive deadJoint;

    public override void startExtraProcessing()
    {
        deadJoint = new JointDrive
        {
            maximumForce = 10000000,
            positionSpring = 20,
            positionDamper = 2
        };
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return defaultInitHealth;
    }

    public override void processDeath()
    {
        // Once processDeathExtra has destroyed jointAngleCopy, Unity's null check is true from the
        // next frame on, so death is not processed twice.
        if (jointAngleCopy == null)
        {
            return;
        }

        IAnimal.removeFromAnimalRegister(getAnimalScript());

        // Attached weapons are deactivated and are detached if the main script's death flag is
        // set.
        animalScript.rigidBodyControlScript.deactivateAttachedWeapons(animalScript.pathFindingScript.getMainScript().getDetachWeaponsArmorOnDeathFlag());

        Destroy(pathFinder);
        Destroy(animalScript);
        Destroy(enemySearcher);

        // animalScript can still be read here because Destroy takes effect only at the end of the
        // frame.
        Destroy(animalScript.animalInfo.GetComponent<Collider>());
        Destroy(animalScript.animalInfo);

        processDeathExtra();
    }

    public override void processDeathExtra()
    {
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

        // Destroy(jointAngleCopy) is also deferred, so this check still passes in the same frame
        // and the leg joints can be weakened.
        if (jointAngleCopy != null)
        {
            setJointStrength(jointAngleCopy.tibiaL);
            setJointStrength(jointAngleCopy.fibulaL);
            setJointStrength(jointAngleCopy.footL1);
            setJointStrength(jointAngleCopy.footL2);
            setJointStrength(jointAngleCopy.tibiaR);
            setJointStrength(jointAngleCopy.fibulaR);
            setJointStrength(jointAngleCopy.footR1);
            setJointStrength(jointAngleCopy.footR2);
        }

        // These coroutines run on this processor, which is not destroyed here. After 1 s the body
        // masses drop to fixed small values and the legs animator is removed.
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.backSpineRigidBody.mass = 2f;

        rigidBodyControl.tibiaLRigidBody.mass = 0.3f;

        rigidBodyControl.fibulaLRigidBody.mass = 0.3f;

        rigidBodyControl.footL1RigidBody.mass = 0.3f;

        rigidBodyControl.footL2RigidBody.mass = 1f;

        rigidBodyControl.tibiaRRigidBody.mass = 0.3f;

        rigidBodyControl.fibulaRRigidBody.mass = 0.3f;

        rigidBodyControl.footR1RigidBody.mass = 0.3f;

        rigidBodyControl.footR2RigidBody.mass = 1f;
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
    }

    /// <summary>
    /// Both angular drives receive the same weak deadJoint settings.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint)
    {
        joint.angularXDrive = deadJoint;
        joint.angularYZDrive = deadJoint;
    }
}
