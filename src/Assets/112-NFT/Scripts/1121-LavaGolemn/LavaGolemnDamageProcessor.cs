/*
 * Runs the death sequence for a body with 2000 starting health. On death it lowers the alive
 * count, removes the attack objects, the joint angle copier and all hit areas, slackens every limb
 * and fades the skin. It then starts three timed coroutines on this component: after one second
 * the body parts are torn from their joints and the explosion is shown, and after two seconds the
 * limb and spine bodies are made lighter and the leg, arm and head animators are removed. Damage
 * during life gets no handling here beyond the base class.
 */
using System.Collections;
using UnityEngine;

public class LavaGolemnDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// Provides breakAllLimbs, called at death, and detachBodyParts, called one second later in
    /// explode.
    /// </summary>
    public LavaGolemnJointStrengthControl jointStrengthControl;
    public PrimatesRigidBodyControl rigidBodyControl;
    public JointAngleCopyHumans jointAngleCopy;
    public GameObject explosion;
    public GameObject smotherHooker;
    public GameObject lavaRoller;
    public GameObject lavaRollerSparks;
    public GameObject puncher1;
    public GameObject puncher2;
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator headAnimator;
    public Animator skinAnimator;
    /// <summary>
    /// All 24 are destroyed in processDeathExtra, so a new one also needs its own Destroy call
    /// there.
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
    public GameObject damageTaker24;

    public override void startExtraProcessing()
    {
    }

    /// <summary>
    /// This override is empty, so each hit needs nothing beyond the base class handling.
    /// </summary>
    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 2000.0f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        Destroy(smotherHooker);
        Destroy(lavaRoller);
        Destroy(lavaRollerSparks);
        Destroy(puncher1);
        Destroy(puncher2);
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
        Destroy(damageTaker24);
        // Limbs are slackened at once, but the joints themselves remain until explode removes them
        // one second later.
        jointStrengthControl.breakAllLimbs();
        skinAnimator.CrossFade("SkinDying", 0.3f);
        // From here, explode runs at 1 s, and changeMass and destroyAnimators both run at 2 s.
        // WaitForSeconds uses scaled time, and all three stop if this component is destroyed
        // first.
        StartCoroutine(explode(1f));
        StartCoroutine(changeMass(2f));
        StartCoroutine(destroyAnimators(2f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Each of the fifteen bodies gets mass 2, so together they weigh 30 when computeTotalMass
        // runs below.
        rigidBodyControl.lowerSpineRigidBody.mass = 2.0f;
        rigidBodyControl.upperSpineRigidBody.mass = 2.0f;
        rigidBodyControl.headRigidBody.mass = 2.0f;
        rigidBodyControl.tibiaRRigidBody.mass = 2.0f;
        rigidBodyControl.fibulaRRigidBody.mass = 2.0f;
        rigidBodyControl.footRRigidBody.mass = 2.0f;
        rigidBodyControl.tibiaLRigidBody.mass = 2.0f;
        rigidBodyControl.fibulaLRigidBody.mass = 2.0f;
        rigidBodyControl.footLRigidBody.mass = 2.0f;
        rigidBodyControl.upperArmRRigidBody.mass = 2.0f;
        rigidBodyControl.lowerArmRRigidBody.mass = 2.0f;
        rigidBodyControl.handRRigidBody.mass = 2.0f;
        rigidBodyControl.upperArmLRigidBody.mass = 2.0f;
        rigidBodyControl.lowerArmLRigidBody.mass = 2.0f;
        rigidBodyControl.handLRigidBody.mass = 2.0f;
        // This is recomputed after every per-body change so the total reflects the new masses.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Animators are removed one second after the parts were detached.
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
    
    private IEnumerator explode(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Joints are destroyed before the explosion is activated in the same step.
        jointStrengthControl.detachBodyParts();
        explosion.SetActive(true);
        // The explosion is moved under the animal's root transform after it has been activated.
        explosion.transform.parent = animalScriptObject.transform;
    }
}
