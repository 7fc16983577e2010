/*
 * Handles the rhino's death as a timed sequence. First, at once, it lowers the alive count,
 * removes the horn, the angle copier and the damage takers, settles the animators to Idle and goes
 * limp at all joints. After 1 second it lowers the body part masses and removes the animators.
 * After 3 seconds a blood pool follows. The coroutines run in parallel from the same call, so the
 * timings count from death, not from each other.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class RhinoDamageProcessor : IDamageTakerProcessor
{

   public RhinoJointStrengthControl jointStrengthControl;

    public QuadripedRigidBodyControl rigidBodyControl;

    public JointAngleCopy jointAngleCopy;

    public Transform backSpineFallCOG;
    public Transform frontSpineFallCOG;

    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;

    public Animator headAnimator;

    public GameObject hornPierce;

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

    public override void startExtraProcessing()
    {
         
    }

    public override void processDamageExtraExtra(float damage)
    {
      

    }

    public override float getDefaultInitHealth()
    {

        // Fixed starting health; Rhino also scales fall damage by the value returned here.
        return 750;
    }

    public override void processDeathExtra()
    {

        // Called first, so the shared audio periods shrink as soon as a rhino dies.
        animalScript.decreaseAliveCount();

        Destroy(hornPierce);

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

        frontLegsAnimator.CrossFade("Idle", 0.2f);
        backLegsAnimator.CrossFade("Idle", 0.2f);
        headAnimator.CrossFade("Idle", 0.2f);

        // Breaking the joints sets their states to broken, so later restoreLimbsStrength calls
        // won't make the corpse stiff again.
        jointStrengthControl.breakHeadSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();

        StartCoroutine(changeMass(1));

        StartCoroutine(disableAnimators(1));

        StartCoroutine(showBloodPool(3)); 


    }

 

    private IEnumerator changeMass(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        // The rhino is treated as a light corpse: back spine 3, front spine 2, head 1, and each
        // tibia and fibula 0.5. computeTotalMass is called afterwards so the control script's
        // total reflects the new values.
        rigidBodyControl.backSpineRigidBody.mass = 3;
        rigidBodyControl.frontSpineRigidBody.mass = 2;
        rigidBodyControl.headRigidBody.mass = 1;
        rigidBodyControl.tibiaRFrontRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaLFrontRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaRBackRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRBackRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaLBackRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLBackRigidBody.mass = 0.5f;


        rigidBodyControl.computeTotalMass();


    }


    private IEnumerator disableAnimators(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        // Destroying the Animator components stops them from driving the bones, so the limp joints
        // alone shape the corpse from here on.
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);


    }


}
