using System.Collections;
using UnityEngine;

/// <summary>
/// Death handling for the Daeo: it releases control of the body and lets it settle into a ragdoll
/// pose.
/// </summary>
public class DaeoDamageProcessor : IDamageTakerProcessor {
    
    public DaeoRigidBodyControl rigidBodyControl;

    public Transform backSpineFallCOG;
    
    public Transform frontSpineFallCOG;

    public Animator frontLegsAnimator;
    
    public Animator backLegsAnimator;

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

    public GameObject jawBite;
    
    public DaeoJointAngleCopy jointAngleCopy;
    
    public DaeoJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing() {
        
    }

    public override void processDamageExtraExtra(float damage) {
        
    }

    public override float getDefaultInitHealth() {
        return 1000f;
    }

    /// <summary>
    /// Order matters. Decrement the count, move the centres of mass, destroy the joint copier (the
    /// component only), the jaw hook and the damage takers (whole objects, removed at the end of
    /// the frame). Then crossfade to Idle, break the joints, and after 1 s lighten the body and
    /// remove the animators. Must run once per death to keep the shared count balanced.
    /// </summary>
    public override void processDeathExtra() {
        animalScript.decreaseAliveCount();
        
        //we are setting the center of masses to the pose COG so ti will stay fine if the body will crash on the ground 
        rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
        rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;
        
        //disable the control over the joint angles by the copy manager
        Destroy(jointAngleCopy);
        
        //disable the hook
        Destroy(jawBite);
        
        //disable all the damageTakers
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
        
        //since the dinosaur is the dead mode, we could also get rid of the animator
        frontLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        // Layer 0, starting from normalized time 0, so Idle plays from its beginning over 0.2 s.
        backLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        headAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        
        //break all the joints to make the death pose more realistic
        jointStrengthControl.breakHeadNeckSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();
        
        //we also need to make the colliders follow the last dying pose - body will finish it's falling animation in less than a second
        StartCoroutine(changeMass(1f));
        
        // Also waits 1 s, so the Idle crossfade and the fall finish before the animators are
        // removed.
        StartCoroutine(disableAnimators(1f));

        StartCoroutine(showBloodPool(3f));
    }
    
    //changes the body parts masses to make all the limbs lighter than the body 
    private IEnumerator changeMass(float waitTime) {
        // After the wait, the spines stay heavy (back 5, front 3) while the limbs drop to 0.5.
        // Angular drag of 50 damps spinning, and computeTotalMass must run last so the totals
        // reflect the new masses.
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.backSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50f;
        
        rigidBodyControl.backSpineRigidBody.mass = 5f;
        rigidBodyControl.frontSpineRigidBody.mass = 3f;
        rigidBodyControl.neckRigidBody.mass = 0.5f;
        rigidBodyControl.headRigidBody.mass = 0.5f;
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
    
    //finally, disable all the animators to save CPU
    private IEnumerator disableAnimators(float waitTime) {
        // Destroying the Animator components earlier would cut the Idle crossfade short.
        yield return new WaitForSeconds(waitTime);
        
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);
    }
}
