/*
 * Drives the praying mantis. Its locomotion modes pick animator states and apply balance and
 * steering forces. A fight state machine chases the nearest enemy, punches with both arms and
 * reacts to prey caught on four claw hooks. processFightState steps through a subState number from
 * 1 to 6, with an inner attackState for the attack phases, and the mass of the caught prey chooses
 * between throwing it, crushing it or plain talon damage. A separate bite path for first-person
 * control reuses the punch force timeline with its own timers. The remaining overrides return
 * fixed tuning values to GenericAnimal.
 */
using UnityEngine;

public class PrayingMantis : GenericAnimal {

    /// <summary>
    /// Static, so one counter is shared by every mantis instance.
    /// </summary>
    private static int aliveCount = 0;

    public int prefabIndex = 0;

    public PrayingMantisJointStrengthControl jointStrengthControl;
    public Animator legsAnimator, armsAnimator;
    /// <summary>
    /// Arm segments that receive pull forces: the punch uses the 3 bodies and the crush uses the 2
    /// bodies.
    /// </summary>
    public Rigidbody armL2Rigidbody, armL3Rigidbody, armR2Rigidbody, armR3Rigidbody;
    /// <summary>
    /// Ref transforms are the points the aim direction is measured from; Pos transforms are the
    /// points where force is applied.
    /// </summary>
    public Transform armLPullRef1, armLPullRef2, armRPullRef1, armRPullRef2, armLPullPos1, armLPullPos2, 
        armRPullPos1, armRPullPos2;
    /// <summary>
    /// Claw hooks, always checked in the fixed order L1, L2, R1, R2 whenever a single caught animal
    /// is needed.
    /// </summary>
    public ClawHook piercerL1, piercerL2, piercerR1, piercerR2;
    public GameObject crunchBloodExplosionPrefab;

    public AudioClip crushSound;
    public AudioClip sound1, sound2, sound3, sound4, sound5;

    /// <summary>
    /// Last state names passed to the play helpers, used to skip repeated cross-fades.
    /// </summary>
    string legsAnimation = "";
    string armsAnimation = "";

    /// <summary>
    /// An attackState of 1 sets up an attack's animation and strength, and 2 runs its timed forces;
    /// timeInState counts seconds within that phase.
    /// </summary>
    private int attackState = 0;
    private float timeInState = 0;
    /// <summary>
    /// Absolute times compared with Time.timeSinceLevelLoad, so the starting value of zero lets the
    /// first attack and the first sound fire at once.
    /// </summary>
    private float timeTillNextAttack = 0;
    private float distanceToTarget2D = 0;
    private float nextTimeToPlaySound = 0f;
    /// <summary>
    /// Set from outside to request a first-person bite; BiteInFps consumes it on its next call.
    /// </summary>
    public bool UserUseBite;
    /// <summary>
    /// The first-person attack keeps its own cooldown, timer and phase, separate from the fields
    /// the AI fight machine uses.
    /// </summary>
    private float timeTillNextPKFPS = 0;
    private float timeInStateFPS = 0;
    private int stateFps = 0;
    private bool isStartAttack = false;

    protected override void extraStartProcessing() {
        // Caps the main body's spin at 50 radians per second; the crush phase applies a large yaw
        // torque to this body.
        mainRigidBody.maxAngularVelocity = 50;
    }

    protected override void extraFixedUpdateProcessing() {
        
    }

    protected override void processIdling() {
        // Balancing forces apply only while both directions pass the 0.4 stability check;
        // checkBalance runs on every call regardless.
        if (isSidewaysDirectionStable(0.4f)&&isFrontDirectionStable(0.4f)) balancing(8000, 8000, 7, 7);
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000, 7, 1, 1.5f);
    }

    protected override void processWalking() {
        // Walking balances harder than idling (12000 against 8000) and adds steering.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(12000, 12000, 10, 10);
            direction(2000, 7);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000, 7, 1, 1.5f);
    }

    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(12000, 12000, 10, 10);
            direction(3000, 10);
            // Running also adds run forces; all three force calls are skipped while the body is
            // unstable.
            applyRunForces(1000, 700, 6);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 5000, 7, 1, 1.5f);
    }

    protected override void processAttacking() {
        
    }

    public override void idle() {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1);
        armsAnimatorPlay("ArmsIdle", 0.3f, 1);
    }

    public override void walk() {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1);
        armsAnimatorPlay("ArmsWalk", 0.3f, 1);
    }

    public void walkFight() {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1);
        armsAnimatorPlay("ArmsAttackStance", 0.3f, 1);
    }

    public override void run() {
        activityMode = ActivityMode.RUN;
        // Legs play at five times normal speed for the run gait; runFight asks for four.
        legsAnimatorPlay("LegsRun", 0.3f, 5);
        armsAnimatorPlay("ArmsRun", 0.3f, 1);
    }

    public void runFight() {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 4);
        armsAnimatorPlay("ArmsAttackStance", 0.3f, 1);
    }

    /// <summary>
    /// Cross-fades and sets speed only when the name differs from the last one requested. Repeating
    /// a name changes neither the state nor its speed, and CrossFade calls made directly on the
    /// animator elsewhere are not recorded here.
    /// </summary>
    private void legsAnimatorPlay(string anim, float crossPhade, float speed) {
        if (legsAnimation != anim) {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    private void armsAnimatorPlay(string anim, float crossPhade, float speed) {
        if (armsAnimation != anim) {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    protected override void processFightState() {
        // Each call first retargets motion to the closest enemy damage point and measures the
        // horizontal distance that the substates below read.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

            // Substate 1 runs once each time a fight starts, then hands over to running.
            if (subState == 1) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                subState = 2;
            } else if (subState == 2) { //running
                runFight();
                jointStrengthControl.setArmsNormalStrength(); //this prevents bad rotations on arms
                // Switching to walking below 4 units and back to running above 5 leaves a band
                // between them where the current substate holds.
                if (distanceToTarget2D < 4) subState = 3;
            } else if (subState == 3) { //walking until attack again or run
                walkFight();
                jointStrengthControl.setArmsNormalStrength();
                // The cooldown check runs before the distance check, so if both pass in one call
                // the distance check wins. subState ends at 2, and the new cooldown of 1 to 1.2
                // seconds has already been spent.
                if (Time.timeSinceLevelLoad > timeTillNextAttack) {
                    timeTillNextAttack = Time.timeSinceLevelLoad + Util.rand(1F, 1.2F);
                    attackState = 1;
                    subState = 4;
                }
                if (distanceToTarget2D > 5) subState = 2; //run
            } else if (subState == 4) { //first punch attack
                // First call of an attack: stiffen the arms, start the animation and reset the
                // phase timer; forces start on the next call.
                if (attackState == 1) { //configurar animações
                    jointStrengthControl.setArmsStrongStrength();
                    armsAnimator.CrossFade("PunchDownWithArms", 0.2f);
                    timeInState = 0;
                    attackState = 2;
                } else if (attackState == 2) {
                    timeInState += Time.deltaTime;
                    // For the first 0.5 seconds the forearms are lifted with a force of 500. After
                    // that they are driven 5000 down plus 3000 toward the target, and at 0.9
                    // seconds the fight returns to walking. At exactly 0.5 neither force applies.
                    if (timeInState < 0.5f) {
                        armL3Rigidbody.AddForceAtPosition(Vector3.up * 500, armLPullPos2.position);
                        armR3Rigidbody.AddForceAtPosition(Vector3.up * 500, armRPullPos2.position);
                    }
                    if (timeInState > 0.5f) {
                        jointStrengthControl.setArmsNormalStrength(); //this prevents bad rotations on arms
                        // The aim direction is normalized, so the pull toward the target is 3000
                        // at any range: a target 4 units away gets the same pull as one 1 unit
                        // away.
                        armL3Rigidbody.AddForceAtPosition(Vector3.down * 5000 + 
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - armLPullRef1.position) * 3000,
                            armLPullPos1.position);
                        armR3Rigidbody.AddForceAtPosition(Vector3.down * 5000 + 
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - armRPullRef1.position) * 3000,
                            armRPullPos1.position);
                    }
                    if (timeInState > 0.9f) {
                        subState = 3;
                    }
                }
            } else if (subState == 5) { //hook animal and talon attack
                if (attackState == 1) { //configurar animações
                    jointStrengthControl.setArmsStrongStrength();
                    armsAnimator.CrossFade("CrushMediumSizedAnim", 0.3f);
                    timeInState = 0;
                    attackState = 2;
                } else if (attackState == 2) {
                    timeInState += Time.deltaTime;
                    // Pulls both mid-arm segments down by 2000 on every call for the whole phase.
                    armL2Rigidbody.AddForceAtPosition(Vector3.down * 2000, armLPullPos1.position);
                    armR2Rigidbody.AddForceAtPosition(Vector3.down * 2000, armRPullPos1.position);
                    // From 0.7 seconds the body also balances and spins around the vertical axis
                    // while the arms keep pulling.
                    if (timeInState > 0.7f) {
                        balancing(8000, 8000, 10, 10);
                        mainRigidBody.AddTorque(new Vector3(0, 150000, 0));
                    }
                    if (timeInState > 1) {
                        // Only the first piercing hook, in L1, L2, R1, R2 order, takes the 1000
                        // damage and is released. If none is piercing, damagePos stays at the zero
                        // vector and the blood type stays red.
                        float damage = 1000 * getPropsOverride().getDamageMultiplier();
                        Vector3 damagePos = new Vector3();
                        BloodType bloodType = BloodType.RED_BLOOD;
                        if (piercerL1.isPiercing()) {
                            piercerL1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerL1.stopPiercing();
                            damagePos = piercerL1.getPiercedRigidBody().position;
                            bloodType = piercerL1.getPiercedAnimalScript().damageProcessorScript.bloodType;
                        } else if (piercerL2.isPiercing()) {
                            piercerL2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerL2.stopPiercing();
                            damagePos = piercerL2.getPiercedRigidBody().position;
                            bloodType = piercerL2.getPiercedAnimalScript().damageProcessorScript.bloodType;
                        } else if (piercerR1.isPiercing()) {
                            piercerR1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerR1.stopPiercing();
                            damagePos = piercerR1.getPiercedRigidBody().position;
                            bloodType = piercerR1.getPiercedAnimalScript().damageProcessorScript.bloodType;
                        } else if (piercerR2.isPiercing()) {
                            piercerR2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerR2.stopPiercing();
                            damagePos = piercerR2.getPiercedRigidBody().position;
                            bloodType = piercerR2.getPiercedAnimalScript().damageProcessorScript.bloodType;
                        }
                        if (GameSettings.isGoreOn()) {
                            // The blood effect is parented to the mantis; it and the crush sound
                            // both use the pierced body's position.
                            GameObject be = Instantiate(crunchBloodExplosionPrefab, damagePos, Quaternion.identity);
                            be.GetComponent<BloodSingleExplosion>().bloodType = bloodType;
                            be.transform.parent = this.transform;
                        }
                        AudioManager.addAudioJob(new AudioJob(crushSound, damagePos, 0.5f, 0.8f));
                        // Back to walking; because subState is no longer 5, the mass check below
                        // runs in this same call for any hook still holding prey.
                        subState = 3;
                    }
                }
            } else if (subState == 6) { //throw animal in the air and talon attack
                if (attackState == 1) { //configurar animações
                    jointStrengthControl.setArmsStrongStrength();
                    armsAnimator.CrossFade("ThrowInTheAir", 0.3f);
                    timeInState = 0;
                    attackState = 2;
                } else if (attackState == 2) {
                    timeInState += Time.deltaTime;
                    // At 0.5 seconds every piercing hook deals 300 damage and lets go, unlike the
                    // crush, which damages only one. Hooks holding nothing are disabled for 0.5
                    // seconds.
                    if (timeInState > 0.5f) {
                        float damage = 300 * getPropsOverride().getDamageMultiplier();
                        if (piercerL1.isPiercing()) {
                            piercerL1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerL1.stopPiercing();
                        } else piercerL1.disableTemporarily(0.5f);
                        if (piercerL2.isPiercing()) {
                            piercerL2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerL2.stopPiercing();
                        } else piercerL2.disableTemporarily(0.5f);
                        if (piercerR1.isPiercing()) {
                            piercerR1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerR1.stopPiercing();
                        } else piercerR1.disableTemporarily(0.5f);
                        if (piercerR2.isPiercing()) {
                            piercerR2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerR2.stopPiercing();
                        } else piercerR2.disableTemporarily(0.5f);
                        subState = 3;
                    }
                }

            }

            // Skipped while a crush or throw is running, so a held animal does not restart it. It
            // does run during a punch, so a hook that catches mid-punch cuts the punch short.
            if (subState != 5 && subState != 6) {
                if (piercerL1.isPiercing() || piercerL2.isPiercing() || piercerR1.isPiercing() || piercerR2.isPiercing()) {
                    // The mass of the first piercing hook, in L1, L2, R1, R2 order, picks the
                    // response. For example, 20 throws, 100 crushes, and 400 takes 45 talon damage
                    // from each piercing hook.
                    float animalMass = 0;
                    if (piercerL1.isPiercing()) {
                        animalMass = piercerL1.getPiercedAnimalMass();
                    } else if (piercerL2.isPiercing()) {
                        animalMass = piercerL2.getPiercedAnimalMass();
                    } else if (piercerR1.isPiercing()) {
                        animalMass = piercerR1.getPiercedAnimalMass();
                    } else if (piercerR2.isPiercing()) {
                        animalMass = piercerR2.getPiercedAnimalMass();
                    }
                    if (animalMass < 30) {//can fly the bastard then
                        attackState = 1;
                        subState = 6;
                    } else if (animalMass < 250) { //can crunch the bastard and kill it fast with claws
                        attackState = 1;
                        subState = 5;
                    } else { //too heavy, though a lot of damage with talons
                        // Heavy prey is released at once: each holding hook deals 45 scaled
                        // damage, and hooks holding nothing are disabled for half a second.
                        float damage = 45 * getPropsOverride().getDamageMultiplier();
                        if (piercerL1.isPiercing()) {
                            piercerL1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerL1.stopPiercing();
                        } else piercerL1.disableTemporarily(0.5f);
                        if (piercerL2.isPiercing()) {
                            piercerL2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerL2.stopPiercing();
                        } else piercerL2.disableTemporarily(0.5f);
                        if (piercerR1.isPiercing()) {
                            piercerR1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerR1.stopPiercing();
                        } else piercerR1.disableTemporarily(0.5f);
                        if (piercerR2.isPiercing()) {
                            piercerR2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
                            piercerR2.stopPiercing();
                        } else piercerR2.disableTemporarily(0.5f);
                    }
                }
            }
            // Called on every fight update; playAttackSound itself limits how often a sound plays.
            playAttackSound();
        } else { //no more enemies around
            // Resetting to subState 1 makes the next fight start with the head reset step.
            jointStrengthControl.setArmsNormalStrength();
            subState = 1;
            mode = defaultIdleState;

        }
    }

    private void playAttackSound() {
        if (Time.timeSinceLevelLoad > nextTimeToPlaySound) {
            // The next sound may play after a random 2.5 to 4 seconds.
            nextTimeToPlaySound = Time.timeSinceLevelLoad + Util.rand(2.5f, 4);
            Util.playOneOfFiveSounds(sound1, sound2, sound3, sound4, sound5, mainRigidBody.position, 0.5f, 0.8f, "PrayingMantis", 0.5f);
        }
    }

    /// <summary>
    /// Exposes the protected direction and balancing calls to other components.
    /// </summary>
    public void overrideDirection(float force, float speed) {
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, 
        float forwardBalancingSpeed, float sidewaysBalancingSpeed) {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
        
    }

    /// <summary>
    /// Logica especial de ataque pela visão usuario em FPS
    /// </summary>
    public void processFightStateInFPS()
    {
        BiteInFps();
    }
    /// <summary>
    /// PK in FPS
    /// </summary>
    public void BiteInFps()
    {
        // A request only latches isStartAttack. Requests arriving mid-attack add nothing, because
        // the flag is already set and UserUseBite is cleared either way.
        if (UserUseBite)
        {
            if (!isStartAttack)
            {
                isStartAttack = true;
            }
            UserUseBite = false;
        }

        if (isStartAttack)
        {
            // Losing every enemy cancels the pending bite; stateFps and timeInStateFPS keep their
            // values for the next one.
            if (enemySearcher.getClosestEnemy() == null)
            {
                isStartAttack = false;
                return;
            }
           
            // If the cooldown has not passed, isStartAttack stays true and the bite waits.
            // Starting a bite sets the next allowed start 1 to 1.2 seconds later.
            if (Time.timeSinceLevelLoad > timeTillNextPKFPS && stateFps == 0)
            { //configurar animações
                jointStrengthControl.setArmsStrongStrength();
                armsAnimator.CrossFade("PunchDownWithArms", 0.2f);
                timeInStateFPS = 0;
                stateFps = 1;
                timeTillNextPKFPS = Time.timeSinceLevelLoad + Random.Range(1F, 1.2F);
            }else
            if(stateFps == 1)
            {
                
                
                // Same force timeline as the AI punch in substate 4: lift until 0.5 seconds, drive
                // down after that, end at 0.9.
                timeInStateFPS += Time.deltaTime;
                if (timeInStateFPS < 0.5f)
                {
                    armL3Rigidbody.AddForceAtPosition(Vector3.up * 500, armLPullPos2.position);
                    armR3Rigidbody.AddForceAtPosition(Vector3.up * 500, armRPullPos2.position);
                }
                if (timeInStateFPS > 0.5f)
                {
                    jointStrengthControl.setArmsNormalStrength(); //this prevents bad rotations on arms
                    armL3Rigidbody.AddForceAtPosition(Vector3.down * 5000 +
                        Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - armLPullRef1.position) * 3000,
                        armLPullPos1.position);
                    armR3Rigidbody.AddForceAtPosition(Vector3.down * 5000 +
                        Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - armRPullRef1.position) * 3000,
                        armRPullPos1.position);

                    
                }
                if (timeInStateFPS > 0.9f)
                {
                    // Clearing all three lets the next UserUseBite start a fresh bite once the
                    // cooldown allows.
                    timeInStateFPS = 0;
                    stateFps = 0;
                    isStartAttack = false;
                }

            }
        }
    }

    /// <summary>
    /// Fixed tuning returns; distances are in world units and times in seconds.
    /// </summary>
    public override float minWonderDistance() {
        return 5;
    }

    public override float maxWonderDistance() {
        return 8;
    }

    public override float minTimeTillHeadTurn() {
        return 1;
    }

    public override float maxTimeTillHeadTurn() {
        return 3;
    }

    public override float headTurnAnimPhade() {
        return 0.15f;
    }

    public override float targetReachedDistance() {
        return 1;
    }

    public override float walkAgainDistance() {
        return 5;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 2.5f;
    }

    protected override float heightConsideredOffGround() {
        // Grows with the mantis's scale: a scale of 2 gives 30.
        return 15 * getPropsOverride().getScale();
    }

    public override void increaseAliveCount() {
        aliveCount++;
    }

    public override void decreaseAliveCount() {
        aliveCount--;
    }

    /// <summary>
    /// Hands back the mantis-specific controller typed as the interface GenericAnimal works with.
    /// </summary>
    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float getPrice() {
        return 140;
    }

    public override int getPrefabIndex() {
        return prefabIndex;
    }

}
