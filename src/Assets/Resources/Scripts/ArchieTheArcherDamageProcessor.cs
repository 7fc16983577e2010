/*
 * Handles the archer's death: processDeathExtra decrements the shared alive count and detaches the
 * bow. It also destroys the joint angle copier and all twelve damage-taker objects, crossfades the
 * animators to idle and calls breakAllLimbs. Coroutines then finish the ragdoll. After one second
 * the body is lightened and the animators are destroyed, and after three seconds showBloodPool
 * runs.
 */
using System.Collections;
using UnityEngine;

public class ArchieTheArcherDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public Bow bow;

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
    public GameObject damageTaker12;

    public JointAngleCopyHumans jointAngleCopy;

    public ArchieTheArcherJointStrengthControl jointStrengthControl;  

    public override void startExtraProcessing ()
    {

    }

    public override void processDamageExtraExtra (float damage)
    {

    }

    public override float getDefaultInitHealth ()
    {
        return 100f;
    }

    public override void processDeathExtra ()
    {
        this.animalScript.decreaseAliveCount ();
        this.bow.detach ();

        Destroy (jointAngleCopy);
        Destroy (damageTaker1);
        Destroy (damageTaker2);
        Destroy (damageTaker3);
        Destroy (damageTaker4);
        Destroy (damageTaker5);
        Destroy (damageTaker6);
        Destroy (damageTaker7);
        Destroy (damageTaker8);
        Destroy (damageTaker9);
        Destroy (damageTaker10);
        Destroy (damageTaker11);
        Destroy (damageTaker12);

        // Layer 0 with normalized time 0 restarts each idle state from its beginning over 0.2
        // seconds. The animators are destroyed only a second later, so these crossfades have time
        // to play.
        this.legsAnimator.CrossFade ("LegsIdle", 0.2f, 0, 0f);
        this.armsAnimator.CrossFade ("ArmsIdle", 0.2f, 0, 0f);
        this.headAnimator.CrossFade ("HeadIdle", 0.2f, 0, 0f);

        this.jointStrengthControl.breakAllLimbs ();

        StartCoroutine (this.changeMass (1f));
        StartCoroutine (this.destroyAnimators (1f));
        StartCoroutine (this.showBloodPool (3f));
    }

    /// <summary>
    /// After the delay the trunk and head get mass 0.3, shins 0.1, feet 0.3, upper arms 0.1 and
    /// forearms 0.3, and both spine bodies get angular drag 50. computeTotalMass runs last so the
    /// total reflects the new masses.
    /// </summary>
    private IEnumerator changeMass (float waitTime)
    {
        yield return new WaitForSeconds (waitTime);

        this.rigidBodyControl.lowerSpineRigidBody.angularDrag = 50f;
        this.rigidBodyControl.upperSpineRigidBody.angularDrag = 50f;
        this.rigidBodyControl.lowerSpineRigidBody.mass = 0.3f;
        this.rigidBodyControl.upperSpineRigidBody.mass = 0.3f;
        this.rigidBodyControl.headRigidBody.mass = 0.3f;
        this.rigidBodyControl.tibiaRRigidBody.mass = 0.1f;
        this.rigidBodyControl.fibulaRRigidBody.mass = 0.1f;
        this.rigidBodyControl.footRRigidBody.mass = 0.3f;
        this.rigidBodyControl.tibiaLRigidBody.mass = 0.1f;
        this.rigidBodyControl.fibulaLRigidBody.mass = 0.1f;
        this.rigidBodyControl.footLRigidBody.mass = 0.3f;
        this.rigidBodyControl.upperArmRRigidBody.mass = 0.1f;
        this.rigidBodyControl.lowerArmRRigidBody.mass = 0.3f;
        this.rigidBodyControl.upperArmLRigidBody.mass = 0.1f;
        this.rigidBodyControl.lowerArmLRigidBody.mass = 0.3f;

        this.rigidBodyControl.computeTotalMass ();
    }

    private IEnumerator destroyAnimators (float waitTime)
    {
        yield return new WaitForSeconds (waitTime);

        Destroy (this.legsAnimator);
        Destroy (this.armsAnimator);
        Destroy (this.headAnimator);
    }
}
