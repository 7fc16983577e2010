/*
 * Handles the flying bug's death; the start and per-hit hooks do nothing, and default health is
 * 300. On death it decrements the alive count, removes the hit objects and pose copying, fades
 * three animators toward idle and turns every joint limp. Timed coroutines then lighten the
 * bodies, remove the animators and show a blood pool.
 */
using System.Collections;
using UnityEngine;

public class FlyingBugDamageProcessor : IDamageTakerProcessor {

    public FlyingBugRigidBodyControl rigidBodyControl;
    public FlyingBugJointAngleCopy jointAngleCopy;
    public FlyingBugTentacleAngleCopy tentacleAngleCopy;
    public FlyingBugJointStrengthControl jointStrengthControl;

    public Animator fistAnimator;
    public Animator wingsAnimator;
    public Animator headAnimator;

    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;

    public ClawHook claw1;

    public override void startExtraProcessing() {
    }

    public override void processDamageExtraExtra(float damage) {
    }

    public override float getDefaultInitHealth() {
        return 300;
    }

    /// <summary>
    /// The angle-copy components are destroyed before the drives drop, so the joints stop following
    /// the animated poses once the destroys take effect. Destroy on claw1 removes only the ClawHook
    /// component, while each damageTaker field names a whole GameObject that is removed.
    /// </summary>
    public override void processDeathExtra() {
        animalScript.decreaseAliveCount();
        Destroy(this.claw1);
        Destroy(this.jointAngleCopy);
        Destroy(this.tentacleAngleCopy);
        Destroy(this.damageTaker1);
        Destroy(this.damageTaker2);
        Destroy(this.damageTaker3);
        Destroy(this.damageTaker4);
        Destroy(this.damageTaker5);
        Destroy(this.damageTaker6);
        Destroy(this.damageTaker7);
        fistAnimator.CrossFade("FistIdle", 0.2f, 0, 0f);
        wingsAnimator.CrossFade("WingsIdle", 0.2f, 0, 0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
        jointStrengthControl.breakAllLimbs();
        // These coroutines run on this component, so they stop if it or its GameObject is
        // destroyed or disabled before their delays elapse.
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    /// <summary>
    /// After the delay, sets each body to a fixed dead mass, then calls computeTotalMass, which
    /// keeps the old total in previousMass. The new total is 4.6: wings 2.0, spines 2.0, neck 0.1,
    /// head 0.5.
    /// </summary>
    IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.wing1AL.mass = 0.1f;
        rigidBodyControl.wing1BL.mass = 0.1f;
        rigidBodyControl.wing2AL.mass = 0.3f;
        rigidBodyControl.wing2BL.mass = 0.1f;
        rigidBodyControl.wing3AL.mass = 0.1f;
        rigidBodyControl.wing3BL.mass = 0.3f;
        rigidBodyControl.wing1AR.mass = 0.1f;
        rigidBodyControl.wing1BR.mass = 0.1f;
        rigidBodyControl.wing2AR.mass = 0.3f;
        rigidBodyControl.wing2BR.mass = 0.1f;
        rigidBodyControl.wing3AR.mass = 0.1f;
        rigidBodyControl.wing3BR.mass = 0.3f;
        rigidBodyControl.frontSpine.mass = 0.5f;
        rigidBodyControl.back01Spine.mass = 0.5f;
        rigidBodyControl.backSpine.mass = 0.5f;
        rigidBodyControl.fistSpine.mass = 0.5f;
        rigidBodyControl.neck1.mass = 0.1f;
        rigidBodyControl.head.mass = 0.5f;
        this.rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        Destroy(fistAnimator);
        Destroy(wingsAnimator);
        Destroy(headAnimator);
    }
}
