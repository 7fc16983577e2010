/*
 * A physics-driven crocodilian AI on the Dinosaur base. Per-frame hooks apply balancing, steering
 * and run forces for the current activity mode, while the state methods step an integer subState
 * to choose animations and movement. In the fight state it chases the closest enemy's damage point
 * and, within 3 units, picks a tail whip or a lunging bite. A bite that pierces moves to subState
 * 1001 (crush and kill) or 1002 (hold and thrash). The fields timeInState, attackState and
 * timeTillNextAction carry timing across frames, and each branch that enters a timed phase zeroes
 * timeInState first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Purussaurus : Dinosaur
{

    public PurussaurusJointStrengthControl jointStrengthControl;

    public Rigidbody actualBackSpineRigidBody;

    public GameObject crunchBloodExplosionPrefab;

    public AudioClip crushSound;

    public Transform headPullPos1;

    public Transform headPullPos2;

    public AudioClip attackSound1;

    public AudioClip attackSound2;

    public AudioClip attackSound3;

    public AudioClip swingSound1;

    public AudioClip swingSound2;

    public AudioClip swingSound3;

    public GameObject tailDamageInflicter1;

    public GameObject tailDamageInflicter2;

    public GameObject tailDamageInflicter3;

    public GameObject tailDamageInflicter4;

    public GameObject tailDamageInflicter5;

    public ClawHook jawBite;

    /// <summary>
    /// Phase counter inside subStates 1001 and 1002. It is reset to 1 whenever a new pierce is
    /// detected, so every hold starts from its first phase.
    /// </summary>
    private int attackState = 1;

    public Collider jawBiteCollider1;

    public Collider jawBiteCollider2;

    /// <summary>
    /// Static, so one count is shared by every Purussaurus instance; it changes only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// Absolute time, on the timeSinceLevelLoad clock, at which search subState 4 moves on to pick
    /// a new wander point.
    /// </summary>
    float timeTillNextSearchMove;
    float timeWalking;

    /// <summary>
    /// Absolute time before which fight subState 2 keeps chasing without attacking; it works as the
    /// cooldown between attacks.
    /// </summary>
    float timeTillNextAction;
    float timeInState;
    /// <summary>
    /// Sign from Util.negOrPos that multiplies the whip and thrash torques, so it sets the turn or
    /// roll direction.
    /// </summary>
    float tailWipDir;
    /// <summary>
    /// Length in seconds of the current shake or roll cycle in subState 1002.
    /// </summary>
    float timer;

    /// <summary>
    /// Seconds spent within 6 units of a forced-walk target on the same floor; once past 6 the walk
    /// gives up.
    /// </summary>
    float timeWalkingInVicinity = 0;

    protected override void extraStartProcessing()
    {
        // Raised above Unity's default angular velocity cap so the very large attack torques below
        // are not clamped into slow turns.
        backSpineRigidBody.maxAngularVelocity = 45;
        frontSpineRigidBody.maxAngularVelocity = 45;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        // Idling only balances, with no steering or propulsion. Walking and running add those, and
        // running uses larger values throughout.
        balancing(3000, 3000, 5, 5);
    }

    protected override void processWalking()
    {
        balancing(3000, 3000, 5, 5);
        direction(5000, 4);
        applyRunForces(1500, 1000, 3);
    }

    protected override void processRunning()
    {
        balancing(5000, 5000, 7, 7);
        direction(8000, 6);
        applyRunForces(4000, 1500, 5);
    }

    protected override void processAttacking()
    {

    }

    protected override void processIdleState()
    {
        // subState 1 is a one-shot init and 2 waits. An enemy sends the AI to FIGHT with subState
        // reset to 1, so the fight state runs its own init.
        if (subState == 1)
        {
            idleInit(0.2f);
            jointStrengthControl.setSpineNeckNormalStrength();
            subState = 2;
        }


        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processEnemySearchState()
    {
        // Wander loop: 1 initialises and waits 2–4 s, 4 waits until the deadline, 2 picks a point,
        // 3 walks there, then back to 4 with a 6–9 s wait.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setSpineNeckNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.0f, 4.0f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // Offsets 8–11 units along the flattened right axis and the flattened forward axis,
            // each with a random sign. For example, right (1,0,0) scaled by 9 with a negative
            // sign, and forward (0,0,1) scaled by 10 with a positive sign, give base + (-9, 0,
            // 10).
            motionTarget.transform.position = backSpineRigidBody.transform.position
                   + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(8.0f, 11.0f) * Util.negOrPos()
                   + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(8.0f, 11.0f) * Util.negOrPos();
            walkInit(0.5f, 2);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Arrival within 1 unit in 2D, or a 10 s walking cap, ends the walk, so an unreachable
            // point cannot stall the loop.
            if (distance < 1 || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(6.0f, 9.0f);
                subState = 4;
            }
        }
        else if (subState == 4)
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // Checked after the substate step every frame, so a found enemy overrides whichever wander
        // phase is running.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processFightState()
    {

        // Rescans only when no enemy is cached. If the scan still finds none, the final else
        // returns the AI to defaultIdleState.
        if (enemySearcher.getClosestEnemy() == null)
        {
            enemySearcher.scanForEnemies();
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            // The motion target follows the closest damage point each frame; the attack distance
            // is measured in 3D from the head.
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            float distance = Vector3.Distance(headRigidBody.position, motionTarget.position);

            if (subState == 1)
            {
                runInit(0.2f, 3.5f);
                jointStrengthControl.setSpineNeckNormalStrength();
                subState = 2;
            }
            else if (subState == 2)
            {
                // An attack needs both the 3-unit range and an expired cooldown. A roll of
                // Util.rand(0, 1) above 0.7 chooses the tail whip; otherwise the AI bites.
                if (distance < 3 && Time.timeSinceLevelLoad > timeTillNextAction)
                {
                    timeInState = 0;
                    idleInit(0.2f);
                    if (Util.rand(0, 1) > 0.7f)
                    {
                        timeTillNextAction = Time.timeSinceLevelLoad + Util.rand(2.5f, 3);
                        tailWipDir = Util.negOrPos();
                        // Tail damage objects switch on 0.4 s and off 1.2 s after the whip starts,
                        // which overlaps the 0.3–0.8 s torque window in subState 3.
                        StartCoroutine(turnTailDamageInflicterOnOff(0.4f, true));
                        StartCoroutine(turnTailDamageInflicterOnOff(1.2f, false));
                        subState = 3;
                    }
                    else
                    {
                        timeTillNextAction = Time.timeSinceLevelLoad + Util.rand(1.5f, 2);
                        legsAnimator.CrossFade("BackJump", 0.1f);
                        armsAnimator.CrossFade("FrontJump", 0.1f);
                        headAnimator.CrossFade("HeadBite1", 0.1f);
                        // Jaw colliders are live from 0.25 s to 0.75 s, covering the 0.15–0.55 s
                        // head pull in subState 4.
                        StartCoroutine(disableEnableJawBiteCollider(0.25f, true));
                        StartCoroutine(disableEnableJawBiteCollider(0.75f, false));
                        Util.playOneOfThreeSounds(attackSound1, attackSound2, attackSound3, headRigidBody.position, 0.5f, 0.8f);
                        subState = 4;
                    }
                }
            }
            else if (subState == 3)
            {
                timeInState += Time.deltaTime;

                if (timeInState > 0.3f && timeInState < 0.8f)
                {
                    frontSpineRigidBody.AddTorque(new Vector3(0, tailWipDir * 200000.0f, 0));
                }

                // Returning to subState 1 re-runs runInit; the 2.5–3 s cooldown set at the start
                // of the whip still holds off an immediate next attack.
                if (timeInState > 2)
                {
                    subState = 1;
                }
            }
            else if (subState == 4)
            {
                timeInState += Time.deltaTime;

                if (timeInState > 0.15f && timeInState < 0.55f)
                {
                    // Pulls the head toward pointOfAttack with a force of 20000, applied at the
                    // midpoint between the two head pull transforms.
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(pointOfAttack() - headRigidBody.position) * 20000, (headPullPos1.position + headPullPos2.position) / 2.0f);
                }

                if (timeInState > 1)
                {
                    subState = 1;
                }
            }

            // The pierce check runs in every ordinary subState (below 1000). Mass under 150 with
            // initial health under 1000 crushes. A pierced head with initial health under 1600
            // also crushes when mass is under 800. Everything else is held in 1002. For example, a
            // mass of 500 bitten on the head with health 1500 gives 1001, the same bite with
            // health 2000 gives 1002, and a mass of 900 always gives 1002.
            if (subState < 1000)
            {
                if (jawBite.isPiercing())
                {
                    idleInit(0.5f);
                    timeInState = 0;
                    attackState = 1;
                    if (jawBite.getPiercedAnimalMass() < 150)
                    {
                        if (jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 1000)
                        {
                            subState = 1001;
                            return;
                        }

                        if (jawBite.getPiercedRigidBody().name.ToUpper().Contains("HEAD") &&
                            jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 1600)
                        {
                            subState = 1001;
                            return;
                        }
                        subState = 1002;
                    }
                    else if (jawBite.getPiercedAnimalMass() < 800)
                    {
                        if (jawBite.getPiercedRigidBody().name.ToUpper().Contains("HEAD") &&
                            jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 1600)
                        {
                            subState = 1001;
                            return;
                        }
                        subState = 1002;
                    }
                    else
                    {
                        subState = 1002;
                    }
                }
            }
            else if (subState == 1001)
            {
                // Crush sequence: the sound plays first; 0.3 s later comes the optional gore burst
                // and the kill; 0.5 s after that the cooldown is set and control returns to
                // subState 1.
                if (attackState == 1)
                {
                    AudioManager.addAudioJob(new AudioJob(crushSound, headRigidBody.position, 0.5f, 0.8f));
                    timeInState = 0;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.3f)
                    {
                        if (GameSettings.isGoreOn())
                        {
                            // Spawned only with gore enabled. It takes the victim's blood type and
                            // is parented to this animal's transform.
                            GameObject crunchExplode = Instantiate(crunchBloodExplosionPrefab, jawBite.getPiercedRigidBody().position, Quaternion.identity);
                            crunchExplode.GetComponent<BloodSingleExplosion>().bloodType = jawBite.getPiercedAnimalScript().getDamageProcessor().getBloodType();
                            crunchExplode.transform.parent = transform;
                        }
                        jawBite.getPiercedAnimalScript().kill();
                        timeInState = 0;
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.5f)
                    {
                        timeTillNextAction = Time.timeSinceLevelLoad + Util.rand(1.0f, 1.5f);
                        subState = 1;
                    }
                }
            }
            else if (subState == 1002)
            {
                // Each cycle picks a new direction and stiffens the spine and neck. A roll of
                // Util.rand(0, 1) above 0.33 starts a shake lasting 1.5–2 s; otherwise a roll
                // lasting 2–2.5 s starts.
                if (attackState == 1)
                {
                    tailWipDir = Util.negOrPos();
                    timeInState = 0;

                    jointStrengthControl.setSpineNeckAttackStrength();
                    if (Util.rand(0, 1) > 0.33f)
                    {
                        Util.playOneOfThreeSounds(swingSound1, swingSound2, swingSound3, headRigidBody.position, 0.5f, 0.8f);
                        timer = Util.rand(1.5f, 2);

                        attackState = 2;
                    }
                    else
                    {
                        timer = Util.rand(2, 2.5f);
                        attackState = 3;
                    }
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    // The shake applies a world-space yaw torque to the real back spine only for
                    // the first 0.3 s of the cycle.
                    if (timeInState < 0.3f)
                    {
                        actualBackSpineRigidBody.AddTorque(new Vector3(0, tailWipDir * 500000.0f, 0));
                    }

                    if (timeInState > timer)
                    {
                        attackState = 1;
                    }

                }
                else if (attackState == 3)
                {
                    timeInState += Time.deltaTime;

                    // The roll applies a relative torque about the body's local z axis together
                    // with a downward force for 1.5 s, inside a cycle of 2–2.5 s.
                    if (timeInState < 1.5f)
                    {
                        actualBackSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, tailWipDir * 1000000.0f));
                        actualBackSpineRigidBody.AddForce(new Vector3(0, -10000, 0));
                    }

                    if (timeInState > timer)
                    {
                        attackState = 1;
                    }
                }

                // Checked every frame whatever the attackState, so losing the grip ends the hold
                // at once. The normal spine and neck strength comes back through subState 1.
                if (!jawBite.isPiercing())
                {
                    timeTillNextAction = Time.timeSinceLevelLoad + Util.rand(1.0f, 1.5f);
                    subState = 1;
                }
            }
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private Vector3 pointOfAttack()
    {
        // Enemies under mass 50 are aimed at their midpoint; heavier ones at their closest damage
        // point.
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50)
        {
            return enemySearcher.getClosestEnemyMidPointPosition();
        }
        return enemySearcher.getClosestDamagePointPosition();
    }

    /// <summary>
    /// Toggles all five tail damage objects after the delay; it is started in on/off pairs to form
    /// one timed window.
    /// </summary>
    private IEnumerator turnTailDamageInflicterOnOff(float waitTime, bool flag)
    {
        yield return new WaitForSeconds(waitTime);
        tailDamageInflicter1.SetActive(flag);
        tailDamageInflicter2.SetActive(flag);
        tailDamageInflicter3.SetActive(flag);
        tailDamageInflicter4.SetActive(flag);
        tailDamageInflicter5.SetActive(flag);
    }

    /// <summary>
    /// Enables or disables both jaw colliders after the delay; it is started in pairs like the tail
    /// toggle.
    /// </summary>
    private IEnumerator disableEnableJawBiteCollider(float waitTime, bool flag)
    {
        yield return new WaitForSeconds(waitTime);
        jawBiteCollider1.enabled = flag;
        jawBiteCollider2.enabled = flag;
    }

    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            // Running starts only once the sideways and front directions are stable. Within 3
            // units on the same floor the AI drops to a walk, and it finishes within 1 unit or
            // after 5 s of walking.
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
            {
                runInit(0.2f, 3.5f);
                jointStrengthControl.setSpineNeckNormalStrength();
                subState = 2;

            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.position, motionTarget.position);
            if (distance < 3 && sameFloor(motionTarget.position, 0, 1.5f))
            {
                walkInit(0.2f, 1.7f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {

            float distance = Util.getDistance2D(backSpineRigidBody.position, motionTarget.position);
            timeWalking += Time.deltaTime;
            if ((distance < 1 && sameFloor(motionTarget.position, 0, 1.5f)) || timeWalking > 5)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
            {
                walkInit(0.2f, 1.7f);
                jointStrengthControl.setSpineNeckNormalStrength();
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {

            float distance = Util.getDistance2D(backSpineRigidBody.position, motionTarget.position);
            // Arrival within 1 unit ends the walk. Time counts only while within 6 units on the
            // same floor, so circling near the target gives up after 6 s, while a long approach
            // from far away does not.
            if (distance < 1 && sameFloor(motionTarget.position, 0, 1.5f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 6 && sameFloor(motionTarget.position, 0, 1.5f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void idleInit(float crossPhade)
    {
        // Resets leg and arm animator speed to 1 after walking or running; the head animator's
        // speed is never changed here.
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("BackIdle", crossPhade);
        armsAnimator.CrossFade("FrontIdle", crossPhade);
        headAnimator.CrossFade("HeadIdle", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;

    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("BackWalk", crossPhade);
        armsAnimator.CrossFade("FrontWalk", crossPhade);
        headAnimator.CrossFade("HeadIdle", crossPhade);
        // The walk speed argument scales only the legs and arms animators.
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("BackRun", crossPhade);
        armsAnimator.CrossFade("FrontRun", crossPhade);
        headAnimator.CrossFade("HeadIdle", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prefab: for example, a scale of 1.5 gives 7 × 1.5 = 10.5.
        return 7.0f * getPropsOverride().getScale();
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

    public override float forcedMoveFinalDestinationSeparation()
    {
        // Fixed per-species values returned to the base class.
        return 3.5f;
    }

    public override float getPrice()
    {
        return 140;
    }

    public override int getPrefabIndex()
    {
        return 83;
    }
}
