/*
 * Drives a large snake: the movement handlers turn the current activity mode into balancing,
 * steering and drive forces from Snakes, while the AI handlers choose targets and switch modes.
 * Each AI handler is a small state machine on the inherited subState, where 1 starts the state,
 * and a handler leaves by setting mode and resetting subState to 1. In a fight it chases the
 * target and opens head and jaw within 10 units. It then rises and lunges with forces at
 * pullPosition. While jawBite reports piercing it shakes neckBone from side to side until the bite
 * lets go.
 */
using UnityEngine;

public class Titanoboa : Snakes
{  
    public override float getPrice()
    {
        return 80;
    }

    public override int getPrefabIndex()
    {
        return 37;
    }
    public TitanoboaJointStrengthControl jointStrengthControl;
    public Rigidbody neckBone;
    public Transform pullPosition;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;


    /// <summary>
    /// Static, so one count is shared by every Titanoboa and changed only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;
    public Animator bodyAnimator;
    public Animator headAnimator;
    public Animator jawAnimator;

    public ClawHook jawBite;

    /// <summary>
    /// timeTillNextSearchMove is an absolute timeSinceLevelLoad value, while timeWalking and
    /// timeInState count seconds since their state began.
    /// </summary>
    float timeTillNextSearchMove;
    float timeWalking;
    float timeInState;

    float distanceToTarget;

    /// <summary>
    /// shakingTwisting state: the direction flips at most once per second, and the push lasts for
    /// the first 0.2 seconds after each flip.
    /// </summary>
    bool shakeDirection;
    float nextTimeToChangeShakeDir;
    float timeSinceShakeDirChanged;

    protected override void extraStartProcessing()
    {
        
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    /// <summary>
    /// Only while grounded: it balances without steering or driving, and pushes the head up with
    /// 500 whenever it tilts past 0.3 or its up axis points down.
    /// </summary>
    protected override void processIdling()
    {
      if (!isOffTheGround) 
      {
        balancing(1000, 500, 10, 5);
        // The 0.3 limit is on the y part of the unit forward and right vectors, so a tilt of about
        // 17 degrees in either direction counts as unstable.
        if ((!isFrontDirectionStable(0.3f)) || (!isSidewaysDirectionStable(0.3f))) 
        {
         headRigidBody.AddForce(Vector3.up * 500);
        }
      }
    }
    

    protected override void processWalking()
    {
      if (!isOffTheGround) 
      {
        balancing(1000, 500, 10, 5);
        // Walking caps the drive at a speed of 2 and turns with a speed factor of 4. Drive forces
        // apply only while stable, otherwise the head is lifted instead.
        direction(3000, 4);
        if ((isFrontDirectionStable(0.3f)) && (isSidewaysDirectionStable(0.3f))) 
        {
         applyMotionForces(7000, 2000, 2);
        }
        else
        {
         headRigidBody.AddForce(Vector3.up * 500);
        }
      }

    }

    protected override void processRunning()
    {

      if (!isOffTheGround) 
      {
        balancing(1000, 500, 10, 5);
        direction(3000, 6);
        // Running uses more drive and side force and a speed cap of 4 instead of 2, after a faster
        // turn factor of 6.
        if ((isFrontDirectionStable(0.3f)) && (isSidewaysDirectionStable(0.3f))) 
        {
         applyMotionForces(12000, 3000, 4);
         
        }
        else
        {
         headRigidBody.AddForce(Vector3.up * 500);
        }
      }
    }

    protected override void processAttacking()
    {
        
    }

    protected override void processIdleState()
    {
        if (subState == 1) {
            idleInit(1);
            subState = 2;
        }

        // Any enemy found switches to FIGHT with subState 1, so the fight begins with runInit
        // toward the enemy's closest damage point.
        if (enemySearcher.getClosestEnemy() != null) 
        {
          motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
          subState = 1;
          mode = AIMode.FIGHT;
        }
    }


    /// <summary>
    /// Search cycle: 1 idles and waits 2 to 4 seconds in state 4; state 4 moves on to 2 once the
    /// time passes; 2 picks a flat point 5 to 8 units along the head's right axis and 5 to 8 along
    /// its forward axis, signs from Util.negOrPos, and walks there. State 3 stops within 1 unit
    /// (2D) or after 10 seconds and waits 5 to 8 seconds.
    /// </summary>
    protected override void processEnemySearchState()
    {
      if (subState == 1) {
         idleInit(1);
         timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
         subState = 4;
      }
      else if (subState == 2) {
          motionTarget.transform.position = headRigidBody.transform.position + (new Vector3(headRigidBody.transform.right.x,0 , headRigidBody.transform.right.z ) * Random.Range(5f, 8f) * Util.negOrPos() + new Vector3(headRigidBody.transform.forward.x, 0, headRigidBody.transform.forward.z) * Random.Range(5f, 8f)  *Util.negOrPos()) ;
          walkInit(1f);
          timeWalking = 0;
          subState = 3;
      }

      else if (subState == 3) {
          float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
          timeWalking += Time.deltaTime;
          if (distance < 1 || timeWalking > 10) 
          {
           timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 8f);
           idleInit(1f);
           subState = 4;
          }
      }

      else if (subState == 4) {
        if (Time.timeSinceLevelLoad > timeTillNextSearchMove) 
        {
          subState = 2;
        }
      }

      // Checked after the substate step on every call, so a found enemy overrides whichever search
      // substate is running.
      if (enemySearcher.getClosestEnemy() != null) 
      {
          motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
          subState = 1;
          mode = AIMode.FIGHT;
      }


    }

    protected override void processFightState()
    {
      if (enemySearcher.getClosestEnemy() != null) 
      { 
        // The target is refreshed before the substate step on every call, so the chase and the
        // lunge follow a moving enemy.
        motionTarget.transform.position = getTargetPoint();
        if (subState == 1) {
          runInit(1f);
           subState = 2;
        }
        else if (subState == 2) {
          //detecting approach to enemy

          if (Vector3.Distance(headRigidBody.transform.position, motionTarget.transform.position) < 10) 
          {
            headAnimator.CrossFade("HeadOpen", 0.5f);
            jawAnimator.CrossFade("JawOpen", 0.5f);
            subState = 3;

          }
        }
        else if (subState == 3) {
          // A strong upward push is applied on every call until a downward ray of at most 50 units
          // finds ground more than 2.5 below; if the ray hits nothing, the state stays at 3.
          headRigidBody.AddForce(Vector3.up * 10000);
          if (Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 50, groundLayer)) 
          {
            if (hit.distance > 2.5f) //minimal height at which pulling can be done
            {
             idleInit(1);
             playAttackSound();
             // The drag must come after idleInit, which sets it back to 0; the 3 slows the head
             // during the lunge.
             headRigidBody.drag = 3;
             timeInState = 0;
             subState = 4;
            }
          }
        }
        else if (subState == 4) 
        {
          timeInState += Time.deltaTime;
          // For the first 0.2 seconds both pushes apply (60000 in all), then until 0.5 only 10000,
          // toward the target at pullPosition so the head also turns. After 2 seconds the attack
          // starts again from runInit.
          direction(20000, 10);
          if (timeInState < 0.2f) 
          {
            headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.transform.position) * 50000, pullPosition.position);
          }
          if (timeInState < 0.5f) 
          {
            headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position-headRigidBody.transform.position) * 10000, pullPosition.position);
          }

          if (timeInState > 2) 
          {
           subState = 1;
          }
        }
        else if (subState == 1000) 
        {
          shakingTwisting();

          if (!jawBite.isPiercing()) 
          {
            idleInit(1);
            timeInState = 0;
            subState = 1001;
          }
        }
        else if (subState == 1001) 
        {
          timeInState += Time.deltaTime;
          if (timeInState > 2) {subState = 1;}
        }

        // Checked after the substate step, so a bite from any other substate, including the
        // 2-second wait in 1001, jumps straight to shaking; attackInit sets drag 3.
        if (subState != 1000 && jawBite.isPiercing()) 
        {
         attackInit(0.5f);
         subState = 1000;
        }
      }
      else //lost
      {
        // No enemy left: the fight ends and the default idle mode takes over from its own substate
        // 1.
        subState = 1;
        mode = defaultIdleState;
      }
    }


    /// <summary>
    /// nextTimeToChangeShakeDir starts at 0, so the first call flips at once. Each push is 35000
    /// along neckBone's right axis, signed by direction, plus 10000 downward.
    /// </summary>
    private void shakingTwisting() 
    {
      if (Time.timeSinceLevelLoad > nextTimeToChangeShakeDir) 
      {
        timeSinceShakeDirChanged = 0;
        nextTimeToChangeShakeDir = Time.timeSinceLevelLoad + 1f;
        shakeDirection = !shakeDirection;
      }
      
      timeSinceShakeDirChanged += Time.deltaTime;
      if (timeSinceShakeDirChanged < 0.2f) 
      {
        if (shakeDirection) 
        {
         neckBone.AddForce(neckBone.transform.right * 35000 + Vector3.down * 10000);
        }
        else
        {
         neckBone.AddForce(neckBone.transform.right * -35000 + Vector3.down * 10000);
        }
      }

    }

    private Vector3 getTargetPoint() 
    {
      // Enemies heavier than 300 are aimed at their closest damage point, lighter ones at their
      // midpoint.
      float MassConsideredStrong = 300;

      if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > MassConsideredStrong) 
      {
       return enemySearcher.getClosestDamagePointPosition();
      }
      else 
      {
       return enemySearcher.getClosestEnemyMidPointPosition();
      }

      
    }

    protected override void processEscape()
    {
      
    }

    /// <summary>
    /// Ends within 1 unit of the target and hands over to the default idle mode with subState 1.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
       if (subState == 1) 
       {
         runInit(1);
         subState = 2;
       }
       else if (subState == 2 && Vector3.Distance(headRigidBody.transform.position, motionTarget.transform.position) < 1f) {
         subState = 1;
         mode = defaultIdleState;
       }
    }

    protected override void processForcedWalkToDestinationState()
    {
       if (subState == 1) 
       {
        walkInit(1);
        subState = 2;
       }
       else if (subState == 2 && Vector3.Distance(headRigidBody.transform.position, motionTarget.transform.position) < 1f) {
         subState = 1;
         mode = defaultIdleState;
       }
    }
    

   /// <summary>
   /// The four init methods differ only in activity mode and drag, 3 for attack and 0 otherwise;
   /// all cross-fade the same idle clips over phade seconds.
   /// </summary>
   private void idleInit(float phade) 
   {
     activityMode = ActivityMode.IDLE;
     headRigidBody.drag = 0;
     bodyAnimator.CrossFade("BodyIdle", phade);
     headAnimator.CrossFade("HeadIdle", phade);
     jawAnimator.CrossFade("JawIdle", phade);
     
   }

   private void walkInit(float phade) 
   {
     activityMode = ActivityMode.WALK;
     headRigidBody.drag = 0;
     bodyAnimator.CrossFade("BodyIdle", phade);
     headAnimator.CrossFade("HeadIdle", phade);
     jawAnimator.CrossFade("JawIdle", phade);
   }

   private void runInit(float phade) 
   {
     activityMode = ActivityMode.RUN;
     headRigidBody.drag = 0;
     bodyAnimator.CrossFade("BodyIdle", phade);
     headAnimator.CrossFade("HeadIdle", phade);
     jawAnimator.CrossFade("JawIdle", phade);
   }

   private void attackInit(float phade) 
   {
     activityMode = ActivityMode.ATTACK;
     headRigidBody.drag = 3;
     bodyAnimator.CrossFade("BodyIdle", phade);
     headAnimator.CrossFade("HeadIdle", phade);
     jawAnimator.CrossFade("JawIdle", phade);
   }

   public void playAttackSound() 
   {
     // The integer Random.Range excludes its upper bound, so option is 0, 1 or 2, one per clip.
     int option = UnityEngine.Random.Range(0, 3);
     if (option == 0) {
       AudioManager.addAudioJob(new AudioJob(attackSound1, transform.position, 1, 0.7f));
     }
     else if (option == 1) {
       AudioManager.addAudioJob(new AudioJob(attackSound2, transform.position, 1, 0.7f));
     }
     else if (option == 2) {
       AudioManager.addAudioJob(new AudioJob(attackSound3, transform.position, 1, 0.7f));
     }
   }

   protected override float heightConsideredOffGround() 
   {
    // With a scale of 1.5 the snake counts as off the ground above 18 units.
    return 12 * getPropsOverride().getScale();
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

   public override float forcedMoveFinalDestinationSeparation() 
   {
     return 4;
   }






   
}
