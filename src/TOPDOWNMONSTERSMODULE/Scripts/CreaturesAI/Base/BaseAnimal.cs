/*
 * Runs a physics-driven creature: a per-frame AI state machine (wander, fight, escape, forced
 * moves) chooses a motion target and calls the subclass's idle, walk or run, and helper routines
 * turn targets into forces and torques on mainRigidBody. State passes between frames through the
 * inherited mode and subState fields, with subState 1 used as the entry value whenever mode
 * changes. Timers accumulate Time.deltaTime, so each processor expects one call per frame.
 * checkBalance handles falling over and getting up, and the off-ground hooks record peak fall
 * speed for landing damage; setAI chooses which behaviour variant applies.
 */
using UnityEngine;
using UnityEngine.AI;

public abstract class BaseAnimal : IAnimal{

  /// <summary>
  /// AI1 charges enemies, AI2 circles them, AI3 wanders and flees when one comes within
  /// fleeDistance; the search branches handle only AI1 to AI3.
  /// </summary>
  public enum BaseAnimalAI { AI1, AI2, AI3, AI4 }

  public Rigidbody mainRigidBody;
  public Transform directioner;
  
  public int prefabIndex;
  public float offGroundHeight;
  public float finalDestinationSeparation;
  public float price;
  /// <summary>
  /// Bounds for each of the two horizontal offsets of a wander target: with min 3 and max 6 the
  /// target lies 3 to 6 units along right and 3 to 6 along forward, so up to about 8.5 units away
  /// diagonally.
  /// </summary>
  public float wonderDistanceMin;
  public float wonderDistanceMax;
  public float attackDistance;
  public float circlingDistance;
  public float fleeDistance;
  /// <summary>
  /// Hysteresis for escape: with fleeDistance 10 and fleeBuffer 5, fleeing starts within 10 units
  /// and ends only beyond 15.
  /// </summary>
  public float fleeBuffer;
  public bool fallDamage;
  /// <summary>
  /// Chosen by setAI from the props override.
  /// </summary>
  protected BaseAnimalAI AI;

  //AI state: IDLE
  float timeTillNextSearchMove;
  //AI state: WALK FORCED
  float timeWalking;
  //AI state: FIGHT
  float distanceToTarget;
  float distanceToEnemy;
  float timeTillChangeCirclingPosition;
  //AI state: WALK FORCED TO DESTINATION
  float timeWalkingInVicinity;
  //Falling
  bool isOffBalance;
  /// <summary>
  /// Absolute Time.timeSinceLevelLoad value after which recovery torque starts.
  /// </summary>
  float timeToStartGettingUp;
  /// <summary>
  /// Peak speed seen during the current fall, reset at liftoff.
  /// </summary>
  protected float maxFallSpeed;

  /// <summary>
  /// Called every frame by the state processors; implementations produce the actual motion.
  /// </summary>
  public abstract void idle();
  public abstract void walk();
  public abstract void run();

  //==============================AI STATE PROCESSING========================================================

  protected override void processIdleState(){

    // Idling is wandering while watching for enemies.
    processEnemySearchState();

  }

  protected override void processEnemySearchState() {
    // Wander cycle for AI1 to AI3: 1 sets a 1 to 3 s pause and goes to 4; 4 idles until the pause
    // ends; 2 picks a target; 3 walks until within 1 unit or 10 s pass, then pauses 4 to 7 s in 4.
    if (AI == BaseAnimalAI.AI1 || AI == BaseAnimalAI.AI2 || AI == BaseAnimalAI.AI3){

      if (subState == 1){
        timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
        subState = 4;

      }else if(subState == 2){
        // Right and forward are flattened to the horizontal plane before scaling, so a tilted body
        // still gets a level target.
        motionTarget.position = mainRigidBody.position +
          new Vector3(mainRigidBody.transform.right.x, 0, mainRigidBody.transform.right.z) * Random.Range(wonderDistanceMin, wonderDistanceMax) * Util.negOrPos() +
          new Vector3(mainRigidBody.transform.forward.x, 0, mainRigidBody.transform.forward.z) * Random.Range(wonderDistanceMin, wonderDistanceMax) * Util.negOrPos();
        timeWalking = 0f;
        subState = 3;

      }else if (subState == 3){
        float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
        this.walk();

        timeWalking += Time.deltaTime;
        if (distance < 1f || timeWalking > 10f){
          timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 7f);
          subState = 4;
        }

      }else if (subState == 4){
        this.idle();
        if (Time.timeSinceLevelLoad > timeTillNextSearchMove){
          subState = 2;
        }
      }
    }
    // Runs every frame after the wander step, whatever the substate: AI1 and AI2 switch to FIGHT
    // as soon as any enemy is seen, while AI3 flees only when the closest damage point is within
    // fleeDistance.
    if (enemySearcher.getClosestEnemy() != null){
      if (AI == BaseAnimalAI.AI1 || AI == BaseAnimalAI.AI2){
        subState = 1;
        mode = AIMode.FIGHT;
      }else if (AI == BaseAnimalAI.AI3) {
        if (Vector3.Distance(mainRigidBody.position, enemySearcher.getClosestDamagePointPosition())<fleeDistance){
          subState = 1;
          mode = AIMode.ESCAPE;
        }
      }
    }
  }

  /// <summary>
  /// Each frame re-aims the target 25 units straight away from the enemy and runs; ends when no
  /// enemy is left or the damage point is beyond fleeDistance + fleeBuffer.
  /// </summary>
  protected override void processEscape(){
    if (subState == 1) {
      if (enemySearcher.getClosestEnemy() == null){
        subState = 1;
        mode = AIMode.IDLE;
        return;
      }
      Vector3 dir = mainRigidBody.position - enemySearcher.getClosestEnemy().transform.position;
      dir = new Vector3(dir.x, 0, dir.z);
      // Vector3.Normalize of a zero vector gives zero, so if the positions coincide horizontally
      // the target becomes the body's own position.
      this.motionTarget.position = mainRigidBody.position + Vector3.Normalize(dir) * 25;
      this.run();
      
      if (Vector3.Distance(mainRigidBody.position, enemySearcher.getClosestDamagePointPosition())> fleeDistance + fleeBuffer){
        subState = 1;
        mode = AIMode.IDLE;
      }
    }
  }

  /// <summary>
  /// AI1 chases with a 1-unit band: with attackDistance 3 it runs until under 3, walks while close
  /// and resumes running only above 4, so it does not flicker at the boundary.
  /// </summary>
  protected override void processFightState() {
    if (enemySearcher.getClosestEnemy() != null){

      if (AI == BaseAnimalAI.AI1){
        motionTarget.position = enemySearcher.getClosestDamagePointPosition();
        distanceToEnemy = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

        if (subState == 1) {
          this.run();
          if (distanceToEnemy < attackDistance){
            subState = 2;
          }
        }else if (subState == 2) {
          this.walk();
          if (distanceToEnemy > attackDistance + 1){
            subState = 1;
          }
        }

      }else if (AI == BaseAnimalAI.AI2){
        // AI2 holds a ring: with circlingDistance 12, substate 2 circles between 7 and 17, above
        // 17 it chases again, below 7 it backs off until beyond 12.
        distanceToEnemy = Util.getDistance2D(mainRigidBody.position, enemySearcher.getClosestDamagePointPosition());
        if (subState == 1) {
          motionTarget.position = enemySearcher.getClosestDamagePointPosition();
          this.run();

          if (distanceToEnemy < circlingDistance){
            // Zero makes the first circling frame pick a strafe target at once.
            timeTillChangeCirclingPosition = 0;
            subState = 2;
          }
        }else if (subState == 2) {
          this.walk();

          if (Time.timeSinceLevelLoad > timeTillChangeCirclingPosition ||
              Util.getDistance2D(mainRigidBody.position, motionTarget.position)<1) {
            timeTillChangeCirclingPosition = Time.timeSinceLevelLoad + Util.rand(4f, 8f);
            // Aiming directioner at the enemy makes its right axis perpendicular to the line to
            // it, so the new target lies 5 to 9 units to one side; a new one is picked every 4 to
            // 8 s or on arrival.
            directioner.LookAt(enemySearcher.getClosestDamagePointPosition());
            motionTarget.position = mainRigidBody.position + directioner.right * Util.rand(5f, 9f) * Util.negOrPos();
          }

          if (distanceToEnemy > circlingDistance + 5){
            subState = 1;
          }else if (distanceToEnemy < circlingDistance - 5){
            subState = 3;
          }

        }else if (subState == 3) {

          Vector3 dir = mainRigidBody.position - enemySearcher.getClosestDamagePointPosition();
          dir = new Vector3(dir.x, 0, dir.z);
          this.motionTarget.position = mainRigidBody.position + Vector3.Normalize(dir) * 25;
          this.walk();

          if (distanceToEnemy > circlingDistance){
            timeTillChangeCirclingPosition = 0;
            subState = 2;
          }

        }
      }
    }else{
      // Losing the enemy returns to IDLE with the substate reset for wandering.
      subState = 1;
      mode = AIMode.IDLE;
    }
  }

  /// <summary>
  /// Runs until within 4 units, then walks the rest, giving up after 5 s or finishing within 1
  /// unit; timeWalking is shared with wandering and reset on each entry.
  /// </summary>
  protected override void processForcedRunToDestinationState() {
    if (subState == 1) {
      float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
      this.run();

      if (distance < 4){
        timeWalking = 0f;
        subState = 2;
      }
    }else if (subState == 2) {
      float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

      timeWalking += Time.deltaTime;
      this.walk();

      if (distance < 1 || timeWalking > 5){
        subState = 1;
        mode = defaultIdleState;
      }
    }
  }

  /// <summary>
  /// Substate 1 only resets the vicinity timer, which counts only while within 5 units, so the walk
  /// ends after 6 s spent near the target but may take any time while far away.
  /// </summary>
  protected override void processForcedWalkToDestinationState() {
    
    if (subState == 1) {
      timeWalkingInVicinity = 0f;
      subState = 2;
    }else if (subState == 2) {
      float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
      this.walk();

      if (distance < 1){
        subState = 1;
        mode = defaultIdleState;
      }else if (distance < 5){
        timeWalkingInVicinity += Time.deltaTime;
      }

      if (timeWalkingInVicinity > 6){
        subState = 1;
        mode = defaultIdleState;
      }
    }
  }
  
  //==============================GENERAL HELP METHODS========================================================
  protected void applyRunForces(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed){

    //counteract sideways lateral movement, drift

    if (mainRigidBody.velocity.magnitude < maxSpeed) {
      // Drive is applied only below maxSpeed, always along the flattened forward axis.
      mainRigidBody.AddForce(forwardDirection() * driveForce);
    }

    // The sign of local sideways velocity picks the side; a fixed force always opposes drift, even
    // tiny drift, so it alternates around zero.
    if (mainRigidBody.transform.InverseTransformDirection(mainRigidBody.velocity).x > 0){
      mainRigidBody.AddForce(mainRigidBody.transform.right * -sidewaysMotionStabilityForce);
    }else{
      mainRigidBody.AddForce(mainRigidBody.transform.right * sidewaysMotionStabilityForce);
    }

  }

  /// <summary>
  /// Steering toward motionTargetEffective: desired yaw rate is angle × speed, with its sign set by
  /// which side the target is on; torque is force × the gap to that rate, capped at 5. Example:
  /// desired 2, current 0, force 10 gives +20; current 9 clamps the gap to 5, giving −50.
  /// </summary>
  protected void direction(float force, float speed) {
    Vector3 localMotionTarget = mainRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
    float angle = getAngle(localMotionTarget.x, localMotionTarget.z);

    float maxAngularVel;
    if (localMotionTarget.x > 0){
      maxAngularVel = angle * (float)speed;
    }else{
      maxAngularVel = -angle * (float)speed;
    }

    if (mainRigidBody.angularVelocity.y > maxAngularVel){
      mainRigidBody.AddRelativeTorque(new Vector3(0, -force*differenceClamp(mainRigidBody.angularVelocity.y, maxAngularVel, 5), 0));
    }else{
      mainRigidBody.AddRelativeTorque(new Vector3(0, force*differenceClamp(mainRigidBody.angularVelocity.y, maxAngularVel, 5), 0));
    }

  }

  /// <summary>
  /// Uses the same force and speed on both axes.
  /// </summary>
  protected void balancing(float force, float speed){ //works fine for spheres, not for other shapes (see Omnivorenik for other)

    balancing(force, force, speed, speed);

  }

  /// <summary>
  /// Desired pitch and roll rates are proportional to how far forward and right tilt off horizontal
  /// (their y components): forward.y 0.2 with speed 10 gives a target local x rate of 2; torque is
  /// force × the gap, capped at 5.
  /// </summary>
  protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed){ //works fine for spheres, not for other shapes (see Omnivorenik for other)

    Vector3 localAngVel = mainRigidBody.transform.InverseTransformDirection(mainRigidBody.angularVelocity);

    float maxForwardAngVel = mainRigidBody.transform.forward.y * forwardBalancingSpeed;
    float maxSidewaysAngVel = -mainRigidBody.transform.right.y * sidewaysBalancingSpeed;

    if (localAngVel.x > maxForwardAngVel){
      mainRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClamp(localAngVel.x, maxForwardAngVel, 5), 0, 0));
    }else{
      mainRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(localAngVel.x, maxForwardAngVel, 5), 0, 0));
    }

    if (localAngVel.z > maxSidewaysAngVel){
      mainRigidBody.AddRelativeTorque(new Vector3(0, 0, -sidewaysBalancingForce * differenceClamp(localAngVel.z, maxSidewaysAngVel, 5)));
    }else{
      mainRigidBody.AddRelativeTorque(new Vector3(0, 0, sidewaysBalancingForce * differenceClamp(localAngVel.z, maxSidewaysAngVel, 5)));
    }

  }

  //checking balance (fall)
  protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable,
                              float balancingForce, float balancingSpeed, float timeToGetUpMin, float timeToGetUpMax){

    // Two thresholds: the creature falls when tilt passes the max limits, then after a random
    // delay is pushed upright until within the stable limits; nothing is applied here while
    // waiting.
    if (isOffBalance == true){
      if (Time.timeSinceLevelLoad>timeToStartGettingUp){
        this.balancing(balancingForce, balancingSpeed);

        if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable)){
          isOffBalance = false;
        }
      }
    }else{
      if (!isSidewaysDirectionStable(sidewaysAngleMax) || !isFrontDirectionStable(forwardAngleMax)){
        isOffBalance = true;
        timeToStartGettingUp = Time.timeSinceLevelLoad + Random.Range(timeToGetUpMin, timeToGetUpMax);
      }
    }
  }
  
  /// <summary>
  /// Not normalized, so its length shrinks as the body pitches, weakening the drive in
  /// applyRunForces.
  /// </summary>
  public override Vector3 forwardDirection() {
    return new Vector3(mainRigidBody.transform.forward.x, 0, mainRigidBody.transform.forward.z);
  }

  /// <summary>
  /// |forward.y| is the sine of pitch, so tilt 0.5 allows about 30 degrees; up.y must also be
  /// positive, so upside down always counts as unstable.
  /// </summary>
  public bool isFrontDirectionStable(float tilt){
    return (Mathf.Abs(mainRigidBody.transform.forward.y)<tilt && mainRigidBody.transform.up.y>0);
  }

  public bool isSidewaysDirectionStable(float tilt){
    return (Mathf.Abs(mainRigidBody.transform.right.y)<tilt && mainRigidBody.transform.up.y>0);
  }

  /// <summary>
  /// Absolute gap capped at clamp: (1, 9, 5) gives 5, (1, 3, 5) gives 2.
  /// </summary>
  public float differenceClamp(float num1, float num2, float clamp){

    float dif = Mathf.Abs(num1 - num2);
    if (dif>clamp){
      dif = clamp;
    }
    return dif;
  }

  //============================OTHER BASIC METHODS=========================================================
  protected override void offTheGroundExtraProcessing() {
    // Reset at liftoff so the peak covers only this fall.
    maxFallSpeed = 0;
  }

  protected override void processingFallingExtraProcessing() {
    if (mainRigidBody.velocity.magnitude>maxFallSpeed){
        maxFallSpeed = mainRigidBody.velocity.magnitude;
    }
  }

  protected override void hitTheGroundExtraProcessing() {
    if (fallDamage) {
      // Damage grows with the square of peak speed, scaled by default initial health: speed 10
      // gives 100/100, one full default health, and speed 5 gives a quarter.
      damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100 * damageProcessorScript.getDefaultInitHealth());
    }
  }

  public override Vector3 getHeightReferencePos(){
    return mainRigidBody.position;
  }

  public override Transform getHeightReference() {
    return mainRigidBody.transform;
  }

  public override int getPrefabIndex() {
    return prefabIndex;
  }

  public override float getPrice(){
    return price;
  }

  public override float forcedMoveFinalDestinationSeparation(){
    return finalDestinationSeparation;
  }

  protected override float heightConsideredOffGround() {
    // Threshold grows with the creature's scale.
    return offGroundHeight * getPropsOverride().getScale();
  }

  public override void increaseAliveCount() {
    return;
  }

  public override void decreaseAliveCount() {
    return;
  }

  /// <summary>
  /// Turns off AI processing in the props override, then maps override 0, 1, 2 to AI1, AI2, AI3;
  /// any other value leaves AI unchanged.
  /// </summary>
  public void setAI(){
    getPropsOverride().disableAIProcessing();
    if (getPropsOverride().getAIOverride() == 0){
      AI = BaseAnimalAI.AI1;
    }else if (getPropsOverride().getAIOverride() == 1){
      AI = BaseAnimalAI.AI2;
    }else if (getPropsOverride().getAIOverride() == 2){
      AI = BaseAnimalAI.AI3;
    }
  }

}
