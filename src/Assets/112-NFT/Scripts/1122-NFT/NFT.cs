/*
 * Controls a walking body in a fight. It walks toward the nearest enemy damage point and releases
 * a balloon bomb every 10 to 12 s. Within 2 m it spins in place for 1.5 s with damage objects
 * switched on. Idle, walk and run add balancing and steering forces only while both stability
 * checks pass, while attacking always balances with stronger values. The legs animator changes
 * only when the requested clip differs, so the mode setters can be called every frame, and the
 * alive count is one static value shared by every instance.
 */
using UnityEngine;

public class NFT : GenericAnimal
{
    public Animator legsAnimator;
    public Animator fakeBalloonAnimator;
    public AudioClip bitcoinSound;
    public NFTJointStrengthControl jointStrengthControl;
    public Rigidbody footLRigiBody;
    public Rigidbody footRRigiBody;
    public Rigidbody torsoTop;
    public GameObject bitcoin;
    public GameObject inflicters1;
    public GameObject inflicters2;
    public Transform balloonCreationPos;
    public GameObject balloonPrefab;

    private static int aliveCount = 0;
    private string legsAnimation = "";
    private int attackState = 0;
    private float timeInState = 0.0f;
    private float nextTimeToSpin = 0.0f;
    private float distanceToTarget2D;
    /// <summary>
    /// This starts at zero, so the first fight call in sub-state 1 creates a balloon at once.
    /// </summary>
    private float nextTimeToCreateBalloon;

    protected override void extraStartProcessing()
    {
        // Unity's default angular velocity limit is 7 rad/s; raising it lets the spin torque turn
        // the body faster.
        mainRigidBody.maxAngularVelocity = 25.0f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(3500.0f, 3500.0f, 7.0f, 7.0f);
        }
        checkBalance(
            0.4f, 0.4f, 0.2f, 0.2f, 4000.0f, 5.0f, 1.5f, 2.0f
        );
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(3500.0f, 3500.0f, 7.0f, 7.0f);
            direction(1500.0f, 7.0f);
        }
        checkBalance(
            0.4f, 0.4f, 0.2f, 0.2f, 4000.0f, 5.0f, 1.5f, 2.0f
        );
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(3500.0f, 3500.0f, 7.0f, 7.0f);
            direction(2000.0f, 10.0f);
            applyRunForces(1000.0f, 500.0f, 5.0f);
        }
        checkBalance(
            0.4f, 0.4f, 0.2f, 0.2f, 4000.0f, 5.0f, 1.5f, 2.0f
        );
    }

    protected override void processAttacking()
    {
        // No stability check here, so balancing and run forces act on every step of an attack.
        balancing(6000.0f, 6000.0f, 10.0f, 10.0f);
        applyRunForces(1000.0f, 500.0f, 5.0f);
    }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1.0f);
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1.0f);
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 1.4f);
    }

    public void attack()
    {
        activityMode = ActivityMode.ATTACK;
        // Reuses the idle clip, so moving from idle to attack neither restarts the fade nor
        // changes the speed.
        legsAnimatorPlay("LegsIdle", 0.3f, 1.0f);
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
            // Sub-state 1 approaches the target and releases balloons; sub-state 2 runs the spin.
            if (subState == 1)
            {
                walk();
                createBalloon();
                if (distanceToTarget2D < 2.0f && Time.timeSinceLevelLoad > nextTimeToSpin)
                {
                    // The cooldown counts from the start of the spin. With a roll of 3.2 s and a
                    // spin of about 1.5 s, the next spin can begin about 1.7 s after this one
                    // ends.
                    nextTimeToSpin = Time.timeSinceLevelLoad + Util.rand(3.0f, 3.5f);
                    attackState = 1;
                    subState = 2;
                }
            }
            else if (subState == 2)
            {
                attack();
                if (attackState == 1)
                {
                    // This branch runs once per spin; attackState 2 takes over on the next call.
                    AudioManager.addAudioJob(new AudioJob(bitcoinSound, mainRigidBody.position, 1.0f, 0.7f));
                    bitcoin.SetActive(true);
                    inflicters1.SetActive(true);
                    inflicters2.SetActive(true);
                    timeInState = 0.0f;
                    attackState = 2;
                } 
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;
                    // Applies a torque of 70,000 about the world Y axis on every call until the
                    // accumulated time passes 1.5 s.
                    mainRigidBody.AddTorque(new Vector3(0, 70000.0f, 0));
                    if (timeInState > 1.5f)
                    {
                        // attackState stays at 2 until the next spin sets it back to 1.
                        subState = 1;
                    }
                }
            }
        }
        else
        {
            // With no enemy, the fight resets to the approach sub-state and the body returns to
            // its default idle mode.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private void createBalloon()
    {
        if (Time.timeSinceLevelLoad > nextTimeToCreateBalloon)
        {
            nextTimeToCreateBalloon = Time.timeSinceLevelLoad + Util.rand(10.0f, 12.0f);
            fakeBalloonAnimator.Play("FakeBalloonShow");
            var balloonObject = Instantiate(balloonPrefab, balloonCreationPos.position, balloonCreationPos.rotation); 
            balloonObject.transform.parent = transform;
            // The cast throws if animalInfo is not an NFTInfo. The balloon receives this animal,
            // the damage multiplier, the upper torso body for its joint, and this object as its
            // owner.
            balloonObject.GetComponent<Balloon>().init(this, getPropsOverride().getDamageMultiplier(), torsoTop, gameObject, (NFTInfo)animalInfo);
        }
    }
    
    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        // A repeated request for the same clip is ignored, so the speed changes only together with
        // the clip.
        if (legsAnimation != anim)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    public override float minWonderDistance()
    {
        return 5.0f;
    }

    public override float maxWonderDistance()
    {
        return 8.0f;
    }

    public override float minTimeTillHeadTurn()
    {
        return 2.0f;
    }

    public override float maxTimeTillHeadTurn()
    {
        return 4.0f;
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
        return 3.0f;
    }
    
    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.5f;
    }
    
    protected override float heightConsideredOffGround()
    {
        // Scales with body size: scale 2 gives 10.
        return 5.0f * getPropsOverride().getScale();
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
        return 150.0f;
    }

    public override int getPrefabIndex()
    {
        return 152;
    }
}
