/*
 * Base MonoBehaviour for every unit. On Start it registers the unit in a static list and raises
 * its alive count. Each physics step it waits out a landing or runs falling hooks, and only when
 * grounded does it dispatch to an activity routine by activityMode and an AI routine by mode.
 * Ground contact comes from a throttled downward raycast whose start time is staggered between
 * units. The force and stop methods only set motionTarget, subState and mode, and later physics
 * steps act on them.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IAnimal : MonoBehaviour
{
    /// <summary>
    /// Shared by all units. Start adds to it; OnDestroy removes only a still-living unit, as does
    /// removeFromAnimalRegister. setAnimalRegister replaces the whole list.
    /// </summary>
    public static List<IAnimal> animalRegister = new List<IAnimal>();
    /// <summary>
    /// Each Start takes the current value as its ground-check delay, then adds 0.02. Once the value
    /// exceeds 1 it wraps to 0. For example, the third unit started after a wrap waits an extra
    /// 0.04 seconds.
    /// </summary>
    protected static float nextTimeToCheckForGroundTimeSeparator = 0f;

    public int team;
    public TeamColourSetter teamColourSetter;
    public IAnimalInfo animalInfo;
    /// <summary>
    /// The mode restored by forceStop and by subclass states when they finish.
    /// </summary>
    public AIMode defaultIdleState;

    public IAnimalRigidBodyControl rigidBodyControlScript;
    public IDamageTakerProcessor damageProcessorScript;
    private AnimalPropsOverride propsOverrideScript;

    public Transform motionTarget;
    public Transform motionTargetEffective;
    public GameObject selectCircle;

    public EnemySearcher enemySearcher;
    public Pathfinding pathFindingScript;
    public AnimalStats animalStats;
    public Renderer skinRenderer;

    public AIMode mode;
    public ActivityMode activityMode;

    public LayerMask groundLayer;
    protected RaycastHit hit;
    protected bool isOffTheGround = false;
    private bool processingFalling = false;
    private bool processingLanding = false;
    /// <summary>
    /// An absolute time; landing blocks all processing until the clock passes it.
    /// </summary>
    private float timeLandingIsDone = 0f;
    protected float distanceToGround = 0f;
    protected Vector3 groundPos;
    public GameObject followCamera;

    /// <summary>
    /// Step counter within the current AI mode. Each force and stop method sets it to 1.
    /// </summary>
    protected int subState = 1;
    protected bool isAIOn = true;

    /// <summary>
    /// An absolute time; checkIfOffTheGround does nothing until the clock passes it.
    /// </summary>
    protected float nextTimeToCheckForGround = 0f;



    public abstract void increaseAliveCount();
    public abstract void decreaseAliveCount();
    public abstract Vector3 forwardDirection();
    public abstract float forcedMoveFinalDestinationSeparation(); //distance required from ground for an order to run to destination

    //the horizontal and vertical distance from the motionTarget to the reference point for height and off the ground computations
    public abstract Vector3 getHeightReferencePos();
    public abstract Transform getHeightReference();

    //height above the ground the animal must reach for the animal to be considered not in contact with the ground
    protected abstract float heightConsideredOffGround();

    // extra processing functions \\ 

    protected abstract void offTheGroundExtraProcessing();
    protected abstract void processingFallingExtraProcessing();
    protected abstract void hitTheGroundExtraProcessing();

    //called after all other processing at the end of the start function
    protected abstract void extraStartProcessing();

    //called after all other processing at the end of the fixed update function
    protected abstract void extraFixedUpdateProcessing();

    public abstract int getPrefabIndex(); //custom indexing system
    public abstract float getPrice();


    //main processing
    private void Start()
    {
        // Staggers this unit's first raycast by the shared offset described above.
        nextTimeToCheckForGround = nextTimeToCheckForGroundTimeSeparator + Time.timeSinceLevelLoad;

        if (nextTimeToCheckForGroundTimeSeparator > 1f)
        {
            nextTimeToCheckForGroundTimeSeparator = 0f;
        }

        else
        {
            nextTimeToCheckForGroundTimeSeparator += 0.02f;
        }

        animalRegister.Add(this);


        animalStats.setMainScript(pathFindingScript.getMainScript());
        animalStats.setAnimalScript(this);
        animalStats.setDamageProcessor(damageProcessorScript);

        propsOverrideScript = this.GetComponent<AnimalPropsOverride>();

        if (teamColourSetter != null)
        {
            teamColourSetter.setTeamColour(team);
        }

        // extraStartProcessing runs last, so subclasses see the register entry, stats links and
        // team colour already in place.
        increaseAliveCount();
        mode = defaultIdleState;
        activityMode = ActivityMode.IDLE;

        extraStartProcessing();
    }

    /// <summary>
    /// Priority chain: a 2-second landing window blocks everything, and falling runs only the
    /// falling hook. Only a grounded unit runs activity and AI. For example, after the raycast
    /// reports ground again, hitTheGroundExtraProcessing runs once, and the unit does nothing until
    /// 2 seconds later.
    /// </summary>
    private void FixedUpdate()
    {
        if (processingLanding)
        {
            if (Time.timeSinceLevelLoad > timeLandingIsDone)
            {
                processingLanding = false;
            }
        }
        else if (processingFalling)
        {
            processingFallingExtraProcessing();

            if (!isOffTheGround)
            {
                processingFalling = false;
                processingLanding = true;
                timeLandingIsDone = Time.timeSinceLevelLoad + 2f;
                hitTheGroundExtraProcessing();
            }
        }


        else if (isOffTheGround)
        {
            processingFalling = true;
            offTheGroundExtraProcessing();
        }

        else
        {
            processActivityMode();
            // With AI off, the activity routines still run, so the unit keeps balancing while its
            // mode machine stops.
            if (isAIOn)
            {
                processAIMode();
            }
        }


        // Ground state is refreshed after the dispatch, so each step acts on an earlier check, up
        // to about 0.2 seconds old.
        checkIfOffTheGround();
        extraFixedUpdateProcessing();
    }

    public virtual void forceStop()
    {
        subState = 1;
        mode = defaultIdleState;
    }

    /// <summary>
    /// Only sets the target and mode. The movement happens on later physics steps through
    /// processForcedRunToDestinationState.
    /// </summary>
    public virtual void forceAnimalToRunToDestination(Vector3 destination)
    {
        motionTarget.position = destination;
        subState = 1;
        mode = AIMode.FORCE_RUN_TO_DESTINATION;
        enemySearcher.reset();
    }

    public virtual void forceAnimalToWalkToDestination(Vector3 destination)
    {
        motionTarget.position = destination;
        subState = 1;
        mode = AIMode.FORCE_WALK_TO_DESTINATION;
        enemySearcher.reset();
    }

    /// <summary>
    /// this function does not make the animal move, it just forces the animal to target an enemy
    /// it typically is coupled wit a forceAnimalToRunToDestination call to initiate motion
    /// </summary>
    public virtual void forceAnimalToAttackChosenEnemy(IAnimalInfo chosenEnemy)
    {
        motionTarget.position = chosenEnemy.transform.position;
        subState = 1;
        mode = AIMode.FIGHT;
        enemySearcher.overrideEnemy(chosenEnemy);
    }

    /// <summary>
    /// this function can be used for minor adjustments to the target destination
    /// </summary>
    public void overrideMotionTarget(Vector3 destination)
    {
        motionTarget.position = destination;
    }

    public void turnOffAI()
    {
        isAIOn = false;
        pathFindingScript.disableAgent();


        turnOffAIExtra();
    }

    /// <summary>
    /// Leaves mode and subState untouched, so the AI resumes in whatever state it had when turned
    /// off.
    /// </summary>
    public void turnOnAI()
    {
        isAIOn = true;
        pathFindingScript.enableAgent();
        rigidBodyControlScript.activateAttachedWeapons();

        turnOnAIExtra();
    }

    protected virtual void turnOffAIExtra() { }
    protected virtual void turnOnAIExtra() { }



    protected virtual void processActivityMode()
    {
        // Does nothing once health reaches 0. Any activityMode outside these five is ignored.
        if (damageProcessorScript.getHealth() > 0f)
        {
            if (activityMode == ActivityMode.IDLE)
            {
                processIdling();
            }

            else if (activityMode == ActivityMode.WALK)
            {
                processWalking();
            }

            else if (activityMode == ActivityMode.RUN)
            {
                processRunning();
            }

            else if (activityMode == ActivityMode.FLY)
            {
                processFlying();
            }

            else if (activityMode == ActivityMode.ATTACK)
            {
                processAttacking();
            }
        }
    }

    protected virtual void processIdling() { }
    protected virtual void processWalking() { }
    protected virtual void processRunning() { }
    protected virtual void processFlying() { }
    protected virtual void processAttacking() { }

    protected virtual void processAIMode()
    {
        if (damageProcessorScript.getHealth() > 0f)
        {
            if (mode == AIMode.IDLE)
            {
                processIdleState();
            }

            else if (mode == AIMode.ENEMY_SEARCH)
            {
                processEnemySearchState();
            }

            else if (mode == AIMode.FIGHT)
            {
                processFightState();
            }

            else if (mode == AIMode.FORCE_RUN_TO_DESTINATION)
            {
                processForcedRunToDestinationState();
            }

            else if (mode == AIMode.FORCE_WALK_TO_DESTINATION)
            {
                processForcedWalkToDestinationState();
            }

            else if (mode == AIMode.ESCAPE)
            {
                processEscape();
            }
        }
    }

    protected virtual void processIdleState() { }
    protected virtual void processEnemySearchState() { }
    protected virtual void processFightState() { }
    protected virtual void processForcedRunToDestinationState() { }
    protected virtual void processForcedWalkToDestinationState() { }
    protected virtual void processEscape() { }

    /// <summary>
    /// Casts at most every 0.2 seconds, from getHeightReferencePos straight down up to 1000 units,
    /// against groundLayer only. For example, with a threshold of 2, a hit at distance 2.5 marks
    /// the unit airborne.
    /// </summary>
    protected virtual void checkIfOffTheGround()
    {
        if (Time.timeSinceLevelLoad > nextTimeToCheckForGround)
        {
            nextTimeToCheckForGround = Time.timeSinceLevelLoad + 0.2f;

            if (Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 1000f, groundLayer))
            {
                distanceToGround = hit.distance;
                groundPos = hit.point;

                if (distanceToGround > heightConsideredOffGround())
                {
                    isOffTheGround = true;
                }

                else
                {
                    isOffTheGround = false;
                }
            }

            else
            {
                // Finding no ground records a distance of 1000 and a point 1000 below, and counts
                // the unit as off the ground.
                distanceToGround = 1000f;
                groundPos = getHeightReferencePos() - new Vector3(0f, 1000f, 0f);
                isOffTheGround = true;
            }
        }
    }

    public float getAnimalMass()
    {
        return rigidBodyControlScript.getTotalMass();
    }

    public void setTeam(int team)
    {
        this.team = team;

        if (teamColourSetter != null)
        {
            teamColourSetter.setTeamColour(team);
        }
    }

    public int getTeam()
    {
        return team;
    }

    public float getDistanceToGround()
    {
        return distanceToGround;
    }

    public void showSelectCircle()
    {
        if (selectCircle)
        {
            selectCircle.SetActive(true);
        }
    }

    public void hideSelectCircle()
    {
        if (selectCircle)
        {
            selectCircle.SetActive(false);
        }
    }

    public static List<IAnimal> getAnimalRegister()
    {
        return animalRegister;
    }

    public static void setAnimalRegister(List<IAnimal> newRegister)
    {
        animalRegister = newRegister;
    }

    public static void removeFromAnimalRegister(IAnimal animal)
    {
        animalRegister.Remove(animal);
    }

    //good for small angles on the ortho cameras, but fails on perspective cameras 
    //due to wide view angle and the vertical drop of the perspective at far distances
    protected float getAngle(float x, float y)
    {
        // Returns the angle in radians between (x, y) and the positive y axis, ignoring the sign
        // of x, so the range is 0 to about pi. For example, (1, 1) gives 0.785 and (1, -1) gives
        // 2.356. (0, 0) returns 0, and y = 0 returns pi/2.
        if (x == 0f && y == 0f)
        {
            return 0f;
        }

        else if (y == 0f)
        {
            return 1.5708f;
        }

        else if (y > 0f)
        {
            return Mathf.Atan(Mathf.Abs(x) / Mathf.Abs(y));
        }

        else
        {
            return 3.14159f - Mathf.Atan(Mathf.Abs(x) / Mathf.Abs(y));
        }
    }

    public virtual bool isAlive()
    {
        return damageProcessorScript.isAlive();
    }

    public virtual void kill()
    {
        // The damage is far above any starting health, and the knight's is 250.
        damageProcessorScript.processDamageExtra(5000000000000f); //ensures the animal dies
    }

    public float getMainHealthRatio()
    {
        return damageProcessorScript.getHealthRatio();
    }

    public IDamageTakerProcessor getDamageProcessor()
    {
        return damageProcessorScript;
    }

    public AIMode getCurrentAIMode()
    {
        return mode;
    }

    public ActivityMode getCurrentActivityMode()
    {
        return activityMode;
    }

    public AnimalPropsOverride getPropsOverride()
    {
        return propsOverrideScript;
    }

    public bool sameFloor(Vector3 position, float upTolerance = 0f, float downTolerance = 6f)
    {
        // Both bounds are strict. For example, a reference height of 1.8 with default tolerances
        // accepts y strictly between -4.2 and 1.8.
        return position.y < (getHeightReferencePos().y + upTolerance) && position.y > (getHeightReferencePos().y - downTolerance);
    }

    virtual public void processExplosionOrVenomDamageExtra(float damage, IAnimal inflicterAnimal) { }

    public void OnDestroy()
    {
        // Only a living unit is unregistered and uncounted here. For the knight, processDeathExtra
        // has already lowered the count at death.
        if (isAlive())
        {
            animalRegister.Remove(this);
            decreaseAliveCount();
        }
    }

    virtual public float getLimitCount()
    {
        return 1f;
    }

    virtual public float getPriceExtra()
    {
        return 0f;
    }

    public GameObject getFollowCamera()
    {
        return followCamera;
    }
}
