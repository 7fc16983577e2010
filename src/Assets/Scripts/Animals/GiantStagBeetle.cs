/*
 * Runs a giant stag beetle's AI. The idle, walk and run handlers apply balance, heading and motion
 * forces only while the head passes both stability checks, then always try to right a tilted body.
 * State handlers step through numbered subState values, pick motion targets and crossfade the
 * legs, antlers and rear animators. In a fight the beetle runs at the closest damage point and
 * swings its antlers in range. After a jaw grab it either shakes heavy prey or crushes light prey.
 * Collider pairs for the normal, grab and crunch poses are swapped to match, and a delayed
 * coroutine returns them to normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiantStagBeetle : Snakes
{
    public GiantStagBeetleJointStrengthControl jointStrengthControl;

    public GiantStagBeetleAudio audioControl;

    public AudioClip crunchSound;

    public Animator antlersAnimator;
    public Animator legsAnimator;
    public Animator assAnimator;

    /// <summary>
    /// There is one pair per jaw pose. setNormalColliders, setGrabColliders and setCrunchColliders
    /// each turn one pair on and the other two off.
    /// </summary>
    public GameObject normalColliders1;
    public GameObject normalColliders2;
    public GameObject grabColliders1;
    public GameObject grabColliders2;
    public GameObject crunchColliders1;
    public GameObject crunchColliders2;

    /// <summary>
    /// Spawned at the crushed prey when gore is on. It must carry a BloodSingleExplosion, whose
    /// blood type is set here before its Start runs.
    /// </summary>
    public GameObject crunchBloodExplosionPrefab;

    public ClawHook jawBite;

    /// <summary>
    /// Static, so it counts beetles across all instances; only the two alive-count overrides change
    /// it.
    /// </summary>
    private static int aliveCount = 0;

    private float timeTillNextSearchMove;
    private float timeWalking;
    /// <summary>
    /// Counts seconds in fight steps 1001 and 1002. It is reset on each new grab and again on
    /// entering 1002.
    /// </summary>
    private float timeInState;

    protected override void extraStartProcessing()
    {
        // Raises the head's angular speed cap above Unity's default of 7 rad/s, so the large
        // turning and righting torques aren't clipped.
        headRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Both stability checks must pass at 0.3; otherwise only the righting call below acts this
        // step, since it runs regardless.
        if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
        {
            balancing(600, 400, 5, 5);
        }

        restoreSideBalance();
    }

    protected override void processWalking()
    {
        if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
        {
            balancing(600, 400, 5, 5);

            direction(1000, 5);

            applyMotionForces(1200, 600, 2.2f);
        }

        restoreSideBalance();
    }

    protected override void processRunning()
    {
        if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
        {
            balancing(600, 400, 5, 5);

            direction(1500, 10);

            applyMotionForces(2000, 900 , 5.5f);
        }

        restoreSideBalance();
    }

    protected override void processAttacking()
    {

    }

    /// <summary>
    /// Rolls the head about its local Z to level it. If up.y is negative the beetle is upside down,
    /// so it is lifted by 400 and rolled by 1000 toward lowering the side whose right.y is raised.
    /// When upright it acts only once right.y passes ±0.8, a roll of about 53 degrees (asin 0.8),
    /// and leaves smaller tilts to balancing.
    /// </summary>
    private void restoreSideBalance()
    {
        if (headRigidBody.transform.up.y < 0)
        {
            headRigidBody.AddForce(Vector3.up * 400);

            if (headRigidBody.transform.right.y > 0)
            {
                headRigidBody.AddRelativeTorque(0, 0, -1000);
            }
            else
            {
                headRigidBody.AddRelativeTorque(0, 0, 1000);
            }
        }
        else
        {
            if (headRigidBody.transform.right.y > 0.8f)
            {
                headRigidBody.AddRelativeTorque(0, 0, -1000);
            }
            else if (headRigidBody.transform.right.y < -0.8f)
            {
                headRigidBody.AddRelativeTorque(0, 0, 1000);
            }
        }
    }

    protected override void processIdleState()
    {
        // Step 1 runs once on entry, then step 2 only waits; the normal colliders come back 1 s
        // later.
        if (subState == 1)
        {
            idleInit(0.5f);
            StartCoroutine(restoreAntlerColliders(1));

            subState = 2;
        }

        // Any enemy switches the mode to FIGHT with subState 1, so the fight state starts at its
        // run setup.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    /// <summary>
    /// Wanders until an enemy appears, cycling through steps 1, 4, 2, 3, 4, 2. Step 4 waits for
    /// timeTillNextSearchMove, step 2 picks a random point, and step 3 walks until within 1 unit or
    /// until 10 s pass. Random.Range with int arguments excludes the max, so the first pause is 1
    /// or 2 s and later pauses are 3 or 4 s.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
            StartCoroutine(restoreAntlerColliders(1));

            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1, 3);

            subState = 4;
        }
        else if (subState == 2)
        {
            // Offsets the target by 5 or 6 along the head's right and by 5 or 6 along its forward,
            // each multiplied by Util.negOrPos(). Only the x and z parts are used, so the offset
            // stays horizontal.
            motionTarget.transform.position = headRigidBody.transform.position + new Vector3(headRigidBody.transform.right.x, 0, headRigidBody.transform.right.z) *
                Random.Range(5, 7) * Util.negOrPos() + new Vector3(headRigidBody.transform.forward.x, 0, headRigidBody.transform.forward.z) *
                Random.Range(5, 7) * Util.negOrPos();

            walkInit(0.5f, 2);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float dist = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The 10 s cap keeps an unreachable point from stalling the search.
            if (dist < 1 || timeWalking > 10)
            {
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3, 5);

                idleInit(0.5f);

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

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    /// <summary>
    /// Step 1 sets up the run and the normal colliders. Step 2 approaches until within 6 units on
    /// the same floor. Step 3 swings the antlers and falls back to 1 beyond 7 units or off the
    /// floor; the gap between 6 and 7 stops flipping at a single distance. Step 1000 waits for a
    /// heavy catch to be released, 1001 holds a light one, and 1002 waits 1 s before returning to
    /// 1.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            if (subState == 1)
            {
                runInit(0.5f, 5);
                setNormalColliders();

                subState = 2;
            }
            else if (subState == 2)
            {
                if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 6 && 
                    sameFloor(motionTarget.transform.position, 1, 2))
                {
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);

                setAntlersAttack();

                if (distance > 7 || !sameFloor(motionTarget.transform.position, 1, 2))
                {
                    subState = 1;
                }
            }
            else if (subState == 1000) // looking for fresh kill
            {
                if(!jawBite.isPiercing())
                {
                    subState = 1;
                }
            }
            else if (subState == 1001) // got fresh kill
            {
                timeInState += Time.deltaTime;

                // The crunch comes once timeInState passes 1.5 s, counted from the grab that reset
                // it. The collider restore 1 s later lines up with the 1 s that step 1002 waits.
                if (timeInState > 1.5f)
                {
                    AudioManager.addAudioJob(new AudioJob(crunchSound, transform.position, 1f, 0.5f));

                    jawBite.getPiercedAnimalScript().kill();

                    if (GameSettings.isGoreOn())
                    {
                        GameObject bloodExplosion = Instantiate(crunchBloodExplosionPrefab, jawBite.getPiercedRigidBody().transform.position, Quaternion.identity);

                        // Set right after Instantiate and before the new object's Start runs, so
                        // the effect picks the prey's blood material.
                        bloodExplosion.GetComponent<BloodSingleExplosion>().bloodType = jawBite.getPiercedAnimalScript().getDamageProcessor().getBloodType();

                        bloodExplosion.transform.parent = transform;
                    }

                    setCrunchColliders();

                    StartCoroutine(restoreAntlerColliders(1));
                    
                    timeInState = 0;

                    subState = 1002;
                }
            }
            else if (subState == 1002) // crunching bone
            {
                timeInState += Time.deltaTime;

                if (timeInState > 1.0f)
                {
                    subState = 1;
                }
            }

            // Runs after the step logic. Any step below 1000 that finds the jaw piercing starts a
            // grab, while steps from 1000 up are skipped so a hold isn't restarted. Prey with mass
            // over 100 or initial health over 600 is only shaken (1000); anything else is held for
            // a crunch (1001). For example, mass 40 and initial health 300 gives 1001.
            if (subState < 1000 && jawBite.isPiercing())
            {
                setGrabColliders();
                timeInState = 0;

                if (jawBite.getPiercedAnimalMass() > 100 || 
                    jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth()>600)
                {
                    assAnimator.CrossFade("AssShake", 0.5f);
                    subState = 1000;
                }
                else
                {
                    idleInit(0.5f);
                    subState = 1001;
                }
                antlersAnimator.Play("AntlersHold");
            }

            audioControl.processAttackSounds();
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private IEnumerator restoreAntlerColliders(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        setNormalColliders();
    }

    private void setNormalColliders()
    {
        normalColliders1.SetActive(true);
        normalColliders2.SetActive(true);

        grabColliders1.SetActive(false);
        grabColliders2.SetActive(false);

        crunchColliders1.SetActive(false);
        crunchColliders2.SetActive(false);
    }

    private void setCrunchColliders()
    {
        normalColliders1.SetActive(false);
        normalColliders2.SetActive(false);

        grabColliders1.SetActive(false);
        grabColliders2.SetActive(false);

        crunchColliders1.SetActive(true);
        crunchColliders2.SetActive(true);
    }

    private void setGrabColliders()
    {
        normalColliders1.SetActive(false);
        normalColliders2.SetActive(false);

        grabColliders1.SetActive(true);
        grabColliders2.SetActive(true);

        crunchColliders1.SetActive(false);
        crunchColliders2.SetActive(false);
    }

    protected override void processEscape()
    {

    }

    /// <summary>
    /// Picks the swing from the target's height against the head: more than 0.5 above gives high,
    /// above but within 0.5 gives normal, and level or below gives low. With the head at y 2, a
    /// target at 2.7 gives high, 2.3 gives normal and 1.8 gives low. Play is skipped while layer 0
    /// is already in that state, so the swing isn't reissued every frame.
    /// </summary>
    private void setAntlersAttack()
    {
        if (motionTarget.transform.position.y > headRigidBody.transform.position.y + 0.5f)
        {
            if (!antlersAnimator.GetCurrentAnimatorStateInfo(0).IsName("AntlersAttackHigh"))
            {
                antlersAnimator.Play("AntlersAttackHigh");
            }
        }
        else if (motionTarget.transform.position.y > headRigidBody.transform.position.y)
        {
            if (!antlersAnimator.GetCurrentAnimatorStateInfo(0).IsName("AntlersAttack"))
            {
                antlersAnimator.Play("AntlersAttack");
            }
        }
        else
        {
            if (!antlersAnimator.GetCurrentAnimatorStateInfo(0).IsName("AntlersAttackLow"))
            {
                antlersAnimator.Play("AntlersAttackLow");
            }
        }
    }

    /// <summary>
    /// Forced moves run with the legs at speed 5, or walk at speed 2, until within 1 unit on the
    /// same floor. They then drop to the default idle state at step 1.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            runInit(0.5f, 5);
            StartCoroutine(restoreAntlerColliders(1));

            subState = 2;
        }
        else if (subState == 2)
        {
            if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1 && sameFloor(motionTarget.transform.position, 0, 2))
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
            walkInit(0.5f, 2);

            StartCoroutine(restoreAntlerColliders(1));

            subState = 2;
        }
        else if (subState == 2)
        {
            if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// The legs speed is reset to 1 so a walk or run playback rate doesn't carry into idle; all
    /// three animators crossfade over phade seconds.
    /// </summary>
    private void idleInit(float phade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.speed = 1; // Idle

        antlersAnimator.CrossFade("AntlersIdle", phade);
        assAnimator.CrossFade("AssIdle", phade);
        legsAnimator.CrossFade("LegsIdle", phade);
    }

    private void walkInit(float phade, float speed)
    {
        activityMode = ActivityMode.WALK;

        // Scales the legs animator's playback rate: the callers here pass 2 for walking and 5 for
        // running.
        legsAnimator.speed = speed; // Walk

        antlersAnimator.CrossFade("AntlersIdle", phade);
        assAnimator.CrossFade("AssIdle", phade);
        legsAnimator.CrossFade("LegsWalk", phade);
    }

    private void runInit(float phade, float speed)
    {
        activityMode = ActivityMode.RUN;

        legsAnimator.speed = speed; // Run

        antlersAnimator.CrossFade("AntlersIdle", phade);
        assAnimator.CrossFade("AssIdle", phade);
        legsAnimator.CrossFade("LegsRun", phade);
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale, so a scale of 1.5 gives 4.5.
        return 3 * getPropsOverride().getScale();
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
        return 50;
    }

    public override int getPrefabIndex()
    {
        return (int)AnimalIndex.STAG_BEETLE;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2;
    }
}
