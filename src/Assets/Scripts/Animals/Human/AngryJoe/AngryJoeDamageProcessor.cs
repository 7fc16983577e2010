/*
 * Tears down an AngryJoe on death. It lowers the alive count, frees the bat as a loose physics
 * object, removes the hit receivers and the pose copier, and breaks all limbs. After delays it
 * lightens the body, removes the animators and shows a blood pool. Health starts at 200.
 */
using UnityEngine;

public class AngryJoeDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public GameObject baseballBat;
    public GameObject baseballBatSound;
    public Animator legsAnimator, armsAnimator, headAnimator;
    /// <summary>
    /// The eleven hit-receiving objects; each is destroyed in processDeathExtra.
    /// </summary>
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6, damageTaker7, damageTaker8,
    damageTaker9, damageTaker10, damageTaker11;

    public JointAngleCopyHumans jointAngleCopy;

    public AngryJoeJointStrengthControl jointStrengthControl;
    
    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 200;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        //decouple baseball bat
        baseballBat.transform.parent = getAnimalScript().gameObject.transform;
        Rigidbody rb = baseballBat.AddComponent<Rigidbody>();
        rb.mass = 0.5f;
        rb.angularDrag = 0.5f;
        baseballBat.GetComponent<IWeapon>().enabled = true;
        Destroy(baseballBat.GetComponent<DamageInflicter>());
        baseballBat.tag = "Untagged";

        Destroy(baseballBatSound);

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
        // The extra arguments play each clip on layer 0 from its start, blending over 0.2 s.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);
        
        jointStrengthControl.breakAllLimbs();
        
        // Three coroutines run on this component: the mass change and animator removal after 1 s,
        // and the blood pool after 3 s.
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
        
    }

    private System.Collections.IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Heavy angular drag on the spine damps the corpse's rotation, and computeTotalMass sums
        // the new, lighter masses again.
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

    private System.Collections.IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
