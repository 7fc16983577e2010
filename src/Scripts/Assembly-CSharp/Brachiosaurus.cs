/*
 * Drives one Brachiosaurus ragdoll on top of the Dinosaur base class: per-tick physics hooks push
 * the body with balancing, steering and run forces only while it is stable, while per-mode
 * handlers run a subState machine for idle, wandering search, fighting and forced moves. In a
 * fight it steers with a run/walk/back-up gait, then picks a stomp, front kick or neck swing from
 * how tall the enemy is and times each one with timeInState. Sound objects are switched on and off
 * by delayed coroutines. A static count of live instances, shared by every Brachiosaurus, is
 * passed to BrachiosaurusAudio to rescale its sound periods.
 */
using System.Collections;
using UnityEngine;

public class Brachiosaurus : Dinosaur
{
    /// <summary>
    /// Shared by all instances: raised and lowered through increaseAliveCount/decreaseAliveCount,
    /// and each change is sent to BrachiosaurusAudio.updatePeriodTimes.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// World point where the upward lift on the front spine is applied during the stomp wind-up and
    /// the first 0.7 s of the kick.
    /// </summary>
    public Transform frontSpinePullPos;

    public GameObject neckSound1;

    public GameObject neckSound2;

    public GameObject neckSound3;

    public GameObject neckSound4;

    public GameObject stompSound1;

    public GameObject stompSound2;

    public GameObject kickSound1;

    public GameObject kickSound2;

    public Rigidbody neckRigidbody;

    public Rigidbody backLeftFootRigidbody;

    public Rigidbody backRightFootRigidbody;

    public Rigidbody frontLeftFootRigidbody;

    public Rigidbody frontRightFootRigidbody;

    public BrachiosaurusAudio dinoAudio;

    public BrachiosaurusJointStrengthControl jointStrengthControl;

    public int prefabIndex;

    public float price;

    /// <summary>
    /// When true, idle and attack sounds are skipped and an enemy taller than 5 units always gets
    /// the kick instead of a random pick.
    /// </summary>
    public bool isBase;

    /// <summary>
    /// Absolute time (Time.timeSinceLevelLoad) after which the idle and search handlers pick a new
    /// head pose.
    /// </summary>
    private float timeTillNextHeadMovement;

    private float timeTillNextSearchMove;

    private float timeWalking;

    /// <summary>
    /// Seconds spent in the current attack subState (3 to 6); reset to 0 when an attack starts and
    /// between stomp phases.
    /// </summary>
    private float timeInState;

    private float distanceToTarget;

    /// <summary>
    /// Absolute time before which subState 2 of the fight may not start a new attack; each attack
    /// sets it when it ends.
    /// </summary>
    private float nextTimeToAttack;

    /// <summary>
    /// Refreshed only on fight ticks that still see an enemy, so it can keep the last enemy after
    /// that enemy is no longer found.
    /// </summary>
    private IAnimal chosenEnemy;

    /// <summary>
    /// Gait used while closing in during a fight: 1 run, 2 walk forward, 3 walk backwards (see
    /// setMotion).
    /// </summary>
    private int motionState = 1;

    /// <summary>
    /// Time added up only while within 5 units of a forced-walk target on the same floor; past 6 s
    /// the walk ends even if it never got within 1 unit.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Lets each spine body spin at up to 15 rad/s before Unity caps its angular speed.
        backSpineRigidBody.maxAngularVelocity = 15f;
        frontSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing forces are applied only while the body is within both stability tolerances;
        // checkBalance below runs on every tick either way.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(15000f, 25000f, 5f, 5f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 50000f, 5f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(15000f, 35000f, 5f, 7f);
            direction(35000f, 1.25f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 50000f, 5f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            // Running uses larger balancing and steering values than walking and adds run forces,
            // again only while stable.
            balancing(25000f, 50000f, 10f, 7f);
            direction(50000f, 2f);
            applyRunForces(12000f, 10000f, 3f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 50000f, 5f);
    }

    protected override void processAttacking()
    {
    }

    protected override void processIdleState()
    {
        // subState 1 is the one-off entry step; it then moves to 2 so the idle pose and head
        // strength are not set again every tick.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            subState = 2;
        }
        // Resetting subState to 1 here lets the fight handler run its own entry step on the next
        // tick.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // A new random head pose is chosen every 2 to 4 s; the int overload of Random.Range
            // excludes its upper bound, so j is 0 to 4 and each case is reachable.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
            int j = Random.Range(0, 5);
            switch (j)
            {
                case 0:
                    headAnimator.CrossFade("HeadLeft", 1f);
                    break;
                case 1:
                    headAnimator.CrossFade("HeadRight", 1f);
                    break;
                case 2:
                    headAnimator.CrossFade("HeadIdle", 1f);
                    break;
                case 3:
                    headAnimator.CrossFade("HeadLeft2", 1f);
                    break;
                case 4:
                    headAnimator.CrossFade("HeadRight2", 1f);
                    break;
            }
        }
        if (!isBase)
        {
            dinoAudio.processIdleSounds();
        }
    }

    protected override void processEnemySearchState()
    {
        // Search loop: 1 stands idle and waits 1 to 3 s, 4 waits until timeTillNextSearchMove, 2
        // places a new target and starts walking, 3 walks until it arrives or times out, then goes
        // back to 4.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            ((Component)motionTarget).transform.position = ((Component)backSpineRigidBody).transform.position + new Vector3(((Component)backSpineRigidBody).transform.right.x, 0f, ((Component)backSpineRigidBody).transform.right.z) * Random.Range(8f, 12f) * Util.negOrPos() + new Vector3(((Component)backSpineRigidBody).transform.forward.x, 0f, ((Component)backSpineRigidBody).transform.forward.z) * Random.Range(8f, 12f) * Util.negOrPos();
            walkInit(0.5f, 1f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
            timeWalking += Time.deltaTime;
            // The walk ends within 1 unit (2D) of the target or after 10 s, so a target that can't
            // be reached does not stall the search.
            if (distance < 1f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 8f);
                subState = 4;
            }
        }
        else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
        {
            subState = 2;
        }
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
            int j = Random.Range(0, 5);
            switch (j)
            {
                case 0:
                    headAnimator.CrossFade("HeadLeft", 1f);
                    break;
                case 1:
                    headAnimator.CrossFade("HeadRight", 1f);
                    break;
                case 2:
                    headAnimator.CrossFade("HeadIdle", 1f);
                    break;
                case 3:
                    headAnimator.CrossFade("HeadLeft2", 1f);
                    break;
                case 4:
                    headAnimator.CrossFade("HeadRight2", 1f);
                    break;
            }
        }
        if (!isBase)
        {
            dinoAudio.processIdleSounds();
        }
    }

    protected override void processFightState()
    {
        // The motion target follows the closest damage point of the closest enemy each tick, and
        // distanceToTarget is measured on the ground plane from the back spine.
        if (enemySearcher.getClosestEnemy() != null)
        {
            chosenEnemy = enemySearcher.getClosestEnemy().getAnimalScript();
            ((Component)motionTarget).transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
        }
        // Fight states: 1 entry, 2 approach and choose an attack, 3 and 4 stomp (lift, then
        // strike), 5 front kick, 6 neck swing; each attack returns to 2 with a cooldown.
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.5f);
            motionState = 1;
            subState = 2;
        }
        else if (subState == 2)
        {
            setMotion();
            jointStrengthControl.setHeadNormalStrength();
            // An attack starts when the target is within 7 units and not running away, or within
            // 4.5 units in any case, the body is stable, the target lies more than 2 units ahead
            // in the back spine's local z, and the cooldown has passed.
            if ((((distanceToTarget < 7f && !isEnemyRunningAway()) || distanceToTarget < 4.5f) && isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f) && ((Component)backSpineRigidBody).transform.InverseTransformPoint(((Component)motionTarget).transform.position).z > 2f) && Time.timeSinceLevelLoad > nextTimeToAttack)
            {
                int attackChoice;
                // Example: enemy top at y 3 with the back spine at y 2 gives 3 - 2 + 4.3 = 5.3,
                // which is not under 5, so a non-base animal picks 1 to 4 at random; an enemy
                // height under 2.5 gives the stomp.
                if (enemyHeight() < 2.5f)
                {
                    attackChoice = 0;
                }
                else if (enemyHeight() < 5f)
                {
                    attackChoice = 1;
                }
                else if (isBase)
                {
                    attackChoice = 1;
                }
                else
                {
                    // Int Random.Range gives 1 to 4, so kicks (1 to 3) come up three times as
                    // often as the neck swing (4).
                    attackChoice = Random.Range(1, 5);
                }
                int attackType = attackChoice;
                if (attackType == 0)
                {
                    timeInState = 0f;
                    subState = 3;
                }
                else if (attackType == 1 || attackType == 2 || attackType == 3)
                {
                    // Coroutine delays count from this call, so the kick sound objects are on from
                    // 0.6 s to 0.9 s after the attack starts.
                    StartCoroutine(activate(0.6f, kickSound1));
                    StartCoroutine(activate(0.6f, kickSound2));
                    StartCoroutine(deactivate(0.9f, kickSound1));
                    StartCoroutine(deactivate(0.9f, kickSound2));
                    timeInState = 0f;
                    subState = 5;
                }
                else
                {
                    // The four neck sound objects are on from 0.4 s to 1.2 s, inside the 1.25 s
                    // neck swing.
                    StartCoroutine(activate(0.4f, neckSound1));
                    StartCoroutine(activate(0.4f, neckSound2));
                    StartCoroutine(activate(0.4f, neckSound3));
                    StartCoroutine(activate(0.4f, neckSound4));
                    StartCoroutine(deactivate(1.2f, neckSound1));
                    StartCoroutine(deactivate(1.2f, neckSound2));
                    StartCoroutine(deactivate(1.2f, neckSound3));
                    StartCoroutine(deactivate(1.2f, neckSound4));
                    timeInState = 0f;
                    subState = 6;
                }
            }
        }
        else if (subState == 3)
        {
            // Stomp wind-up: back feet are pushed down and the front spine is lifted at
            // frontSpinePullPos for 0.7 s; then the stomp sounds are set to go on 0.15 s later and
            // off at 0.5 s, and the strike phase begins.
            timeInState += Time.deltaTime;
            armsAnimator.speed = 1f;
            if (backLegAnimation != "BackIdle")
            {
                backLegAnimatorPlay("BackIdle", 0.3f);
            }
            if (frontLegAnimation != "FrontStompUp")
            {
                frontLegAnimatorPlay("FrontStompUp", 0.3f);
            }
            backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            frontSpineRigidBody.AddForceAtPosition(new Vector3(0f, 20000f, 0f), frontSpinePullPos.position);
            balancing(50000f, 20000f, 10f, 7f);
            direction(50000f, 3f);
            if (timeInState > 0.7f)
            {
                StartCoroutine(activate(0.15f, stompSound1));
                StartCoroutine(activate(0.15f, stompSound2));
                StartCoroutine(deactivate(0.5f, stompSound1));
                StartCoroutine(deactivate(0.5f, stompSound2));
                timeInState = 0f;
                subState = 4;
            }
        }
        else if (subState == 4)
        {
            timeInState += Time.deltaTime;
            armsAnimator.speed = 1f;
            if (backLegAnimation != "BackIdle")
            {
                backLegAnimatorPlay("BackIdle", 0.3f);
            }
            if (frontLegAnimation != "FrontIdle")
            {
                frontLegAnimatorPlay("FrontIdle", 0.3f);
            }
            backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            // Strike phase: within 8 units, the front feet are pushed toward the enemy's ground
            // position, taken at the back-left foot's height; otherwise they are just pressed
            // down. After 1 s the next attack waits 1 to 1.5 s.
            if (chosenEnemy != null && distanceToTarget < 8f)
            {
                Vector3 stompTarget = new Vector3(chosenEnemy.animalInfo.transform.position.x, backLeftFootRigidbody.position.y, chosenEnemy.animalInfo.transform.position.z);
                frontLeftFootRigidbody.AddForce(Vector3.Normalize(stompTarget - frontLeftFootRigidbody.position) * 15000f);
                frontRightFootRigidbody.AddForce(Vector3.Normalize(stompTarget - frontRightFootRigidbody.position) * 15000f);
            }
            else
            {
                frontLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
                frontRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            }
            balancing(50000f, 20000f, 10f, 7f);
            direction(50000f, 3f);
            if (timeInState > 1f)
            {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(1f, 1.5f);
                subState = 2;
            }
        }
        else if (subState == 5)
        {
            timeInState += Time.deltaTime;
            armsAnimator.speed = 1f;
            if (backLegAnimation != "BackIdle")
            {
                backLegAnimatorPlay("BackIdle", 0.3f);
            }
            if (frontLegAnimation != "FrontKick")
            {
                frontLegAnimatorPlay("FrontKick", 0.3f);
            }
            balancing(50000f, 20000f, 10f, 7f);
            direction(50000f, 3f);
            backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            // Front kick: the front spine is lifted for the first 0.7 s, from 0.5 s the front feet
            // are pushed toward the enemy's body midpoint, and at 1 s it ends with a 0.75 to 1.25
            // s cooldown.
            if (timeInState < 0.7f)
            {
                frontSpineRigidBody.AddForceAtPosition(new Vector3(0f, 20000f, 0f), frontSpinePullPos.position);
            }
            if (timeInState > 0.5f && chosenEnemy != null)
            {
                frontLeftFootRigidbody.AddForce(Vector3.Normalize(chosenEnemy.animalInfo.getBodyMidPointObjectSafe().transform.position - frontLeftFootRigidbody.position) * 15000f);
                frontRightFootRigidbody.AddForce(Vector3.Normalize(chosenEnemy.animalInfo.getBodyMidPointObjectSafe().transform.position - frontRightFootRigidbody.position) * 15000f);
            }
            if (timeInState > 1f)
            {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(0.75f, 1.25f);
                subState = 2;
            }
        }
        else if (subState == 6)
        {
            timeInState += Time.deltaTime;
            // Head strength stays at attack level through this state; subState 2 sets it back to
            // normal on its next tick.
            jointStrengthControl.setHeadAttackStrength();
            balancing(50000f, 20000f, 10f, 7f);
            direction(50000f, 3f);
            backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
            // For the first 0.3 s the neck is pushed backwards as a wind-up, then pulled toward
            // the enemy's midpoint with the larger force; the swing ends at 1.25 s with a 2 to 2.5
            // s cooldown.
            if (timeInState < 0.3f)
            {
                neckRigidbody.AddForce(-forwardDirection() * 10000f);
            }
            else if (chosenEnemy != null)
            {
                neckRigidbody.AddForce(Vector3.Normalize(chosenEnemy.animalInfo.getBodyMidPointObjectSafe().transform.position - neckRigidbody.position) * 25000f);
            }
            if (timeInState > 1.25f)
            {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f);
                subState = 2;
            }
        }
        if (!isBase)
        {
            dinoAudio.processAttackSounds();
        }
        // Only subStates 1 and 2 leave the fight when no enemy is found, so an attack already
        // running always plays out its timer first.
        if (enemySearcher.getClosestEnemy() == null && subState <= 2)
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Switches gait with a gap between thresholds (run to walk under 8, walk to run over 9; walk
    /// to backwards under 3.5, backwards to walk over 4) so a distance near one limit does not
    /// toggle the gait every tick.
    /// </summary>
    private void setMotion()
    {
        if (motionState == 1)
        {
            runInit(0.5f, 1.5f);
            if (distanceToTarget < 8f && sameFloor(((Component)motionTarget).transform.position, 6f, 6f) && !isEnemyRunningAway())
            {
                motionState = 2;
            }
        }
        else if (motionState == 2)
        {
            direction(25000f, 2f);
            walkInit(0.5f, 2f);
            if (distanceToTarget > 9f || !sameFloor(((Component)motionTarget).transform.position, 6f, 6f) || isEnemyRunningAway())
            {
                motionState = 1;
            }
            else if (distanceToTarget < 3.5f && sameFloor(((Component)motionTarget).transform.position, 6f, 6f))
            {
                motionState = 3;
            }
        }
        else if (motionState == 3)
        {
            direction(25000f, 2f);
            walkBackwardsInit(0.5f, 2f);
            if (distanceToTarget > 4f || !sameFloor(((Component)motionTarget).transform.position, 6f, 6f))
            {
                motionState = 2;
            }
        }
    }

    /// <summary>
    /// Height of the enemy's highest point above the back spine plus a 4.3 offset; with no chosen
    /// enemy it returns 0, which selects the stomp.
    /// </summary>
    private float enemyHeight()
    {
        if (chosenEnemy != null)
        {
            return chosenEnemy.animalInfo.getHighestPoint().y - backSpineRigidBody.position.y + 4.3f;
        }
        return 0f;
    }

    /// <summary>
    /// True when the closest enemy faces within 90 degrees of this animal's own forward direction;
    /// enemies whose prefab index is 48 always count as not running away.
    /// </summary>
    private bool isEnemyRunningAway()
    {
        if (enemySearcher.getClosestEnemy() != null && enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != 48)
        {
            return Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) < 90f;
        }
        return false;
    }

    /// <summary>
    /// Each call waits waitTime seconds on this component's coroutine runner before it sets the
    /// active state; activate and deactivate calls for one object are scheduled on their own and
    /// are not linked.
    /// </summary>
    private IEnumerator activate(float waitTime, GameObject obiekt)
    {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(true);
    }

    private IEnumerator deactivate(float waitTime, GameObject obiekt)
    {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(false);
    }

    /// <summary>
    /// Forced run: 1 waits until the body is stable and starts running, 2 slows to a walk within 5
    /// units (2D) on the same floor, 3 finishes within 1 unit on the same floor or after 5 s of
    /// walking, and then returns to the default idle mode.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
                jointStrengthControl.setHeadNormalStrength();
                runInit(0.5f, 1.5f);
                subState = 2;
            }
        }
        else if (subState == 2 && Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position) < 5f && sameFloor(((Component)motionTarget).transform.position, -2f, 6f))
        {
            walkInit(0.5f, 1f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
            timeWalking += Time.deltaTime;
            if ((distance < 1f && sameFloor(((Component)motionTarget).transform.position, -2f, 6f)) || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Forced walk: starts once stable, then ends on arrival within 1 unit on the same floor or
    /// after more than 6 s spent within 5 units of the target.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
                jointStrengthControl.setHeadNormalStrength();
                walkInit(0.5f, 1f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
            return;
        }
        if (subState != 2)
        {
            return;
        }
        float distance = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
        if (distance < 1f && sameFloor(((Component)motionTarget).transform.position, -2f, 6f))
        {
            subState = 1;
            mode = defaultIdleState;
        }
        else if (distance < 5f && sameFloor(((Component)motionTarget).transform.position, -2f, 6f))
        {
            timeWalkingInVicinity += Time.deltaTime;
        }
        if (timeWalkingInVicinity > 6f)
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Each init helper starts its clips and speed only when the mode, either leg clip or the speed
    /// differs, so calling it every tick does not restart the 0.3 s crossfade; the crossPhade
    /// argument is not read.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        if (activityMode != ActivityMode.IDLE || backLegAnimation != "BackIdle" || frontLegAnimation != "FrontIdle")
        {
            activityMode = ActivityMode.IDLE;
            backLegAnimatorPlay("BackIdle", 0.3f);
            frontLegAnimatorPlay("FrontIdle", 0.3f);
            legsAnimator.speed = 1f;
            armsAnimator.speed = 1f;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        if (activityMode != ActivityMode.WALK || backLegAnimation != "BackWalk" || frontLegAnimation != "FrontWalk" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("BackWalk", 0.3f);
            frontLegAnimatorPlay("FrontWalk", 0.3f);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = walkSpeed;
        }
    }

    private void walkBackwardsInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.WALK || backLegAnimation != "BackWalkBackwards" || frontLegAnimation != "FrontWalkBackwards" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("BackWalkBackwards", 0.3f);
            frontLegAnimatorPlay("FrontWalkBackwards", 0.3f);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || backLegAnimation != "BackRun" || frontLegAnimation != "FrontRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;
            backLegAnimatorPlay("BackRun", 0.3f);
            frontLegAnimatorPlay("FrontRun", 0.3f);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }

    /// <summary>
    /// Scales with the prop scale: at scale 2 the threshold is 14.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 7f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
        BrachiosaurusAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        BrachiosaurusAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 3f;
    }

    public override float getPrice()
    {
        return price;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }

    /// <summary>
    /// Action 1 resets to idle mode and turns the AI on; actions 2 to 4 only change the gait
    /// animation and leave the AI mode as it is.
    /// </summary>
    public void Debug(int action)
    {
        if (action == 1)
        {
            idleInit(0.5f);
            mode = AIMode.IDLE;
            turnOnAI();
        }
        else if (action == 2)
        {
            walkInit(0.5f, 1f);
        }
        else if (action == 3)
        {
            runInit(0.5f, 1.5f);
        }
        else if (action == 4)
        {
            walkBackwardsInit(0.5f, 2f);
        }
    }
}
