/*
 * Drives a physics-based creature that balances and steers its head rigidbody with forces, and
 * picks its behaviour through a mode and subState state machine. Each movement process method
 * applies balancing, steering and motion forces only while the body is upright, then always runs
 * restoreSideBalance. Idle and enemy-search states watch for the closest enemy and switch to
 * FIGHT. The fight state runs to a flank point, approaches, waits until its body is low, lunges by
 * pulling head and legs toward the target, and holds on while the jaw bite pierces. All states
 * share motionTarget, which the steering code moves toward, along with subState, misses and the
 * timers below.
 */
using System;
using UnityEngine;

public class Export : Snakes
{
    /// <summary>
    /// Returned from getJointStrengthControl; its restoreLimbsStrength is called when the bite
    /// first pierces.
    /// </summary>
    public ExportJointStrengthControl jointStrengthControl;
    public Rigidbody bodyRigidBody;
    /// <summary>
    /// Helper transform whose forward is set to the enemy's forward, so that its right axis gives
    /// the enemy's sideways direction when flank points are built.
    /// </summary>
    public Transform enemyDir;
    /// <summary>
    /// Point on the head where lunge and latch pulls are applied; a pull off the centre of mass
    /// also turns the head.
    /// </summary>
    public Transform headPullPos;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;

    public Animator bodyAnimator;

    /// <summary>
    /// Body used as the height reference, and so as the origin of the ground raycast in fight
    /// substate 4.
    /// </summary>
    public Rigidbody UpRigidBody;

    /// <summary>
    /// Whether this is piercing decides when fight substate 100 is entered and left.
    /// </summary>
    public ClawHook jawBite;

    /// <summary>
    /// Each leg is pulled toward the target at its pull position during the lunge (substate 5), and
    /// the right legs also while latched (substate 100).
    /// </summary>
    public Rigidbody LeftLeg1;
    public Transform LeftLeg1PullPosition;

    public Rigidbody LeftLeg2;
    public Transform LeftLeg2PullPosition;

    public Rigidbody RightLeg1;
    public Transform RightLeg1PullPosition;

    public Rigidbody RightLeg2;
    public Transform RightLeg2PullPosition;
    

    /// <summary>
    /// Static, so one count is shared by every Export instance.
    /// </summary>
    private static int aliveCount = 0;

    

    /// <summary>
    /// An absolute time in Time.timeSinceLevelLoad units, not a duration; search substate 4 waits
    /// until it passes.
    /// </summary>
    float timeTillNextSearchMove = 0;
    /// <summary>
    /// Seconds spent in the current search walk; a walk is abandoned once this passes 10.
    /// </summary>
    float timeWalking = 0;
    private float timeInState;

    /// <summary>
    /// Set in fight substate 3; the search state uses its own local of the same name.
    /// </summary>
    private float distanceToTarget;

    /// <summary>
    /// Lunges that timed out without a bite. At 2 or more, fight substate 2 stops flanking at once;
    /// a pierce resets it to 0.
    /// </summary>
    private int misses = 0;

    /// <summary>
    /// Grows only while the body is stable and within 15 of a flank point; once it passes 5 s,
    /// flanking ends. It is reset only when flanking ends.
    /// </summary>
    float timeRunningInVicinity = 0;

    protected override void extraStartProcessing()
    {
        // Lets the head spin at up to 15 rad/s under the large torques from restoreSideBalance and
        // steering.
        headRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing(){}

    public bool isUpright()
    {
        // Both stability checks use a 0.3 threshold; the movement methods apply drive forces only
        // when this is true.
        return isFrontDirectionStable(.3f) && isSidewaysDirectionStable(.3f);
    }

    protected override void processIdling()
    {
        // When the body is tipped, only restoreSideBalance acts, so righting is not fought by
        // drive forces.
        if(isUpright())
        {
            balancing(250f, 200f, 5f, 5f);
        }

        restoreSideBalance();
    }

    protected override void processWalking()
    {
        if(isUpright())
        {
            balancing(250f, 200f, 5f, 5f);
            // Walking and running differ only in the steering arguments (1000, 5 here against
            // 1500, 9 when running).
            direction(1000f, 5f);
            applyMotionForces(200, 100, 3.5f);
        }

        restoreSideBalance();
    }

    protected override void processRunning()
    {
        if(isUpright())
        {
            balancing(250f, 200f, 5f, 5f);
            direction(1500f, 9f);
            applyMotionForces(200, 100, 3.5f);
        }

        restoreSideBalance();
    }

    protected override void processAttacking()
    {
        
    }

    /// <summary>
    /// Rights the head from its local axes. When upside down (up.y &lt; 0), it lifts the head by
    /// 250 and rolls it about local z, away from whichever side points up. When upright, it rolls
    /// the head only if right.y is beyond ±0.8, a roll of about 53°. For example, right.y = 0.9
    /// gives a torque of -2000, and right.y = 0.5 gives none.
    /// </summary>
    private void restoreSideBalance()
    {
        if(headRigidBody.transform.up.y < 0){
            headRigidBody.AddForce(Vector3.up * 250f);
            if(headRigidBody.transform.right.y > 0)
            {
                headRigidBody.AddRelativeTorque(0, 0, -2000);
            }
            else
            {
                headRigidBody.AddRelativeTorque(0, 0, 2000);
            }
        }
        else
        { 
            if(headRigidBody.transform.right.y > .8f)
            {
            
                headRigidBody.AddRelativeTorque(0, 0, -2000);
            }
            else if(headRigidBody.transform.right.y < -.8f)
            {
                
                headRigidBody.AddRelativeTorque(0, 0, 2000);
            }
        }
    }

    protected override void processIdleState()
    {

        // Substate 1 starts the idle animation once; from then on each call only polls for
        // enemies.
        if(subState == 1)
        {
            idleInit(.5f);
            subState = 2;
        }

        IAnimalInfo target = enemySearcher.getClosestEnemy();

        // Moves motionTarget to the closest damage point and sets subState to 1, so FIGHT begins
        // at its own initializer.
        if(target != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

    }

    /*
    subState = 1 -> Idle
    subState = 2 -> Find Point
    subState = 3 -> Walk to Point
    subState = 4 -> Idle again
    */
    protected override void processEnemySearchState()
    {
        
        if(subState == 1)
        {
            // Entry waits 1 to 3 s through substate 4 before the first wander point is picked.
            idleInit(.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            subState = 4;
        }
        else if(subState == 2)
        {
            // Offsets 3 to 6 along the flattened right axis and 3 to 6 along the flattened forward
            // axis, each with a random sign. The point therefore lands in one of four diagonal
            // quadrants, between about 4.2 (3,3) and 8.5 (6,6) from the head, at the head's
            // height.
            motionTarget.transform.position = headRigidBody.transform.position + 
            new Vector3(headRigidBody.transform.right.x, 0, headRigidBody.transform.right.z) * UnityEngine.Random.Range(3f, 6f) * Util.negOrPos() + 
            new Vector3(headRigidBody.transform.forward.x, 0, headRigidBody.transform.forward.z) * UnityEngine.Random.Range(3f, 6f) * Util.negOrPos();
            walkInit(.3f, 2.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if(subState == 3)
        {
            float distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // A walk ends on arrival within 1 in 2D or after 10 s, whichever comes first, followed
            // by a pause of 3 to 4.5 s.
            if(distanceToTarget < 1 || timeWalking > 10)
            {
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3, 4.5f);
                idleInit(.5f);
                subState = 4;
            }
        }
        else if(subState == 4)
        {
            if(Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // This check runs after the substate step, so an enemy seen in any substate interrupts the
        // search.
        IAnimalInfo target = enemySearcher.getClosestEnemy();

        if(target != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processFightState()
    {

        IAnimalInfo target = enemySearcher.getClosestEnemy();

        if(target != null)
        {

            if(subState == 1)
            {
                // Runs with animator speed 6, then flanks in substate 2.
                runInit(.5f, 6);   
                timeInState = 0;  
                subState = 2;
            }
            else if(subState == 2)
            {
            
                enemyDir.forward = enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection();
                // The flank points lie 6 either side of the enemy's midpoint along the enemy's
                // right. The nearer one becomes the target: with d1 = 10 and d2 = 14, tPoint1 is
                // chosen.
                Vector3 tPoint1 = enemySearcher.getClosestEnemyMidPointPosition() + enemyDir.right * 6;
                Vector3 tPoint2 = enemySearcher.getClosestEnemyMidPointPosition() - enemyDir.right * 6;

                float d1 = Util.getDistance2D(headRigidBody.transform.position, tPoint1);
                float d2 = Util.getDistance2D(headRigidBody.transform.position, tPoint2);

                if(d1 < d2)
                {
                    motionTarget.transform.position = tPoint1;
                }
                else
                {
                    motionTarget.transform.position = tPoint2;
                }


                if(isSidewaysDirectionStable(.4f) && isFrontDirectionStable(.4f))
                {
                    if(d1 < 15 || d2 < 15)
                    {
                        timeRunningInVicinity += Time.deltaTime;
                    }
                }

                timeInState += Time.deltaTime;

                // Flanking ends when the creature is within 6 of either flank point, has spent 5 s
                // near them, faces an enemy lighter than 50, or has missed twice. It never ends
                // before 0.2 s in this substate.
                if((d1 < 6 ||  d2 < 6 || timeRunningInVicinity > 5 || enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50 || misses >= 2) && timeInState > .2)
                {
                    subState = 3;
                    timeRunningInVicinity = 0;
                }
                
            }
            else if(subState == 3)
            {
                // Approaches the target. It stops within 6, or within 8 when the enemy faces it,
                // but only once it faces the target within 20° and is stable; otherwise it keeps
                // running.
                motionTarget.transform.position = getTargetPoint();

                distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
                if(distanceToTarget < 6 || (distanceToTarget < 8 && isEnemyFacingYou()))
                { 
                    if(isFacingEnemy() && isSidewaysDirectionStable(.3f) && isFrontDirectionStable(.3f))
                    {
                        idleInit(.3f);
                        subState = 4;
                    }
                }
            }
            else if(subState == 4)
            {
                // Turns slowly toward the target while idle. It lunges only once a downward ray
                // (range 5, ground layer) from the height reference hits ground closer than 0.9,
                // so with no such hit it stays here.
                motionTarget.transform.position = getTargetPoint();
                direction(80f, 12f);

                if(Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 5, (int)groundLayer))
                {
                    if(hit.distance < 0.9f)
                    {
                        timeInState = 0;
                        subState = 5;
                    }
                }
            }
            else if(subState == 5)
            {

                timeInState += Time.deltaTime;

                motionTarget.transform.position = getTargetPoint();
                direction(50f, 10f);

                // When more than 2 above ground and not falling faster than 1 per second, the body
                // is pushed down by 400. Otherwise, in the first 0.3 s, it is pushed up by 600
                // when the target is higher than enemySearcher's transform.
                if(distanceToGround > 2 && headRigidBody.velocity.y > -1)
                {
                    headRigidBody.AddForce(new Vector3(0, -400, 0));
                }
                else if(timeInState < .3f && motionTarget.transform.position.y > enemySearcher.transform.position.y)
                {
                    headRigidBody.AddForce(new Vector3(0, 600, 0));
                }

                // The pull is staged. From 0 to 0.3 s the head is pulled with 200 and each leg
                // with 50. From 0.3 to 1 s the head is pulled with 100 and the legs the same. From
                // 1 to 1.5 s there is no pull. At 1.5 s the lunge counts as a miss and the fight
                // restarts at substate 1.
                if(timeInState < .3f)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 200f, headPullPos.position);
                    LeftLeg1.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - LeftLeg1.position) * 50f, LeftLeg1PullPosition.position);
                    LeftLeg2.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - LeftLeg2.position) * 50f, LeftLeg2PullPosition.position);
                    RightLeg1.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - RightLeg1.position) * 50f, RightLeg1PullPosition.position);
                    RightLeg2.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - RightLeg2.position) * 50f, RightLeg2PullPosition.position);
                }
                else if(timeInState < 1)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 100f, headPullPos.position);
                    LeftLeg1.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - LeftLeg1.position) * 50f, LeftLeg1PullPosition.position);
                    LeftLeg2.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - LeftLeg2.position) * 50f, LeftLeg2PullPosition.position);
                    RightLeg1.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - RightLeg1.position) * 50f, RightLeg1PullPosition.position);
                    RightLeg2.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - RightLeg2.position) * 50f, RightLeg2PullPosition.position);
                }
                
                if(timeInState > 1.5f)
                {
                    misses++;
                    subState = 1;
                }
            }

            // Checked after every substate step except 100. A pierce found in the same call as a
            // timeout still enters 100 and resets misses to 0.
            if(subState != 100)
            {
                if(jawBite.isPiercing())
                {
                    misses = 0;
                    bodyAnimator.speed = 1;
                    bodyAnimator.CrossFade("LegsAttack", .3f);
                    jointStrengthControl.restoreLimbsStrength();
                    subState = 100;
                }
            }
            else if(subState == 100)
            {
                motionTarget.transform.position = getTargetPoint();
                
                // While latched, the head is pulled with 50 and the right legs with 150 toward the
                // target; the left legs get no pull. Losing the bite restarts the fight at
                // substate 1.
                headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 50f, headPullPos.position);
                RightLeg1.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - RightLeg1.position) * 150f, RightLeg1PullPosition.position);
                RightLeg2.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - RightLeg2.position) * 150f, RightLeg2PullPosition.position);
                
        
                if(!jawBite.isPiercing())
                {
                    subState = 1;
                }
            }
        }
        else
        {
            // With no enemy left, the creature returns to the default idle mode with subState
            // reset for its entry.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private Vector3 getTargetPoint(){
        // Enemies heavier than 200 are aimed at their closest damage point, and all others at
        // their midpoint; a mass of exactly 200 uses the midpoint.
        if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200)
        {
            return enemySearcher.getClosestDamagePointPosition();
        }else{
            return enemySearcher.getClosestEnemyMidPointPosition();
        }
    }

    private bool isEnemyFacingYou()
    {
        // An angle above 150° between the two forward vectors means the enemy faces roughly
        // opposite, as in a head-on meeting.
        return Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) > 150;
    }

    private bool isFacingEnemy()
    {
        // Only the horizontal direction to motionTarget is compared, so a height difference does
        // not affect the 20° test.
        Vector3 facingVector = motionTarget.transform.position - headRigidBody.transform.position;
        facingVector = new Vector3(facingVector.x, 0, facingVector.z);
        return Vector3.Angle(facingVector, forwardDirection()) < 20 ;
    }

    protected override void processEscape()
    {

    }

    protected override void processForcedRunToDestinationState()
    {
        
        if(subState == 1)
        {
            runInit(.3f, 2.5f);
            subState = 2;
        }
        else if(subState == 2)
        {
            float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);

            // Finishes only when within 1 in 2D and sameFloor agrees, so a point directly above or
            // below does not end the run.
            if(distance < 1 && sameFloor(motionTarget.transform.position))
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if(subState == 1)
        {
            walkInit(.3f, 2.5f);
            subState = 2;
        }
        else if(subState == 2)
        {
            float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);

            if(distance < 1 && sameFloor(motionTarget.transform.position))
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Clears head drag, sets the state, and cross-fades to the idle clip over phade seconds.
    /// </summary>
    private void idleInit(float phade)
    {
        activityMode = ActivityMode.IDLE;
         headRigidBody.drag = 0;
        bodyAnimator.speed = 1;
        bodyAnimator.CrossFade("LegsIdle", phade);
    }

    private void walkInit(float phade, float speed)
    {
        activityMode = ActivityMode.WALK;
         headRigidBody.drag = 0;
        bodyAnimator.speed = speed;
        bodyAnimator.CrossFade("LegsWalk", phade);
    }

    /// <summary>
    /// Uses the same walk clip as walkInit; only activityMode and the animator speed passed in
    /// differ.
    /// </summary>
    private void runInit(float phade, float speed)
    {

        activityMode = ActivityMode.RUN;
        headRigidBody.drag = 0;
        bodyAnimator.speed = speed;
        bodyAnimator.CrossFade("LegsWalk", phade);
    }

    private void attackInit()
    {
        activityMode = ActivityMode.ATTACK;
        bodyAnimator.speed = 1;
        bodyAnimator.CrossFade("LegsWalk", .5f);
    }

    public void playAttackSound()
    {
        // The integer Random.Range excludes its upper bound, so r is 0, 1 or 2 with equal chance,
        // and one of the three clips plays at the creature's position.
        int r = UnityEngine.Random.Range(0, 3);

        if(r == 0)
        {
            AudioManager.addAudioJob(new AudioJob(attackSound1, this.transform.position, 1, .7f));
        }
        else if(r == 1)
        {
            AudioManager.addAudioJob(new AudioJob(attackSound2, this.transform.position, 1, .7f));
        }
        else if(r == 2)
        {
            AudioManager.addAudioJob(new AudioJob(attackSound3, this.transform.position, 1, .7f));
        }   
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the props scale: scale 1 gives 4, and scale 1.5 gives 6.
        return 4 * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        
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
        return 0;
    }

    public override int getPrefabIndex()
    {
        return 0;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.5f;
    }

    public override Vector3 getHeightReferencePos()
    {
        // Makes the upper body, not the head, the point from which height above ground is
        // measured.
        return UpRigidBody.position;
    }

    public override Transform getHeightReference()
    {
        return UpRigidBody.transform;
    }

}
