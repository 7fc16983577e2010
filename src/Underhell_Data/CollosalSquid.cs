/*
 * Drives an aquatic creature derived from Aquatic: each movement mode applies its own balancing,
 * steering and thrust, and the fight state runs three timed attacks. processFightState is the
 * driver. Each time it is called it points motionTarget at the closest enemy damage point and
 * picks swim or attack animation by distance. It then steps two tentacle lunge state machines,
 * with per-tentacle timers passed by ref, followed by a tail swipe whose coroutines raise and
 * later reset the damage multipliers. The eight tentacle animators are cross-faded together, and
 * only when the requested clip changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollosalSquid : Aquatic {

    /// <summary>
    /// deactivateTail sets all eight multipliers to 0 and activateTail sets them to 10 times the
    /// props damage multiplier, so they only carry the tail-swipe value during that window.
    /// </summary>
    public DamageInflicter inflicter1;
    public DamageInflicter inflicter2;
    public DamageInflicter inflicter3;
    public DamageInflicter inflicter4;
    public DamageInflicter inflicter5;
    public DamageInflicter inflicter6;
    public DamageInflicter inflicter7;
    public DamageInflicter inflicter8;
    /// <summary>
    /// Shown together with the inflicter window opened by activateTail and hidden again by
    /// deactivateTail.
    /// </summary>
    public GameObject soundTrigger1;
    public GameObject soundTrigger2;
    public GameObject soundTrigger3;
    public GameObject soundTrigger4;

    public Animator backAnimator;
    public Animator tenc1Animator;
    public Animator tenc2Animator;
    public Animator tenc3Animator;
    public Animator tenc4Animator;
    public Animator tenc5Animator;
    public Animator tenc6Animator;
    public Animator tenc7Animator;
    public Animator tenc8Animator;
    /// <summary>
    /// Only these two tentacles receive pull forces; each one is paired with the matching pullNPos,
    /// pullNRef, timer fields and jawBiteN.
    /// </summary>
    public Rigidbody tencRigidbody1;
    public Rigidbody tencRigidbody2;
    public ClawHook jawBite1;
    public ClawHook jawBite2;
    /// <summary>
    /// pullPos is where force is applied on the tentacle body; pullRef is the origin of the force
    /// direction.
    /// </summary>
    public Transform pull1Pos;
    public Transform pull1Ref;
    public Transform pull2Pos;
    public Transform pull2Ref;
    /// <summary>
    /// While a jaw is piercing, its tentacle is pulled toward this transform rather than toward the
    /// enemy.
    /// </summary>
    public Transform pullTarget;
    public CollosalSquidJointStrengthControl jointStrengthControl;
    private float distanceToEnemy;
    /// <summary>
    /// 1 means ready to swipe and 2 means the swipe torque is being applied.
    /// </summary>
    private int tailState = 1;
    private float timeTillNextTailAttack;
    private float timeInTailState;
    /// <summary>
    /// Tentacle state: 1 waiting for cooldown and range, 2 lunging toward the enemy, 1000 holding a
    /// bite.
    /// </summary>
    private int attackState1 = 1;
    private int attackState2 = 1;
    private float timeInState1;
    private float timeInState2;
    private float nextTimeCanHit1;
    private float nextTimeCanHit2;
    /// <summary>
    /// Starts empty so the first setTencAnimation call always cross-fades.
    /// </summary>
    private string currentTencAnimation = "";
    
    protected override void extraStartProcessing() {
        // Raised above Unity's default limit of 7 rad/s, so the large torque from tailAttack can
        // spin the body faster.
        this.mainRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing() {}

    protected override void turnOnAIExtra() {
        // The first tail swipe cannot happen until 4 to 10 seconds after the AI is turned on.
        this.timeTillNextTailAttack = Time.timeSinceLevelLoad + Util.rand(4f, 10f);
    }

    /// <summary>
    /// Idling keeps the body balanced, and adds forward run forces only while the AI is on.
    /// </summary>
    protected override void processIdling() {
        this.balancing(0, 3000, 0, 5);
        if (this.isAIOn) {
            this.applyRunForces(1500, 1500, 1.7f);
        }
    }

    protected override void processWalking() {
        this.balancing(0, 3000, 0, 5);
        this.direction(5000, 2.5f, 1500, 2);
        this.applyRunForces(5000, 5000, 3.1f);
    }

    protected override void processRunning() {
        this.balancing(0, 5000, 0, 8);
        this.direction(10000, 4, 3000, 2.5f);
        this.applyRunForces(10000, 10000, 7.6f);
    }

    /// <summary>
    /// Steers like running but applies no run forces.
    /// </summary>
    protected override void processAttacking() {
        this.balancing(0, 5000, 0, 8);
        this.direction(10000, 4, 3000, 2.5f);
    }

    /// <summary>
    /// Play is only issued when the base layer is not already in the requested state.
    /// </summary>
    public override void idle() {
        this.activityMode = ActivityMode.IDLE;
        if (!this.backAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
            this.backAnimator.Play("Idle");
        }
    }

    public override void swim() {
        this.activityMode = ActivityMode.WALK;
        if (!this.backAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimSlow")) {
            this.backAnimator.Play("SwimSlow");
        }
    }

    public void swimFast() {
        this.activityMode = ActivityMode.RUN;
        if (!this.backAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimFast")) {
            this.backAnimator.Play("SwimFast");
        }
    }

    /// <summary>
    /// Uses the same SwimFast clip as swimFast and differs only in the activity mode it sets.
    /// </summary>
    public void attack() {
        this.activityMode = ActivityMode.ATTACK;
        if (!this.backAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimFast")) {
            this.backAnimator.Play("SwimFast");
        }
    }

    protected override void processFightState() {
        if (this.enemySearcher.getClosestEnemy() != null) {
            this.motionTarget.position = this.enemySearcher.getClosestDamagePointPosition();
            // Distance is measured from the main body, not from a tentacle. Example: at 4 the
            // creature swims fast (4 > 3) and its tentacles play TencAttack (4 < 6).
            this.distanceToEnemy = Vector3.Distance(this.mainRigidBody.position, this.enemySearcher.getClosestDamagePointPosition());
            // Other subState values do nothing while an enemy exists.
            if (this.subState == 1) {
                // Strength is restored on every call, so the attack strength set below lasts only
                // while the enemy stays under 6.
                this.jointStrengthControl.restoreLimbsStrength();
                if (this.distanceToEnemy > 3) {
                    this.swimFast();
                } else {
                    this.attack();
                }
                if (this.distanceToEnemy < 6) {
                    this.jointStrengthControl.setTentacleAttackStrength();
                    this.setTencAnimation("TencAttack", 0.5f);
                } else {
                    this.setTencAnimation("TencIdle", 0.5f);
                }
                this.tentacleAttack(
                    tencRigidbody1,
                    pull1Pos,
                    pull1Ref,
                    ref timeInState1,
                    ref nextTimeCanHit1,
                    ref attackState1,
                    jawBite1
                );
                // The second tentacle runs the same machine with its own timers, so the two lunge
                // independently.
                this.tentacleAttack(
                    tencRigidbody2,
                    pull2Pos,
                    pull2Ref,
                    ref timeInState2,
                    ref nextTimeCanHit2,
                    ref attackState2,
                    jawBite2
                );
                this.tailAttack();
            }
        } else {
            //turn off attack
            this.subState = 1;
            this.mode = this.defaultIdleState;
            this.jointStrengthControl.restoreLimbsStrength();
            this.setTencAnimation("TencIdle", 0.5f);
        }
    }

    /// <summary>
    /// Swipes only start within 6 of the enemy, once the randomized cooldown has passed.
    /// </summary>
    private void tailAttack() {
        if (this.tailState == 1) {
            if (Time.timeSinceLevelLoad > this.timeTillNextTailAttack && this.distanceToEnemy < 6) {
                // The cooldown of 7 to 11 seconds counts from the start of this swipe.
                this.timeTillNextTailAttack = Time.timeSinceLevelLoad + Util.rand(7f, 11f);
                // This stops every coroutine on this component, including any pending tail
                // activate or deactivate.
                this.StopAllCoroutines();
                // The damage window opens 0.2 s after the swipe starts and closes at 1 s. The
                // torque in state 2 lasts only about 0.6 s.
                this.StartCoroutine(this.activateTail(0.2f));
                this.StartCoroutine(this.deactivateTail(1f));
                this.timeInTailState = 0;
                this.tailState = 2;
            }
        } else if (this.tailState == 2) {
            // The torque acts about the body's local X axis and is added on every call in state 2.
            this.mainRigidBody.AddRelativeTorque(new Vector3(250000, 0, 0));
            this.timeInTailState += Time.deltaTime;
            if (this.timeInTailState > 0.6f) {
                this.tailState = 1;
            }
        }
    }

    private IEnumerator activateTail(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // Example: a props multiplier of 1.5 gives each inflicter 15.
        this.inflicter1.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter2.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter3.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter4.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter5.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter6.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter7.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.inflicter8.damageMultiplier = 10 * this.getPropsOverride().getDamageMultiplier();
        this.soundTrigger1.SetActive(true);
        this.soundTrigger2.SetActive(true);
        this.soundTrigger3.SetActive(true);
        this.soundTrigger4.SetActive(true);
    }

    private IEnumerator deactivateTail(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        this.inflicter1.damageMultiplier = 0;
        this.inflicter2.damageMultiplier = 0;
        this.inflicter3.damageMultiplier = 0;
        this.inflicter4.damageMultiplier = 0;
        this.inflicter5.damageMultiplier = 0;
        this.inflicter6.damageMultiplier = 0;
        this.inflicter7.damageMultiplier = 0;
        this.inflicter8.damageMultiplier = 0;
        this.soundTrigger1.SetActive(false);
        this.soundTrigger2.SetActive(false);
        this.soundTrigger3.SetActive(false);
        this.soundTrigger4.SetActive(false);
    }

    /// <summary>
    /// One method serves both tentacles because each tentacle's state, timer and cooldown are
    /// passed by ref.
    /// </summary>
    private void tentacleAttack(
        Rigidbody tencRigidBody, 
        Transform pullPos,
        Transform pullRef,
        ref float timeInState,
        ref float nextTimeCanHit,
        ref int attackState,
        ClawHook jawBite
    ) {
        if (attackState == 1) {
            // The cooldown is set when the lunge begins, so the next lunge starts at least 2 to 3
            // seconds after this one starts.
            if (Time.timeSinceLevelLoad > nextTimeCanHit && distanceToEnemy < 10) {
                nextTimeCanHit = Time.timeSinceLevelLoad + Util.rand(2f, 3f);
                timeInState = 0;
                attackState = 2;
            }
        } else if (attackState == 2) {
            // A force of 2000 along the unit vector from pullRef to the enemy's damage point,
            // applied at pullPos, so it both pushes and twists the tentacle.
            tencRigidBody.AddForceAtPosition(
                Vector3.Normalize(this.enemySearcher.getClosestDamagePointPosition() - pullRef.position) * 2000,
                pullPos.position
            );
            timeInState += Time.deltaTime;
            // A lunge ends after about 0.4 s of accumulated deltaTime.
            if (timeInState > 0.4f) {
                attackState = 1;
            }
        }
        // The bite is checked after the lunge step on every call, so a bite in state 1 or 2
        // switches to 1000 at once. The < 1000 guard stops re-entry, and the holding force starts
        // on the next call. In state 1000 the branches above do nothing.
        if (jawBite.isPiercing() && attackState < 1000) {
            attackState = 1000;
        } else if (attackState == 1000) {
            tencRigidBody.AddForceAtPosition(
                Vector3.Normalize(this.pullTarget.position - pullRef.position) * 1000,
                pullPos.position
            );
            if (!jawBite.isPiercing()) {
                // After a bite is released, the cooldown counts from the moment of release.
                nextTimeCanHit = Time.timeSinceLevelLoad + Util.rand(2f, 3f);
                attackState = 1;
            }
        }
    }

    /// <summary>
    /// CrossFade takes phade as a transition length normalized to the current state. Each animator
    /// also gets a random start offset of 0 to 0.2 normalized time, so the eight tentacles do not
    /// move in lockstep.
    /// </summary>
    private void setTencAnimation(string animation, float phade) {
        // This runs on every fight call with the same name, so the guard prevents restarting the
        // cross-fade.
        if (this.currentTencAnimation != animation) {
            this.currentTencAnimation = animation;
            this.tenc1Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc2Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc3Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc4Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc5Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc6Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc7Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
            this.tenc8Animator.CrossFade(animation, phade, 0, Util.rand(0, 0.2f));
        }
    }

    /// <summary>
    /// Fixed tuning values returned to the base class: horizontal wander 6 to 12, vertical 0 to 4,
    /// with a wait of 8 to 12 between wanders.
    /// </summary>
    public override float minWonderHozDistance() {
        return 6;
    }

    public override float maxWonderHozDistance() {
        return 12;
    }

    public override float minWonderVerDistance() {
        return 0;
    }

    public override float maxWonderVerDistance() {
        return 4;
    }

    public override float minDistanceToGround() {
        return 5;
    }

    public override float escapeFromGroundMinDistance() {
        return 4;
    }

    public override float escapeFromGroundMaxDistance() {
        return 7;
    }

    public override float minTimeTillNextWonder() {
        return 8;
    }

    public override float maxTimeTillNextWonder() {
        return 12;
    }

    public override float targetReachedDistance() {
        return 2;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 2;
    }

    /// <summary>
    /// Very large compared with every other distance returned here.
    /// </summary>
    protected override float heightConsideredOffGround() {
        return 10000;
    }

    /// <summary>
    /// Both overrides are empty, so this creature changes no alive count through them.
    /// </summary>
    public override void increaseAliveCount() {}

    public override void decreaseAliveCount() {}

    public override float getPrice() {
        return 160;
    }

    public override int getPrefabIndex() {
        return 151;
    }

}
