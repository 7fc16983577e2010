/*
 * Controls a large two-legged creature that walks or runs toward a target and fights with a club:
 * it swings the club up close and throws it from farther away. Outside of combat, the idle, walk
 * and run handlers balance the body, steer it, push it forward while running and check its
 * balance. In combat, processFightState runs a state machine on subState (1 to 6). Substates 4 to
 * 6 drive the club through DamnedOgreClub, which blocks new actions until its ready flag comes
 * back. They also raise joint stiffness through DamnedOgreJointStrengthControl and apply physics
 * forces directly. The animation helpers only cross-fade when the requested clip changes, so it is
 * safe to call them every frame.
 */
using UnityEngine;

public class DamnedOgre : GenericAnimal
{
    public DamnedOgreJointStrengthControl jointStrengthControl;

    public Animator legsAnimator;
    public Animator armsAnimator;

    public DamnedOgreClub club;

    public Rigidbody footLRigiBody;
    public Rigidbody footRRigiBody;
    public Rigidbody upperArmLRigiBody;
    public Rigidbody palmRRigiBody;

    public Transform clubPullPos;

    /// <summary>
    /// Chosen once per creature between 25 and 27, so creatures do not all switch from running to
    /// fighting at the same range.
    /// </summary>
    float maxDistanceForThrow;
    
    /// <summary>
    /// Static, so one counter is shared by every creature of this type rather than kept per
    /// instance.
    /// </summary>
    static int aliveCount = 0;

    Vector3 clubHitDir;
    /// <summary>
    /// attackState and timeInState are the sub-steps and timer of the current swing or throw. They
    /// are reset to 1 and 0 whenever substate 3 starts an attack.
    /// </summary>
    int attackState;
    float timeInState;

    float distanceToTarget2D;

    float nextTimeToHit;
    float nextTimeToThrow;

    protected override void extraStartProcessing()
    {
        mainRigidBody.maxAngularVelocity = 50f;
        maxDistanceForThrow = Util.rand(25f, 27f);
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balance and steering forces are applied only while the body is stable within 0.4.
        // checkBalance runs every time, so recovery can happen even when the body is unstable.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(6000f, 6000f, 7f, 7f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000f, 5f, 2f, 3f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(8000f, 8000f, 10f, 10f);
            direction(2000f, 7f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000f, 5f, 2f, 3f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(8000f, 8000f, 10f, 10f);

            direction(3000f, 10f);
            applyRunForces(1200f, 600f, 4.9f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000f, 5f, 2f, 3f);
    }

    protected override void processAttacking()
    {
    }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1f);
        armsAnimatorPlay("ArmsIdle", 0.3f, 1);
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1f);
        armsAnimatorPlay("ArmsWalk", 0.3f, 1);
    }

    public void walkFight()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1f);
        armsAnimatorPlay("ArmsAttackStance", 0.3f, 1);
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 1.6f);
        armsAnimatorPlay("ArmsRun", 0.3f, 1f);
    }

    public void runFight()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 1.6f);
        armsAnimatorPlay("ArmsAttackStance", 0.3f, 1);
    }

    protected override void processFightState()
    {
        // The target point is refreshed every frame from the closest enemy. Losing the enemy drops
        // through to the else branch, which resets the machine.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

            // This is set every frame and overwritten later in the same frame by the attack
            // substates, so the body returns to normal stiffness as soon as an attack ends.
            jointStrengthControl.setJointNormalStrength();

            if (subState == 1)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                subState = 2;
            }
            else if (subState == 2)
            {
                runFight();
                // The two thresholds form a band. With maxDistanceForThrow at 26, the creature
                // starts fighting below 26 but only goes back to running above 27, so it does not
                // flicker between 2 and 3 at the boundary.
                if (distanceToTarget2D < maxDistanceForThrow)
                {
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                walkFight();

                // Attacks start only when the club is ready and the body is steadier than the 0.4
                // used for plain movement. Between 3 and 8 units nothing starts, and the creature
                // just keeps walking in.
                if (club.ready() && isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    if (distanceToTarget2D < 3f)
                    {
                        if (Time.timeSinceLevelLoad > nextTimeToHit)
                        {
                            // Each cooldown is 2 to 2.5 seconds from now. The melee and throw
                            // cooldowns are tracked separately.
                            nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(2f, 2.5f);
                            timeInState = 0;
                            attackState = 1;
                            // The melee substate comes from Util.rand(4, 5). Substates 4 and 5
                            // below are the two swing variants.
                            subState = Util.rand(4, 5);
                        }
                    }
                    else if (distanceToTarget2D > 8f)
                    {
                        if (Time.timeSinceLevelLoad > nextTimeToThrow)
                        {
                            nextTimeToThrow = Time.timeSinceLevelLoad + Util.rand(2f, 2.5f);
                            timeInState = 0;
                            attackState = 1;
                            subState = 6;
                        }
                    }
                }

                if (distanceToTarget2D > maxDistanceForThrow + 1f)
                {
                    subState = 2;
                }
            }
            else if (subState == 4)
            {
                activityMode = ActivityMode.IDLE;
                // This is called every frame, but the club acts only on the first call while it is
                // ready and then blocks further calls for 1 second.
                club.prepareForHit(1);

                jointStrengthControl.setJointAttackStrength();
                balancing(8000f, 8000f, 10f, 10f);
                direction(3000f, 10f);

                // Pushing the feet down keeps them planted against the recoil of the swing.
                footLRigiBody.AddForce(Vector3.down * 3000f);
                footRRigiBody.AddForce(Vector3.down * 3000f);

                timeInState += Time.deltaTime;

                legsAnimatorPlay("LegsIdle", 0.2f, 1);
                armsAnimatorPlay("ArmsHit1", 0.2f, 1);

                // The swing runs on a timeline: the club is pulled up until 0.5 s, aimed once
                // between 0.7 and 0.75 s, and driven at the target until 1.1 s. Control goes back
                // to substate 3 after 1.2 s.
                if (timeInState < 0.5f)
                {
                    palmRRigiBody.AddForceAtPosition(Vector3.up * 2000f, clubPullPos.position);
                }

                if (timeInState > 0.7f && timeInState < 1.1f)
                {
                    if (timeInState < 0.75f)
                    {
                        // The direction is captured only in the first frames of the window and
                        // then kept, so the swing does not follow a moving target.
                        clubHitDir = Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - clubPullPos.position);
                    }
                    // Force is applied only when the aim points downward (negative y), so a target
                    // above the club gets no swing.
                    if (clubHitDir.y < 0)
                    {
                        palmRRigiBody.AddForceAtPosition(clubHitDir * 20000f, clubPullPos.position);
                    }
                }

                if (timeInState > 1.2f)
                {
                    subState = 3;
                }
            }
            else if (subState == 5)
            {
                activityMode = ActivityMode.IDLE;
                club.prepareForHit(2);
                jointStrengthControl.setJointAttackStrength();

                footLRigiBody.AddForce(Vector3.down * 1000f);
                footRRigiBody.AddForce(Vector3.down * 1000f);
                mainRigidBody.AddForce(Vector3.down * 1000f);
                palmRRigiBody.AddForceAtPosition(Vector3.down * 1000f, clubPullPos.position);

                timeInState += Time.deltaTime;

                if (attackState == 1)
                {
                    // The posture is chosen only once, on entry. If the target point lies more
                    // than 1.5 units below the searcher's position, the low variant is used.
                    if (enemySearcher.transform.position.y - 1.5f > enemySearcher.getClosestDamagePointPosition().y)
                    {
                        legsAnimatorPlay("LegsDown2", 0.2f, 1);
                        armsAnimatorPlay("ArmsHit3", 0.2f, 1);
                    }
                    else
                    {
                        legsAnimatorPlay("LegsDown1", 0.2f, 1);
                        armsAnimatorPlay("ArmsHit2", 0.2f, 1);
                    }
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    if (timeInState > 0.5f)
                    {
                        // Between 0.5 and 1 s, a yaw torque of 30000 spins the body to sweep the
                        // club sideways. After that, direction() turns it back toward the target
                        // until 1.5 s.
                        mainRigidBody.AddTorque(new Vector3(0, 30000, 0));
                    }
                    if (timeInState > 1f)
                    {
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    direction(3000f, 10f);
                    if (timeInState > 1.5f)
                    {
                        subState = 3;
                    }
                }
            }
            else if (subState == 6)
            {
                activityMode = ActivityMode.IDLE;
                jointStrengthControl.setJointAttackStrength();

                footLRigiBody.AddForce(Vector3.down * 1000f);
                footRRigiBody.AddForce(Vector3.down * 1000f);
                direction(3000f, 10f);

                legsAnimatorPlay("LegsThrow", 0.2f, 1f);
                armsAnimatorPlay("ArmsThrow", 0.2f, 1f);
                timeInState += Time.deltaTime;

                // throwClub acts only once, because it leaves the club not ready for 3 seconds.
                // This outlasts the 1.5 s spent here, so substate 3 cannot start another attack
                // until the club is ready again.
                club.throwClub();
                if (timeInState > 1.5f)
                {
                    subState = 3;
                }
            }
        }
        else
        {
            jointStrengthControl.setJointNormalStrength();
            subState = 1;
            // Going back to subState 1 means the next fight restarts from the head animation step.
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Holds the last clip requested for the legs, so repeated calls with the same name do not
    /// restart the cross-fade.
    /// </summary>
    string legsAnimation = "";

    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (legsAnimation != anim)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            // The speed is only updated when the clip changes. Asking for the same clip at a
            // different speed leaves the old speed in place.
            legsAnimator.speed = speed;
        }
    }

    string armsAnimation = "";

    private void armsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (armsAnimation != anim)
        {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    public override float minWonderDistance()
    {
        return 5f;
    }

    public override float maxWonderDistance()
    {
        return 7f;
    }

    public override float minTimeTillHeadTurn()
    {
        return 2f;
    }

    public override float maxTimeTillHeadTurn()
    {
        return 3f;
    }

    public override float headTurnAnimPhade()
    {
        return 0.5f;
    }

    public override float targetReachedDistance()
    {
        return 0.5f;
    }

    public override float walkAgainDistance()
    {
        return 5f;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.5f;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the creature's size. For example, a scale of 2 gives an off-ground height of
        // 12.
        return 6f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }
    
    public override float getPrice()
    {
        return 130f;
    }
    
    public override int getPrefabIndex()
    {
        return 107;
    }
}
