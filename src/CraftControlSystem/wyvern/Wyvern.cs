/*
 * Drives a physics-based winged creature on top of AerialUnit. The movement hooks (idle, walk,
 * fly, attack) apply balancing and flight forces, and the AI-state hooks (idle, enemy search,
 * fight, forced run or walk) choose where to go by moving motionTarget and switching subState or
 * mode. The fight state runs a five-step cycle: pick the closest enemy, then swoop past its flank
 * or dive at its closest damage point while pulling the feet at it. Once a claw holds, it carries
 * the victim while biting and stinging on timers. Timers are mostly absolute
 * Time.timeSinceLevelLoad deadlines, and a static alive count is shared by every instance to scale
 * the audio periods.
 */
using UnityEngine;

public class Wyvern : AerialUnit
{
    public WyvernJointStrengthControl jointStrengthControl;
    public WyvernAudio wyvernAudio;

    public Rigidbody headRigidbody;
    public Transform headPullPos;
    public Rigidbody stingRigidbody;
    public Transform stingPullPos;
	public Rigidbody leftFootRigidbody;
    public Transform leftFootPullPos;
    public Rigidbody rightFootRigidbody;
    public Transform rightFootPullPos;

    public Animator legsAnimator;
    public Animator headAnimator;
    
    public ClawHook jawBite;
    public ClawHook claw1;
    public ClawHook claw2;
    public ClawHook sting;

    public Transform directioner;

    public float price;
    public int prefabIndex;

    /// <summary>
    /// Shared by every Wyvern instance and changed only through increaseAliveCount and
    /// decreaseAliveCount, which pass the new value to WyvernAudio.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// Passed unchanged as the lift argument to every fly call in this class.
    /// </summary>
    private float minLiftForBalance = 1230f;

    /// <summary>
    /// Random per instance, from 10 to 15, set at start. Flying and substate 5 use it as it is,
    /// while fight substates 2 to 4 use half of it.
    /// </summary>
    private float cruisingAltitudeAdj;

    private RaycastHit hit2;

    /// <summary>
    /// True while distanceToGround exceeds 2.5. The idle, search, forced-walk and forced-run states
    /// read it to decide whether to bring the creature down.
    /// </summary>
    private bool airBorne;
    /// <summary>
    /// Holds groundPos as it was on the frame the creature went from grounded to airborne, so it
    /// keeps the takeoff ground point for the whole flight.
    /// </summary>
    private Vector3 lastKnownLandPoint;

    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;

    private float timeWalking;

    /// <summary>
    /// Null until the first fight frame. It is replaced by the closest enemy in substate 1, and by
    /// the pierced animal once a claw holds.
    /// </summary>
    private IAnimalInfo chosenEnemy = null;

    private Vector3 closestDamagePoint = Vector3.zero;

    private bool isBiting;

    private float distanceToTarget2D;
    private float distanceToEnemy;

    /// <summary>
    /// Seconds since the last setSubstate call. Fight substates 2 to 5 add deltaTime to it and
    /// compare it against their time limits.
    /// </summary>
    private float timeInState = 0f;

    private float timeTillNextTargetChange;

    /// <summary>
    /// Deadlines for starting the next bite or sting attempt.
    /// </summary>
    private float timeTillNextBite;
    private float timeTillNextSting;

    /// <summary>
    /// End of the current attempt window, during which the head or sting is pulled toward the
    /// damage point. A value of 0 closes the window at once.
    /// </summary>
    private float timeUntilToAttemptBite;
    private float timeUntilToAttemptSting;

    /// <summary>
    /// Time spent within 6 units of a forced-walk target on the same floor. After 6 seconds the
    /// walk is ended even if the exact point is never reached.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        backSpineRigidBody.maxAngularVelocity = 45f;
        // The float overload of Random.Range includes both ends, so the value lies between 10 and
        // 15.
        cruisingAltitudeAdj = UnityEngine.Random.Range(10f, 15f);
    }

    protected override void extraFixedUpdateProcessing()
    {
        // The same 2.5 threshold decides whether processFlying keeps flapping, so "airborne" and
        // "still flying" agree near the ground.
        if (distanceToGround > 2.5f)
        {
            // Record only on the rising edge. Otherwise the land point would keep tracking the
            // ground under the flying body.
            if (!airBorne)
            {
                lastKnownLandPoint = groundPos;
            }
            airBorne = true;
        }
        else
        {
            airBorne = false;
        }
    }

    protected override void processIdling()
    {
        // The balancing and steering forces apply only while the body is stable on both axes.
        // checkBalance runs every frame regardless, so recovery is handled even when the body has
        // tipped.
        if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
        {
            balancing(1000f, 1000f, 5f, 5f);
        }
        checkBalance(1f, 1f, 0.5f, 0.5f, 2000f, 3f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
        {
            balancing(1400f, 1000f, 7f, 7f);
            direction(2000f, 2f);
        }
        checkBalance(1f, 1f, 0.5f, 0.5f, 2000f, 3f);
    }

    protected override void processFlying()
    {
        if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
        {
            balancing(1000f, 1000f, 5f, 5f);

            // This local hides the field of the same name, so this value does not leak into the
            // fight state.
            float distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            // Keep flying while the creature is more than 3 away horizontally or more than 2.5
            // above ground. For example, 2 away but 4 up still flies, while 2 away and 1 up lands.
            if (distanceToTarget2D > 3f || distanceToGround > 2.5f)
            {
                jointStrengthControl.setFlyStrengthLegs();

                if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
                {
                    wingsAnimator.Play("WingsFlap");
                }

                // The two leg checks overlap. LegsFly starts when either distance exceeds 5, and
                // LegsIdle only when both are below 5. At exactly 5 the current leg clip is kept.
                if (distanceToTarget2D > 5f || distanceToGround > 5f)
                {
                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsFly"))
                    {
                        legsAnimator.Play("LegsFly");
                    }
                }

                if (distanceToTarget2D < 5f && distanceToGround < 5f)
                {
                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsIdle"))
                    {
                        legsAnimator.CrossFade("LegsIdle", 0.3f);
                    }
                }

                // Steers toward motionTarget using the horizontal distance and this instance's
                // cruising altitude. The fight substates call the same method with other values.
                fly(1000f, 1f, distanceToTarget2D, 24f, 0f, cruisingAltitudeAdj, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 150f, 200f, 1000f, 10f, 16f, 0f);
            }
            else
            {
                // Close and low: zero the front spine reference's world rotation, give the legs
                // back their normal strength and fold the wings.
                frontSpineRef.eulerAngles = new Vector3(0f, 0f, 0f);
                jointStrengthControl.restoreStrengthLegs();
                if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
                {
                    wingsAnimator.Play("WingsIdle");
                }
            }
        }
        else
        {
            // When unstable, flight stops: the wings fade to idle and their playback speed is
            // reset to 1.
            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
            {
                wingsAnimator.CrossFade("WingsIdle", 1f);
            }
            wingsAnimator.speed = 1f;
        }

        checkBalance(1f, 1f, 0.5f, 0.5f, 2000f, 3f);
    }

    protected override void processAttacking()
    {
        if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
        {
            balancing(1000f, 1000f, 5f, 5f);
        }
        checkBalance(1f, 1f, 0.5f, 0.5f, 2000f, 3f);
    }

    protected override void processIdleState()
    {
        // Substate 1 is one-time entry setup and substate 2 is the steady idle. The enemy check
        // below can send the creature back to 1 on any frame.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.restoreStrengthLegs();
            jointStrengthControl.restoreStrengthHead();

            frontSpineRef.localEulerAngles = new Vector3(0f, 0f, 0f);

            subState = 2;
        }

        // Resetting subState to 1 before switching to FIGHT makes the fight state begin with
        // target selection.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // A new head pose every 1.5 to 3 seconds. The int overload of Random.Range excludes its
        // maximum, so the values 0 to 4 pick one of five clips.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.5f, 3f);

            int selectedHeadMovement = UnityEngine.Random.Range(0, 5);

            if (selectedHeadMovement == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (selectedHeadMovement == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (selectedHeadMovement == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (selectedHeadMovement == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (selectedHeadMovement == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }

        // If it idles in the air, a forced run to 3 units ahead of the ground point brings it
        // down. That state hands back to idle only once it is no longer airborne.
        if (airBorne)
        {
            forceAnimalToRunToDestination(groundPos + forwardDirection() * 3f);
        }
    }

    protected override void processEnemySearchState()
    {
        // Entry goes straight to the wait substate 4, so the first wander starts 1 to 3 seconds
        // later.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.restoreStrengthLegs();
            jointStrengthControl.restoreStrengthHead();

            frontSpineRef.localEulerAngles = new Vector3(0f, 0f, 0f);

            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);

            subState = 4;
        }
        else if (subState == 2)
        {
            // Builds a wander point from the horizontal parts of the body's right and forward
            // axes, each scaled 5 to 8 with a random sign. For example, right (1,0,0) times 6 and
            // +1, plus forward (0,0,1) times 7 and -1, gives body + (6,0,-7).
            motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(
            backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos() +
            new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos();

            walkInit(0.5f, 1.5f);

            timeWalking = 0f;

            subState = 3;
        }
        else if (subState == 3)
        {
            float distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The walk ends on arrival within 1 unit or after 10 seconds, so an unreachable point
            // cannot stall the search. The next move is then 4 to 7 seconds away.
            if (distanceToTarget2D < 1f || timeWalking > 10f)
            {
                idleInit(0.5f);

                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(4f, 7f);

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
        // This runs after the substate logic, so a visible enemy overrides any substate set
        // earlier this frame.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.5f, 3f);

            int selectedHeadMovement = UnityEngine.Random.Range(0, 5);

            if (selectedHeadMovement == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (selectedHeadMovement == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (selectedHeadMovement == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (selectedHeadMovement == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (selectedHeadMovement == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }

        if (airBorne)
        {
            forceAnimalToRunToDestination(groundPos + forwardDirection() * 3f);
        }
    }

    protected override void processFightState()
    {
        

        //enemy found
        if (enemySearcher.getClosestEnemy() != null)
        {
            // A missing or dead target restarts the cycle from any substate, including the carry
            // substate 5.
            if (chosenEnemy == null || !chosenEnemy.isAlive())
            {
                setSubstate(1);
            }

            //circling around
            if (subState == 1)
            {
                // Substate 1 picks the closest enemy. Within 15 horizontally, it first swoops to a
                // flank point (substate 2). Farther away, it dives straight in (substate 3).
                headAnimator.CrossFade("HeadIdle", 0.5f);
                attackInit();

                chosenEnemy = enemySearcher.getClosestEnemy();

                distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, chosenEnemy.transform.position);


                if (distanceToTarget2D < 15f)
                {

                    directioner.LookAt(chosenEnemy.transform.position);
                    // The flank point lies 35 units to one side of the enemy, plus -15 to 14 along
                    // the facing line (int Random.Range). For example, enemy at the origin, right
                    // (1,0,0), sign -1 and forward offset 10 gives (-35,0,0) + forward*10.
                    motionTarget.transform.position = chosenEnemy.transform.position + Util.negOrPos() * directioner.right * 35f
                        + directioner.forward * UnityEngine.Random.Range(-15, 15);

                    setSubstate(2);
                }
                else
                {
                    setSubstate(3);
                }
            }
            else if (subState == 2)
            {
                // Substate 2 flies to the flank point with the legs at fly strength.
                timeInState += Time.deltaTime;

                distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                distanceToEnemy = Util.getDistance2D(backSpineRigidBody.transform.position, chosenEnemy.transform.position);

                jointStrengthControl.setFlyStrengthLegs();
                jointStrengthControl.restoreStrengthHead();

                if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
                    {
                        wingsAnimator.Play("WingsFlap");
                    }

                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsFly"))
                    {
                        legsAnimator.Play("LegsFly");
                    }

                    fly(1500f, 3f, distanceToTarget2D, 2f, 0f, cruisingAltitudeAdj / 2f, 2f, groundPos, motionTarget.transform.position, minLiftForBalance, 3f, 3f, 300f, 220f, 1500f, 15f, 0f, 0f);
                }
                else
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
                    {
                        wingsAnimator.CrossFade("WingsIdle", 1f);
                    }
                    wingsAnimator.speed = 1f;
                }

                // The flank leg ends on reaching within 5 of the point or when the enemy is more
                // than 15 away. Otherwise it ends after 5 seconds, with the closest enemy picked
                // again before the dive.
                if (distanceToTarget2D < 5f || distanceToEnemy > 15f)
                {
                    setSubstate(3);    
                }
                else
                {
                    if (timeInState > 5f)
                    {
                        chosenEnemy = enemySearcher.getClosestEnemy();

                        setSubstate(3);
                    }
                }
                
            }
            else if (subState == 3)
            {
                timeInState += Time.deltaTime;

                // Substate 3 re-reads the enemy's closest damage point every frame, measured from
                // enemySearcher's position, so the dive follows a moving enemy.
                motionTarget.transform.position = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000f).transform.position;

                distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                jointStrengthControl.restoreStrengthHead();

                if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
                    {
                        wingsAnimator.Play("WingsFlap");
                    }

                    fly(1500f, 3f, distanceToTarget2D, 40f, 8f, cruisingAltitudeAdj / 2f, 1f, groundPos, motionTarget.transform.position, minLiftForBalance, 3f, 3f, 300f, 220f, 1500f, 15f, 0f, 0f);
                }
                else
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
                    {
                        wingsAnimator.CrossFade("WingsIdle", 1f);
                    }
                    wingsAnimator.speed = 1f;
                }

                // Within 12 horizontally, both feet are pulled with force 500 along the unit
                // direction to the enemy's body midpoint, applied at their pull points.
                if (distanceToTarget2D < 12f)
                {
                    jointStrengthControl.setAttackStrengthLegs();

                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsIdle"))
                    {
                        legsAnimator.Play("LegsIdle");
                    }

                    leftFootRigidbody.AddForceAtPosition(Vector3.Normalize(chosenEnemy.getBodyMidPointObjectSafe().transform.position -
                        leftFootRigidbody.transform.position) * 500f, leftFootPullPos.position);

                    rightFootRigidbody.AddForceAtPosition(Vector3.Normalize(chosenEnemy.getBodyMidPointObjectSafe().transform.position -
                        rightFootRigidbody.transform.position) * 500f, rightFootPullPos.position);
                }
                else
                {
                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsFly"))
                    {
                        legsAnimator.Play("LegsFly");
                    }
                    jointStrengthControl.setFlyStrengthLegs();
                }

                // The dive gives up after 6 seconds. At under 3 units, the target jumps 50 ahead
                // along the forward direction so the creature flies through and past (substate 4).
                if (timeInState > 6f)
                {
                    setSubstate(1);
                }
                else
                {
                    if (distanceToTarget2D < 3f)
                    {
                        motionTarget.transform.position = backSpineRigidBody.transform.position + forwardDirection() * 50f;
                        setSubstate(4);
                    }
                }


            }
            else if (subState == 4)
            {
                timeInState += Time.deltaTime;

                // Substate 4 keeps the pass-through point as motionTarget and only tracks the
                // damage point for distance. The feet keep grabbing while within 12, and after 3
                // seconds the cycle restarts.
                closestDamagePoint = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000f).transform.position;

                distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                distanceToEnemy = Util.getDistance2D(backSpineRigidBody.transform.position, closestDamagePoint);

                jointStrengthControl.setAttackStrengthLegs();
                jointStrengthControl.restoreStrengthHead();

                if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
                    {
                        wingsAnimator.Play("WingsFlap");
                    }

                    fly(1500f, 3f, distanceToTarget2D, 0f, 0f, cruisingAltitudeAdj / 2f, 2f, groundPos, motionTarget.transform.position, minLiftForBalance, 3f, 3f, 300f, 220f, 1500f, 15f, 0f, 0f);
                }
                else
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
                    {
                        wingsAnimator.CrossFade("WingsIdle", 1f);
                    }
                    wingsAnimator.speed = 1f;
                }

                if (distanceToEnemy < 12f)
                { 
                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsIdle"))
                    {
                        legsAnimator.Play("LegsIdle");
                    }

                    leftFootRigidbody.AddForceAtPosition(Vector3.Normalize(chosenEnemy.getBodyMidPointObjectSafe().transform.position -
                        leftFootRigidbody.transform.position) * 500f, leftFootPullPos.position);

                    rightFootRigidbody.AddForceAtPosition(Vector3.Normalize(chosenEnemy.getBodyMidPointObjectSafe().transform.position -
                        rightFootRigidbody.transform.position) * 500f, rightFootPullPos.position);
                }
                else
                {
                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsFly"))
                    {
                        legsAnimator.Play("LegsFly");
                    }
                }
            

                if (timeInState > 3f)
                {
                    setSubstate(1);
                }


            }
            else if (subState == 5)
            {
                // Substate 5 is the carry phase and is entered only from the claw check further
                // down. It flies with a fixed distance argument of 50 toward a target that moves
                // on a timer.
                timeInState += Time.deltaTime;

                jointStrengthControl.restoreStrengthLegs();

                closestDamagePoint = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000f).transform.position;

                if (isSidewaysDirectionStable(1f) && isFrontDirectionStable(1f))
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
                    {
                        wingsAnimator.Play("WingsFlap");
                    }

                    if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsIdle"))
                    {
                        legsAnimator.Play("LegsIdle");
                    }

                    fly(1500f, 3f, 50f, 0f, 0f, cruisingAltitudeAdj, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 3f, 3f, 300f, 220f, 1500f, 15f, 0f, 0f);
                }
                else
                {
                    if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
                    {
                        wingsAnimator.CrossFade("WingsIdle", 1f);
                    }
                    wingsAnimator.speed = 1f;
                }

                // Bite cycle: every 1.25 to 1.75 seconds, HeadBite plays and a 0.5 second window
                // opens. During the window, the head gets attack strength and a force of 500
                // toward the damage point.
                if (!isBiting)
                {
                    if (timeUntilToAttemptBite > Time.timeSinceLevelLoad)
                    {
                        jointStrengthControl.setAttackStrengthHead();

                        headRigidbody.AddForceAtPosition(Vector3.Normalize(closestDamagePoint -
                            headRigidbody.transform.position) * 500f, headPullPos.position);
                    }
                    else
                    {
                        jointStrengthControl.restoreStrengthHead();
                    }

                    if (Time.timeSinceLevelLoad > timeTillNextBite)
                    {
                        timeTillNextBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.25f, 1.75f);
                        timeUntilToAttemptBite = Time.timeSinceLevelLoad + 0.5f;

                        headAnimator.Play("HeadBite");
                    }

                    // A jaw hold ends the pull window at once (deadline 0), plays HeadShake and
                    // marks the creature as biting.
                    if (jawBite.isPiercing())
                    {
                        timeUntilToAttemptBite = 0f;

                        headAnimator.Play("HeadShake");
                        isBiting = true;
                    }
                }
                else
                {
                    jointStrengthControl.restoreStrengthHead();
                    // When the jaw lets go, the next bite is scheduled 1.25 to 1.75 seconds out
                    // and the head returns to idle.
                    if (!jawBite.isPiercing())
                    {
                        timeTillNextBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.25f, 1.75f);

                        headAnimator.Play("HeadIdle");
                        isBiting = false;
                    }
                }

                // The sting runs on its own cycle, independent of the bite: every 1.25 to 1.75
                // seconds, a 0.3 second window pulls the sting with force 1500 toward the damage
                // point.
                if (timeUntilToAttemptSting > Time.timeSinceLevelLoad)
                {
                    stingRigidbody.AddForceAtPosition(Vector3.Normalize(closestDamagePoint - stingRigidbody.transform.position) * 1500f, stingPullPos.position);
                }

                if (Time.timeSinceLevelLoad > timeTillNextSting)
                {
                    timeTillNextSting = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.25f, 1.75f);
                    timeUntilToAttemptSting = Time.timeSinceLevelLoad + 0.3f;
                }

                if (Time.timeSinceLevelLoad > timeTillNextTargetChange)
                {
                    timeTillNextTargetChange = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 5f);

                    // Every 3 to 5 seconds, picks a new point at the takeoff ground height, 20 to
                    // 30 units ahead of or behind the body and up to 20 units to either side.
                    motionTarget.transform.position = new Vector3(backSpineRigidBody.transform.position.x,
                            lastKnownLandPoint.y, backSpineRigidBody.transform.position.z) + Util.negOrPos() * forwardDirection() * UnityEngine.Random.Range(20f, 30f)
                            + backSpineRigidBody.transform.right * UnityEngine.Random.Range(-20f, 20f);
                }

                // After 7 seconds, the claws and jaw are made to let go before restarting. Before
                // then, the cycle restarts as soon as none of the three still holds.
                if (timeInState > 7f)
                {
                    if (claw1.isPiercing())
                    {
                        claw1.stopPiercing();
                    }

                    if (claw2.isPiercing())
                    {
                        claw2.stopPiercing();
                    }

                    if (jawBite.isPiercing())
                    {
                        jawBite.stopPiercing();
                    }
                    setSubstate(1);
                }
                else
                {
                    if (!claw1.isPiercing() && !claw2.isPiercing() && !jawBite.isPiercing())
                    {
                        setSubstate(1);
                    }
                }
            }

            // Outside the carry phase, any claw hold switches to carrying. If both claws hold, the
            // animal pierced by claw2 becomes the target, because its assignment runs last.
            if (subState != 5)
            {
                if (claw1.isPiercing() || claw2.isPiercing())
                {
                    if (claw1.isPiercing())
                    {
                        chosenEnemy = claw1.getPiercedAnimalScript().animalInfo;
                    }

                    if (claw2.isPiercing())
                    {
                        chosenEnemy = claw2.getPiercedAnimalScript().animalInfo;
                    }
                    

                    // The first retarget is 1 to 2.5 seconds away, and the first bite and sting
                    // come 0.75 to 1.25 seconds after the grab.
                    timeTillNextTargetChange = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 2.5f);
                    timeTillNextBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.75f, 1.25f);
                    timeTillNextSting = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.75f, 1.25f);

                    // The first carry target is 100 units ahead at the takeoff ground height.
                    motionTarget.transform.position = new Vector3(backSpineRigidBody.transform.position.x,
                            lastKnownLandPoint.y, backSpineRigidBody.transform.position.z) + forwardDirection() * 100f;

                    setSubstate(5);
                }
            }
        }
        else
        {
            // With no enemy, it rescans. If still none, it heads down to the ground point when
            // within 900 of the ground, or else back to the takeoff point.
            enemySearcher.scanForEnemies();

            if (enemySearcher.getClosestEnemy() == null)
            {
                if (distanceToGround < 900f)
                {
                    forceAnimalToRunToDestination(groundPos);
                }
                else
                {
                    forceAnimalToRunToDestination(lastKnownLandPoint);
                }
            }
            
        }

        wyvernAudio.processAttackSounds();
    }

    /// <summary>
    /// Every substate change made through this helper resets the head clip and timeInState. Direct
    /// subState assignments do neither.
    /// </summary>
    private void setSubstate(int newSubState)
    {
        headAnimator.CrossFade("HeadIdle", 0.5f);
        timeInState = 0f;
        subState = newSubState;
    }

    protected override void processForcedRunToDestinationState()
    {
        // Entry sets up flight once. The run ends only within 3 units horizontally, on the same
        // floor and not airborne, so a target reached in the air keeps the state active.
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            jointStrengthControl.restoreStrengthLegs();
            jointStrengthControl.restoreStrengthHead();

            flyInit();

            subState = 2;
        }
        else if (subState == 2)
        {
            float distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distanceToTarget2D < 3f && sameFloor(motionTarget.transform.position, 0f, 2.5f) && !airBorne)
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
            headAnimator.CrossFade("HeadIdle", 0.3f);
            jointStrengthControl.restoreStrengthLegs();
            jointStrengthControl.restoreStrengthHead();

            frontSpineRef.localEulerAngles = new Vector3(0f, 0f, 0f);

            walkInit(0.5f, 1.5f);

            timeWalkingInVicinity = 0f;

            subState = 2;
        }
        else if (subState == 2)
        {
            float distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            // Arrival within 1 unit on the same floor ends the walk. Only time spent within 6
            // units counts toward the 6 second limit in the vicinity.
            if (distanceToTarget2D < 1f && sameFloor(motionTarget.transform.position, 0f, 2.5f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else
            {
                if (distanceToTarget2D < 6f && sameFloor(motionTarget.transform.position, 0f, 2.5f))
                {
                    timeWalkingInVicinity += Time.deltaTime;
                }
            }

            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }

        // If the walk ends up in the air, it is turned into a forced run to the same target so
        // that state can bring the creature down.
        if (airBorne)
        {
            forceAnimalToRunToDestination(motionTarget.transform.position);
        }
    }

    /// <summary>
    /// Each init helper sets activityMode and crossfades the clips for that activity. Only walkInit
    /// changes the legs speed away from 1.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        wingsAnimator.CrossFade("WingsIdle", crossPhade);
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        legsAnimator.speed = 1f;
        wingsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        wingsAnimator.CrossFade("WingsWalk", crossPhade);
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        wingsAnimator.speed = 1f;
    }

    private void flyInit()
    {
        activityMode = ActivityMode.FLY;
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        legsAnimator.speed = 1f;
        wingsAnimator.speed = 1f;
    }

    private void attackInit()
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        legsAnimator.speed = 1f;
        wingsAnimator.speed = 1f;
    }





    /// <summary>
    /// Public wrappers that expose the inherited direction and balancing calls to outside callers.
    /// </summary>
    public void overrideDirection(float force, float speed)
    {
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
    }

    protected override float heightConsideredOffGround()
    {
        return 10000f;
    }

    /// <summary>
    /// Every change to the shared count immediately rescales the static sound periods in
    /// WyvernAudio.
    /// </summary>
    public override void increaseAliveCount()
    {
        aliveCount = aliveCount + 1;
        WyvernAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount = aliveCount - 1;
        WyvernAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2f;
    }

    public override float getPrice()
    {
        return price;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }
}
