/*
 * Drives a biped fighter through separate leg and arm animators. idle, walk and run set
 * activityMode and choose clips, and the process methods add balance, steering and run forces
 * while the body is stable. processFightState runs a chase-and-attack state machine on subState
 * and attackState. subState 1 turns the head to idle, 2 runs at the nearest enemy's damage point,
 * and 3 closes in at a walk and picks an attack. 4 to 6 are timed swings that end with a
 * right-palm pull, and 7 backs up and then charges with two piercers. Each attack times its steps
 * with timeInState and hands control back to subState 3.
 */
using System;
using UnityEngine;

public class MinotaurNew : GenericAnimal {
    /// <summary>
    /// Static, so every instance shares it; only the increase and decrease overrides below change
    /// it.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// Step within the current attack. subState 3 sets it to 1 each time it picks an attack, and
    /// the chosen branch then advances it.
    /// </summary>
    private int attackState;

    /// <summary>
    /// Seconds spent in the current attack step, built from Time.deltaTime and reset at each step
    /// change.
    /// </summary>
    private float timeInState;

    /// <summary>
    /// Horizontal distance to the target, refreshed at the top of each fight pass before any
    /// subState branch reads it.
    /// </summary>
    private float distanceToTarget2D;

    private float nextTimeToHit;

    public MinotaurNewJointStrengthControl jointStrengthControl;

    public Animator legsAnimator;

    public Animator armsAnimator;

    public Rigidbody footLRigiBody;

    public Rigidbody footRRigiBody;

    public Rigidbody palmRRigiBody;

    public Transform palmRPullPos;

    public Collider piercer1Coll;

    public Collider piercer2Coll;

    public ClawHook piercer1;

    public ClawHook piercer2;

    public SwordOnHand damageInflicter;

    public Rigidbody lowerSpineRigidBody;

    public Rigidbody upperSpineRigidBody;

    /// <summary>
    /// Name of the last clip sent to the legs animator. It starts empty, so the first request
    /// always plays.
    /// </summary>
    private string legsAnimation = "";

    private string armsAnimation = "";

    protected override void extraStartProcessing() {
        // Raises the cap above Unity's default of 7 rad/s so that large spine forces and torques,
        // such as the spin in subState 6, can turn the spine faster.
        lowerSpineRigidBody.maxAngularVelocity = 50f;
        upperSpineRigidBody.maxAngularVelocity = 50f;
        damageInflicter.overrideTimeBetweenDoSound(0.6f);
        damageInflicter.overrideTimeBetweenDoDamage(0.6f);
    }

    protected override void extraFixedUpdateProcessing() {
    }

    protected override void processIdling() {
        // When either stability check fails, the balance and movement forces are skipped for that
        // pass. checkBalance below still runs every pass with the same 0.4 thresholds.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(5000f, 5000f, 7f, 7f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000f, 7f, 1.5f, 2f);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(5000f, 5000f, 10f, 10f);
            direction(1000f, 7f);
            applyRunForces(300f, 100f, 2f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000f, 7f, 1.5f, 2f);
    }

    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(5000f, 5000f, 10f, 10f);
            direction(1500f, 10f);
            // Uses larger values than walking: direction 1500/10 against 1000/7, and run forces
            // 800/500/6.5 against 300/100/2. The charge in subState 7 reuses these same steering
            // and run values.
            applyRunForces(800f, 500f, 6.5f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000f, 7f, 1.5f, 2f);
    }

    protected override void processAttacking() {
    }

    public override void idle() {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1f);
        armsAnimatorPlay("ArmsIdle", 0.3f, 1f);
    }

    public override void walk() {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1f);
        armsAnimatorPlay("ArmsWalk", 0.3f, 1f);
    }

    public override void run() {
        activityMode = ActivityMode.RUN;
        // The legs clip plays at speed 1.7. The charge in subState 7 asks for the same clip at
        // speed 6, which only takes effect because a different clip is requested in between.
        legsAnimatorPlay("LegsRun2", 0.3f, 1.7f);
        armsAnimatorPlay("ArmsRun", 0.3f, 1f);
    }

    protected override void processFightState() {
        // Losing the closest enemy goes to the final else branch, which resets the whole fight.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position,
                motionTarget.position);
            // Resets to normal strength at the start of every pass; attack branches below set
            // attack strength again on each pass that needs it.
            jointStrengthControl.setJointNormalStrength();
            if (subState == 1) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                subState = 2;
            } else if (subState == 2) {
                run();
                // Walking range is entered below 2.5 but left only above 3.5 in subState 3. In
                // that band neither switch fires: at 3.0 a running fighter keeps running and a
                // walking one keeps walking.
                if (distanceToTarget2D < 2.5f) {
                    subState = 3;
                }
            } else if (subState == 3) {
                walk();
                // An attack starts only once level time passes nextTimeToHit. attackState 1 makes
                // the chosen branch run its setup step on the next pass.
                if (Time.timeSinceLevelLoad > nextTimeToHit) {
                    attackState = 1;
                    // Against an enemy lighter than 80, a roll above 0.7 picks the charge.
                    // Otherwise a second roll picks the swing: 0.5 gives 4, 0.7 gives 5 and 0.9
                    // gives 6.
                    if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 80f &&
                        Util.rand(0f, 1f) > 0.7f) {
                        subState = 7;
                    } else {
                        float a = Util.rand(0f, 1f);
                        if (a < 0.6f) {
                            subState = 4;
                        } else if (a < 0.8f) {
                            subState = 5;
                        } else {
                            subState = 6;
                        }
                    }
                }

                // This check runs after the attack choice in the same pass, so a target beyond 3.5
                // overrides any attack just chosen and the chase resumes.
                if (distanceToTarget2D > 3.5f) {
                    subState = 2;
                }
            } else if (subState == 4) {
                // Swing timeline: setup on the first pass, then attack strength with strong
                // steering. After 0.3 s both feet are pushed down by 1000 each, after 0.5 s the
                // palm pull starts, and after 0.8 s control returns to subState 3.
                if (attackState == 1) {
                    armsAnimatorPlay("ArmsHit", 0.2f, 1f);
                    timeInState = 0f;
                    attackState = 2;
                } else if (attackState == 2) {
                    jointStrengthControl.setJointAttackStrength();
                    balancing(5000f, 5000f, 10f, 10f);
                    direction(3000f, 10f);
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.3f) {
                        direction(2500f, 10f);
                        footLRigiBody.AddForce(new Vector3(0f, -1000f, 0f));
                        footRRigiBody.AddForce(new Vector3(0f, -1000f, 0f));
                    }

                    if (timeInState > 0.5f) {
                        // Runs after setJointAttackStrength in the same pass, so from 0.5 s on
                        // each pass ends at normal strength.
                        jointStrengthControl.setJointNormalStrength();
                        Vector3 a2 =
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() -
                                              palmRPullPos.position);
                        // Keeps the horizontal part of the normalized aim and forces the vertical
                        // part to -1 without renormalizing, so the pull always pushes down by
                        // 2000. Example: a level target straight along x gives (1, 0, 0), which
                        // becomes (1, -1, 0) and a force of (2000, -2000, 0).
                        a2 = new Vector3(a2.x, -1f, a2.z);
                        palmRRigiBody.AddForceAtPosition(a2 * 2000f, palmRPullPos.position);
                    }

                    if (timeInState > 0.8f) {
                        subState = 3;
                    }
                }
            } else if (subState == 5) {
                if (attackState == 1) {
                    // idle() sets the activity mode and the idle clips, but the jump and ArmsHit2
                    // requests straight after replace both clips in the same pass.
                    idle();
                    legsAnimatorPlay("LegsJump", 0.2f, 1f);
                    armsAnimatorPlay("ArmsHit2", 0.2f, 1f);
                    timeInState = 0f;
                    attackState = 2;
                } else if (attackState == 2) {
                    jointStrengthControl.setJointAttackStrength();
                    balancing(5000f, 5000f, 10f, 10f);
                    applyRunForces(1400f, 800f, 5f);
                    direction(3000f, 10f);
                    timeInState += Time.deltaTime;
                    // From 0.7 s the lower spine and both feet are pulled down by 4000 each. The
                    // palm pull starts at 0.9 s and the attack ends after 1.7 s.
                    if (timeInState > 0.7f) {
                        lowerSpineRigidBody.AddForce(new Vector3(0f, -4000f, 0f));
                        footLRigiBody.AddForce(new Vector3(0f, -4000f, 0f));
                        footRRigiBody.AddForce(new Vector3(0f, -4000f, 0f));
                    }

                    if (timeInState > 0.9f) {
                        jointStrengthControl.setJointNormalStrength();
                        Vector3 v =
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() -
                                              palmRPullPos.position);
                        v = new Vector3(v.x, -1f, v.z);
                        palmRRigiBody.AddForceAtPosition(v * 2000f, palmRPullPos.position);
                    }

                    if (timeInState > 1.7f) {
                        subState = 3;
                    }
                }
            } else if (subState == 6) {
                if (attackState == 1) {
                    idle();
                    legsAnimatorPlay("LegsJump", 0.1f, 1f);
                    armsAnimatorPlay("ArmsHit3", 0.1f, 1f);
                    timeInState = 0f;
                    attackState = 2;
                } else if (attackState == 2) {
                    jointStrengthControl.setJointAttackStrength();
                    balancing(5000f, 5000f, 10f, 10f);
                    applyRunForces(1400f, 800f, 5f);
                    timeInState += Time.deltaTime;
                    // For the first 0.7 s the lower spine is spun about the vertical axis with no
                    // steering. After that, steering and the 4000 downward forces take over.
                    if (timeInState < 0.7f) {
                        lowerSpineRigidBody.AddTorque(new Vector3(0f, 12000f, 0f));
                    } else {
                        direction(3000f, 10f);
                        lowerSpineRigidBody.AddForce(new Vector3(0f, -4000f, 0f));
                        footLRigiBody.AddForce(new Vector3(0f, -4000f, 0f));
                        footRRigiBody.AddForce(new Vector3(0f, -4000f, 0f));
                    }

                    if (timeInState > 0.9f) {
                        jointStrengthControl.setJointNormalStrength();
                        Vector3 v2 =
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() -
                                              palmRPullPos.position);
                        v2 = new Vector3(v2.x, -1f, v2.z);
                        palmRRigiBody.AddForceAtPosition(v2 * 2000f, palmRPullPos.position);
                    }

                    if (timeInState > 1.7f) {
                        subState = 3;
                    }
                }
            } else if (subState == 7) {
                // Set on every pass of the charge, overriding the normal strength set at the top
                // of the pass.
                jointStrengthControl.setJointAttackStrength();
                if (attackState == 1) {
                    legsAnimatorPlay("LegsRunBackwards", 0.3f, 3f);
                    armsAnimatorPlay("ArmsHeadsDown", 0.3f, 1f);
                    timeInState = 0f;
                    attackState = 2;
                } else if (attackState == 2) {
                    // Pushes the lower spine against its facing while the backwards clip plays at
                    // triple speed for 1.5 s.
                    lowerSpineRigidBody.AddForce(forwardDirection() * -500f);
                    timeInState += Time.deltaTime;
                    if (timeInState > 1.5f) {
                        legsAnimatorPlay("LegsRun2", 0.3f, 6f);
                        // The piercer colliders are on only during the charge and the hold. Every
                        // way out of subState 7, and the no-enemy reset, turns them off.
                        piercer1Coll.enabled = true;
                        piercer2Coll.enabled = true;
                        timeInState = 0f;
                        attackState = 3;
                    }
                } else if (attackState == 3) {
                    direction(1500f, 10f);
                    applyRunForces(800f, 500f, 6.5f);
                    timeInState += Time.deltaTime;
                    // The charge gives up after 4 s without a hit.
                    if (timeInState > 4f) {
                        piercer1Coll.enabled = false;
                        piercer2Coll.enabled = false;
                        subState = 3;
                    }

                    // If either piercer is holding a target, the charge run ends and the lift
                    // begins.
                    if (piercer1.isPiercing() || piercer2.isPiercing()) {
                        attackState = 4;
                    }
                } else if (attackState == 4) {
                    armsAnimatorPlay("ArmsHeadsUp", 0.1f, 1f);
                    timeInState = 0f;
                    attackState = 5;
                } else if (attackState == 5) {
                    timeInState += Time.deltaTime;
                    // After 0.4 s of the heads-up clip, each piercer still holding an animal deals
                    // 200 times the damage multiplier and releases it. With a multiplier of 1.5
                    // that is 300 per pierced animal.
                    if (timeInState > 0.4f) {
                        if (piercer1.isPiercing()) {
                            piercer1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(200f *
                                getPropsOverride().getDamageMultiplier());
                            piercer1.stopPiercing();
                        }

                        if (piercer2.isPiercing()) {
                            piercer2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(200f *
                                getPropsOverride().getDamageMultiplier());
                            piercer2.stopPiercing();
                        }

                        timeInState = 0f;
                        attackState = 6;
                    }
                } else if (attackState == 6) {
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.5f) {
                        piercer1Coll.enabled = false;
                        piercer2Coll.enabled = false;
                        subState = 3;
                    }
                }
            }
        } else {
            // Reset when no enemy remains: colliders off, normal strength, and subState back to 1
            // so the next fight starts with the head reset. mode is then handed to
            // defaultIdleState.
            piercer1Coll.enabled = false;
            piercer2Coll.enabled = false;
            jointStrengthControl.setJointNormalStrength();
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Does nothing when asked for the clip already requested, so walk() and run() can be called
    /// every pass without restarting the crossfade. A new speed for the same clip is ignored as
    /// well.
    /// </summary>
    private void legsAnimatorPlay(string anim, float crossPhade, float speed) {
        if (legsAnimation != anim) {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    private void armsAnimatorPlay(string anim, float crossPhade, float speed) {
        if (armsAnimation != anim) {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    public override float minWonderDistance() {
        return 4f;
    }

    public override float maxWonderDistance() {
        return 7f;
    }

    public override float minTimeTillHeadTurn() {
        return 2f;
    }

    public override float maxTimeTillHeadTurn() {
        return 4f;
    }

    public override float headTurnAnimPhade() {
        return 0.5f;
    }

    public override float targetReachedDistance() {
        return 0.5f;
    }

    public override float walkAgainDistance() {
        return 3f;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 1f;
    }

    /// <summary>
    /// Scales with the props override; a scale of 2 gives 10.
    /// </summary>
    protected override float heightConsideredOffGround() {
        return 5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount() {
        aliveCount++;
    }

    public override void decreaseAliveCount() {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float getPrice() {
        return 120f;
    }

    public override int getPrefabIndex() {
        return 111;
    }
}
