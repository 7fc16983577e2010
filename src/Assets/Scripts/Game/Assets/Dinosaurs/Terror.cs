/*
 * Drives one two-legged predator ragdoll as a set of per-frame state machines built on the
 * Dinosaur base class. Each process…State override handles one AI mode by advancing an integer
 * subState, moving motionTarget and picking a leg gait through idleInit, walkInit, runInit or
 * walkBackwardsInit. The processIdling, processWalking and processRunning overrides apply balance,
 * steering and run forces. In fight mode the jaw ClawHook decides the branch: a bite that pierces
 * prey leads to carrying it off, swinging it or tearing it, and the hits deal damage scaled by
 * damageMultiplier. A static alive count shared by all instances sets TerrorAudio's sound
 * intervals.
 */
using System;
using UnityEngine;

public class Terror : Dinosaur
{
        #region Define class`s fields
        /// <summary>
        /// Shared by every Terror instance. increaseAliveCount and decreaseAliveCount keep it up to
        /// date and pass each new value to TerrorAudio.updatePeriodTimes.
        /// </summary>
        private static int aliveCount = 0;

        public int prefabIndex;
        public GameObject crunchBloodExplosionPrefab;
        public Rigidbody leftFootRigidBody, rightFootRigidBody, neck1RigidBody, neck2RigidBody, neck3RigidBody;
        public Transform headPullRef, headPullPos1, headPullPos2, spinePullPos;
        /// <summary>
        /// Its processIdleSounds is called every frame from the idle and search states, and its
        /// processAttackSounds on carries and tearing hits.
        /// </summary>
        public TerrorAudio terrorAudio;
        /// <summary>
        /// Handed to the base class through getJointStrengthControl.
        /// </summary>
        public TerrorJointStrengthControl jointStrengthControl;
        /// <summary>
        /// Jaw hook. Its piercing state drives fight substates 2 to 7, and the animal it pierces
        /// receives the bite damage.
        /// </summary>
        public ClawHook jawBite;

        /// <summary>
        /// Scales the bite damage dealt in fight substates 5 and 6. It stays 0, so those hits deal
        /// zero, until setDamageMultiplier is called.
        /// </summary>
        private float damageMultiplier = 0;
        /// <summary>
        /// Level time after which the next random head animation may start. The idle and search
        /// states share it.
        /// </summary>
        private float timeTillNextHeadMovement = 0;
        /// <summary>
        /// Level time at which search substate 4 moves on to choose a new wander target.
        /// </summary>
        private float timeTillNextSearchMove = 0;
        /// <summary>
        /// Seconds spent walking toward the current target. It caps the walk at 10 s in search and
        /// 5 s in the forced run.
        /// </summary>
        private float timeWalking = 0;
        /// <summary>
        /// Step within the current fight substate. setSubstate resets it to 1, so each substate's
        /// setup branch runs once on entry.
        /// </summary>
        private int attackState = 0;
        /// <summary>
        /// Seconds in the current fight substate. It counts up in substates 3, 5 and 7, but
        /// substate 6 loads it with 1.5–1.9 s and counts it down.
        /// </summary>
        private float timeInState = 0;
        /// <summary>
        /// Seconds spent carrying prey in substate 4. At 4 s the carry gives way to the shake in
        /// substate 3.
        /// </summary>
        private float timeInRun = 0;
        /// <summary>
        /// Approach gait used by setMotion: 1 is run, 2 is walk, 3 is walk backwards. It is never
        /// reset, so a new fight starts from whatever gait the last one ended in.
        /// </summary>
        private int motionState = 1;
        /// <summary>
        /// Ground-plane distance from the back spine to the closest enemy damage point. It is
        /// refreshed only while an enemy exists.
        /// </summary>
        private float distanceToTarget = 0;
        /// <summary>
        /// Yaw torque for swing substate 5, set to ±300 depending on which side the prey is on.
        /// Substate 7 reads its sign and magnitude.
        /// </summary>
        private float swingForce = 0;
        /// <summary>
        /// Earliest level time for the next bite attempt in fight substate 2, set 0.8–1 s after
        /// each attempt.
        /// </summary>
        private float nextTimeToBite = 0;
        /// <summary>
        /// Rigidbody of the pierced prey. It is captured when substate 5 starts and twisted during
        /// the swing.
        /// </summary>
        private Rigidbody enemyBackSpine = null;
        /// <summary>
        /// Cooldown shared by bite and bite2. A clip starts only once level time passes this value,
        /// which then moves 0.9–1.1 s ahead.
        /// </summary>
        private float timeTillNextBite = 0;
        private float timeToBiteUntil = 0;
        /// <summary>
        /// Seconds spent within 6 units of a forced walk target. After 6 s there, the walk counts
        /// as finished.
        /// </summary>
        private float timeWalkingInVicinity = 0;
        #endregion

        #region Define metods called by the engine
        protected override void extraStartProcessing()
        {
        }

        protected override void extraFixedUpdateProcessing()
        {

        }

        /// <summary>
        /// Each gait hook applies corrective forces only while the body is stable on both axes, and
        /// always calls checkBalance afterwards.
        /// </summary>
        protected override void processIdling()
        {
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                {
                        balancing(3000, 2500, 10, 7);
                }

                checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
        }

        protected override void processWalking()
        {
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                {
                        balancing(3000, 2500, 10, 7);
                        direction(2000, 10);
                }

                checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
        }

        /// <summary>
        /// Running passes larger balance values than idle and walking, doubles the steering
        /// arguments, and adds run forces on top.
        /// </summary>
        protected override void processRunning()
        {
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                {
                        balancing(4000, 3500, 10, 10);
                        direction(4000, 20);
                        applyRunForces(1200, 1000, 6);
                }

                checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
        }

        protected override void processAttacking()
        {
        }
        #endregion 


        #region Specific logic
        /// <summary>
        /// Holds the idle pose and switches to fight mode as soon as the enemy searcher reports any
        /// enemy. Every 2–4 s it crossfades the head into one of five clips.
        /// </summary>
        protected override void processIdleState()
        {
                if (subState == 1)
                {
                        idleInit(0.5f);
                        subState = 2;
                }
                    
                if (enemySearcher.getClosestEnemy() != null)
                {
                        // Setting subState to 1 lets the fight state run its own entry step.
                        subState = 1;
                        mode = AIMode.FIGHT;
                }

                if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
                {
                        timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
                        // The integer overload of Random.Range excludes its upper bound, so
                        // headAction is 0 to 4, one value per clip below.
                        Int32 headAction = UnityEngine.Random.Range(0, 5);

                        if (headAction == 0)
                                headAnimator.CrossFade("HeadLeft", 0.3f);
                        else if (headAction == 1)
                                headAnimator.CrossFade("HeadRight", 0.3f);
                        else if (headAction == 2)
                                headAnimator.CrossFade("HeadIdle", 0.3f);
                        else if (headAction == 3)
                                headAnimator.CrossFade("HeadLeft2", 0.3f);
                        else if (headAction == 4)
                                headAnimator.CrossFade("HeadRight2", 0.3f);
                }

                terrorAudio.processIdleSounds();
        }


        /// <summary>
        /// Wanders while no enemy is known. Substate 1 idles and schedules a move 1–3 s ahead, 4
        /// waits for that time, 2 places motionTarget and starts walking, and 3 walks until it is
        /// within 1 unit or 10 s have passed. Then it idles for 6–9 s before waiting again in 4.
        /// The enemy check and head movement run every frame in every substate.
        /// </summary>
        protected override void processEnemySearchState()
        {
                if (subState == 1)
                {
                        idleInit(1);
                        timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
                        subState = 4;
                }
                else if (subState == 2)
                {
                        // Both offsets are 6–11 units, one along the spine's right axis and one
                        // along its forward axis, each multiplied by Util.negOrPos(). Their Y
                        // components are zeroed, so the target stays at the spine's height.
                        motionTarget.transform.position = backSpineRigidBody.transform.position +
                                    new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(6f, 11f) * Util.negOrPos() +
                                    new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(6f, 11f) * Util.negOrPos();
                        walkInit(0.2f, 1.6f);
                        timeWalking = 0;
                        subState = 3;
                }
                else if (subState == 3)
                {
                        float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                        timeWalking += Time.deltaTime;

                        // Either arriving within 1 unit or walking more than 10 s ends the leg, so
                        // an unreachable target cannot hold the walk forever.
                        if (dist < 1 || timeWalking > 10)
                        {
                                idleInit(1);
                                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(6f, 9f);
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
                        subState = 1;
                        mode = AIMode.FIGHT;
                }

                // Same head animation scheduler as in idle, sharing timeTillNextHeadMovement.
                if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
                {
                        timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
                        Int32 headAction = UnityEngine.Random.Range(0, 5);

                        if (headAction == 0)
                                headAnimator.CrossFade("HeadLeft", 0.3f);
                        else if (headAction == 1)
                                headAnimator.CrossFade("HeadRight", 0.3f);
                        else if (headAction == 2)
                                headAnimator.CrossFade("HeadIdle", 0.3f);
                        else if (headAction == 3)
                                headAnimator.CrossFade("HeadLeft2", 0.3f);
                        else if (headAction == 4)
                                headAnimator.CrossFade("HeadRight2", 0.3f);
                }

                terrorAudio.processIdleSounds();
        }


        /// <summary>
        /// Runs the attack cycle against the closest enemy. Substate 1 resets the head and moves to
        /// 2, which approaches through setMotion and bites when close. Once the jaw pierces, light
        /// prey goes to carry substate 4 and heavier prey to substate 5 or 6. Substates 3 to 7
        /// return to 1 whenever the jaw lets go. The mode drops back to defaultIdleState once no
        /// enemy remains, except while carrying.
        /// </summary>
        protected override void processFightState()
        {
                if (enemySearcher.getClosestEnemy() != null)
                {
                        // motionTarget follows the closest damage point each frame. With no enemy,
                        // it and distanceToTarget keep their last values.
                        motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                        distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                }

                if (subState == 1)
                {
                        headAnimator.CrossFade("HeadIdle", 0.5f);
                        setSubstate(2);
                }
                else if (subState == 2)
                {
                        setMotion();

                        // A bite needs the target within 2.5 units on the ground plane,
                        // sameFloor(…, 1.5, 3) to hold, and the 0.8–1 s cooldown to have passed.
                        // Each attempt also clears timeInState.
                        if (distanceToTarget < 2.5f && sameFloor(motionTarget.transform.position, 1.5f, 3f) && Time.timeSinceLevelLoad > nextTimeToBite)
                        {
                                nextTimeToBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.8f, 1);
                                bite();
                                timeInState = 0;
                        }

                        // This is checked every frame in substate 2, so a pierce from any bite
                        // leads straight into a holding substate.
                        if (jawBite.isPiercing())
                        {
                                // Prey counts as light when its mass is under 30 and its initial
                                // health is under 800, the same figure TerrorDamageProcessor
                                // returns as its default health.
                                if (jawBite.getPiercedAnimalMass() < 30 && jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 800)
                                {
                                        setSubstate(4);
                                        timeInRun = 0;
                                        terrorAudio.processAttackSounds();
                                }
                                else
                                {
                                        // Util.rand(5, 6) picks the next substate for heavier
                                        // prey.
                                        setSubstate(Util.rand(5, 6));
                                }     
                                                 
                        }
                }
                else if (subState == 3)
                {
                        timeInState += Time.deltaTime;

                        // Runs once on entry, because setSubstate set attackState to 1.
                        if (attackState == 1)
                        {
                                idleInit(0.2f);
                                headAnimator.CrossFade("HeadShake", 0.2f);
                                attackState = 2;
                        }
                        else if (attackState == 2)
                        {
                                // Taking timeInState modulo 0.6 gives a 0.6 s cycle: +10000 yaw
                                // torque for 0–0.2 s and -10000 for 0.3–0.5 s, with pauses in
                                // between. At 1.45 s the phase is 0.25, so no torque is applied.
                                if ((timeInState % 0.6f) > 0 && (timeInState % 0.6f) < 0.2f)
                                {
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, 10000, 0));
                                }
                                else if ((timeInState % 0.6f) > 0.3f && (timeInState % 0.6f) < 0.5f)
                                {
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, -10000, 0));
                                }
                        }

                        if (!jawBite.isPiercing())
                        {
                                setSubstate(1);
                        }
                }
                else if (subState == 4)
                {
                        // Carry state: flees while holding light prey.
                        timeInRun += Time.deltaTime;

                        if (!jawBite.isPiercing())
                        {
                                setSubstate(1);
                        }

                        if (enemySearcher.getClosestEnemy() != null)
                        {
                                // Run away
                                float randomX = UnityEngine.Random.Range(-99, 99);
                                // Both values come from the integer overload, so X and Z are
                                // integers from -99 to 98.
                                float randomZ = UnityEngine.Random.Range(-99, 99);
                                Vector3 awayDirection = backSpineRigidBody.position - new Vector3(randomX, 0, randomZ);
                                awayDirection = new Vector3(awayDirection.x, 0, awayDirection.z);
                                // The flee point is 25 units from the back spine, directed away
                                // from the random point. It is recomputed every frame, so the
                                // heading changes from frame to frame.
                                motionTarget.position = backSpineRigidBody.position + Vector3.Normalize(awayDirection) * 25;

                                runInit(0.2f, 4);

                                // After 4 s of carrying, the prey is shaken in substate 3 instead.
                                if (timeInRun >= 4)
                                        setSubstate(3);
                        }
                }
                else if (subState == 5)
                {
                        timeInState += Time.deltaTime;

                        if (attackState == 1)
                        {
                                idleInit(0.2f);
                                bite2();
                                // InverseTransformPoint puts the target in spine-local space. A
                                // positive X (prey on the right) gives -300, anything else +300.
                                if (backSpineRigidBody.transform.InverseTransformPoint(motionTarget.position).x > 0)
                                        swingForce = -300;
                                else
                                        swingForce = 300;
                                // GetComponent returns null when no Rigidbody is attached, which
                                // the check below handles.
                                enemyBackSpine = jawBite.getPiercedAnimalScript().animalInfo.GetComponent<Rigidbody>();
                                attackState = 2;
                        }
                        else if (attackState == 2)
                        {
                                // The swing torque acts only between 0.5 and 0.8 s. The prey's
                                // spine gets a roll torque of swingForce / 5 (±60), but only while
                                // its Z angular speed stays under 5.
                                if (timeInState > 0.5f && timeInState < 0.8f)
                                {
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, swingForce, 0));

                                        if (enemyBackSpine != null)
                                        {
                                                if (Mathf.Abs(enemyBackSpine.angularVelocity.z) < 5)
                                                {
                                                        enemyBackSpine.AddRelativeTorque(new Vector3(0, 0, swingForce / 5));
                                                }      
                                        }
                                }  
                        }


                        if (!jawBite.isPiercing())
                        {
                                setSubstate(1);
                        }
                        else
                        {
                                // If the jaw still holds at 0.9 s, 70 × damageMultiplier damage is
                                // dealt once, the jaw releases and the cycle restarts from 1. The
                                // second argument is a random integer from 0 to 9999.
                                if (timeInState > 0.9f)
                                {
                                        jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(70 * damageMultiplier, UnityEngine.Random.Range(0, 10000), this);
                                        jawBite.stopPiercing();
                                        setSubstate(1);
                                }
                        }
                }
                else if (subState == 6)
                {
                        // attackState 2 flips a coin each time it is reached: 3 pulls down and 4
                        // shakes side to side. Both count timeInState down from 1.5–1.9 s, deal
                        // damage when it passes zero and return to 2, so tearing repeats until the
                        // jaw lets go.
                        if (attackState == 1)
                        {
                                bite2();
                                attackState = 2;
                        }
                        else if (attackState == 2)
                        {
                                if (UnityEngine.Random.Range(0, 1f) > 0.5)
                                {
                                        timeInState = UnityEngine.Random.Range(1.5f, 1.9f);
                                        attackState = 3;
                                }
                                else
                                {
                                        timeInState = UnityEngine.Random.Range(1.5f, 1.9f);
                                        attackState = 4;
                                }
                        }
                        else if (attackState == 3)
                        {
                                timeInState -= Time.deltaTime;

                                // While counting down, the 450 downward force at spinePullPos acts
                                // whenever the fractional part is under 0.5. Starting from 1.7 s,
                                // it pulls during 1.5–1.0 and 0.5–0 and rests in between.
                                if (timeInState % 1 < 0.5)
                                {
                                        frontSpineRigidBody.AddForceAtPosition(new Vector3(0, -450, 0), spinePullPos.position);
                                }     

                                if (timeInState < 0)
                                {
                                        // A downward-pull round ends with 70 × damageMultiplier
                                        // damage; a shake round in attackState 4 ends with 200 ×.
                                        jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(70 * damageMultiplier, UnityEngine.Random.Range(0, 10000), this);
                                        terrorAudio.processAttackSounds();
                                        attackState = 2;
                                }
                        }
                        else if (attackState == 4)
                        {
                                timeInState -= Time.deltaTime;

                                // The cycle lasts 0.8 s: +250000 yaw torque while the phase is in
                                // 0–0.2 and -250000 while it is in 0.4–0.6. Because timeInState is
                                // falling, each cycle hits the negative push before the positive
                                // one.
                                if ((timeInState % 0.8f) > 0 && (timeInState % 0.8f) < 0.2f)
                                {
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, 250000, 0));
                                }
                                else if ((timeInState % 0.8f) > 0.4f && (timeInState % 0.8f) < 0.6f)
                                {
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, -250000, 0));
                                }

                                if (timeInState < 0)
                                {
                                        jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(200 * damageMultiplier, UnityEngine.Random.Range(0, 10000), this);
                                        terrorAudio.processAttackSounds();
                                        attackState = 2;
                                }
                        }

                        if (!jawBite.isPiercing())
                        {
                                setSubstate(1);
                        }
                }
                else if (subState == 7)
                {
                        // Turns the head low to one side and twists with -swingForce / 4 for the
                        // first 0.3 s. After 0.5 s it turns the head to the other side, presses
                        // both feet and the head down, and twists with swingForce until 0.9 s.
                        timeInState += Time.deltaTime;

                        if (attackState == 1)
                        {
                                idleInit(0.2f);

                                if (swingForce > 0)
                                        headAnimator.CrossFade("HeadLeft2Low", 0.2f);
                                else
                                        headAnimator.CrossFade("HeadRight2Low", 0.2f);

                                attackState = 2;
                        }
                        else if (attackState == 2)
                        {
                                if (timeInState < 0.3f)
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, -swingForce / 4, 0));

                                if (timeInState > 0.5f)
                                {
                                        if (swingForce < 0)
                                                headAnimator.CrossFade("HeadLeft2Low", 0.2f);
                                        else
                                                headAnimator.CrossFade("HeadRight2Low", 0.2f);

                                        attackState = 3;
                                }
                        }
                        else if (attackState == 3)
                        {
                                leftFootRigidBody.AddForce(new Vector3(0, -1000, 0));
                                rightFootRigidBody.AddForce(new Vector3(0, -1000, 0));
                                headRigidBody.AddForceAtPosition(new Vector3(0, -4000, 0), headPullPos1.position);

                                if (timeInState < 0.9f)
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0, swingForce, 0));
                        }

                        // Ends after 1 s, or as soon as the jaw pierces.
                        if (timeInState > 1 || jawBite.isPiercing())
                        {
                                setSubstate(1);
                        }
                }

                // Substate 4 is exempt, so carrying continues even when no enemy is reported.
                if (enemySearcher.getClosestEnemy() == null && subState != 4)
                {
                        subState = 1;
                        mode = defaultIdleState;
                }
        }


        /// <summary>
        /// Picks the approach gait from distanceToTarget, leaving gaps between thresholds so the
        /// gait does not flip every frame. It runs until the target is within 4 units on the same
        /// floor, then walks. It goes back to running beyond 5 units, backs off under 1.5, and
        /// resumes walking beyond 4. For example, at 3 units a walking Terror keeps walking; at 1.4
        /// it starts backing away and keeps backing until past 4.
        /// </summary>
        private void setMotion()
        {
                if (motionState == 1)
                {
                        runInit(0.2f, 4);

                        // An enemy facing away keeps the Terror running even when close.
                        if (distanceToTarget < 4 && sameFloor(motionTarget.transform.position, 2, 6) && !isEnemyRunningAway())
                        {
                                motionState = 2;
                        }
                }
                else if (motionState == 2)
                {
                        walkInit(0.2f, 1);

                        if (distanceToTarget > 5 || !sameFloor(motionTarget.transform.position, 2, 6))
                        {
                                motionState = 1;
                        }
                        else if (distanceToTarget < 1.5f && sameFloor(motionTarget.transform.position, 2, 6))
                        {
                                motionState = 3;
                        }
                }
                else if (motionState == 3)
                {
                        walkBackwardsInit(0.2f, 1.5f);

                        if (distanceToTarget > 4.0f || !sameFloor(motionTarget.transform.position, 2, 6))
                        {
                                motionState = 2;
                        }
                }
        }

        /// <summary>
        /// Every fight substate change goes through here, so the timer and attack step restart
        /// together.
        /// </summary>
        private void setSubstate(int state)
        {
                subState = state;
                timeInState = 0;
                attackState = 1;
        }

        /// <summary>
        /// Plays the head attack only when the shared cooldown allows it; calls in between do
        /// nothing.
        /// </summary>
        private void bite()
        {
                if (Time.timeSinceLevelLoad > timeTillNextBite)
                {
                        timeTillNextBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.9f, 1.1f);
                        Int32 action = UnityEngine.Random.Range(0, 3);

                        if (action == 0)
                                headAnimator.Play("HeadAttack");
                        else if (action == 1)
                                headAnimator.Play("HeadAttack");
                        else if (action == 2)
                                headAnimator.Play("HeadAttack");

                        timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
                }
        }


        /// <summary>
        /// Plays one of three bite clips chosen by an integer from 0 to 2. It shares
        /// timeTillNextBite with bite, so while that cooldown runs no clip starts.
        /// </summary>
        private void bite2()
        {
                if (Time.timeSinceLevelLoad > timeTillNextBite)
                {
                        timeTillNextBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.9f, 1.1f);
                        Int32 action = UnityEngine.Random.Range(0, 3);

                        if (action == 0)
                                headAnimator.Play("HeadBite1");
                        else if (action == 1)
                                headAnimator.Play("HeadBite2");
                        else if (action == 2)
                                headAnimator.Play("HeadBite3");

                        timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
                }
        }


        /// <summary>
        /// Treats the enemy as fleeing when its forward direction is within 90 degrees of this
        /// Terror's forward, meaning both face roughly the same way. With no enemy it returns
        /// false.
        /// </summary>
        private Boolean isEnemyRunningAway()
        {
                if (enemySearcher.getClosestEnemy() != null)
                {
                        Vector3 forwardTerror = forwardDirection();
                        Vector3 forwardEnemy = enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection();
                        float angle = Vector3.Angle(forwardEnemy, forwardTerror);

                        if (angle < 90)
                        {
                                return true;
                        }
                        else
                        {
                                return false;
                        }
                }
                else
                {
                        return false;
                }
        }

        /// <summary>
        /// Returns motionTarget for enemies heavier than 200 mass and the enemy's mid point
        /// otherwise. It requires a closest enemy to exist.
        /// </summary>
        private Vector3 getTargetPoint()
        {
                if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200)
                        return motionTarget.transform.position;
                else
                        return enemySearcher.getClosestEnemyMidPointPosition();
        }
        #endregion


        #region Specific logic

        /// <summary>
        /// Runs toward motionTarget and switches to walking within 9 units while sameFloor(…, -2,
        /// 5) holds. It returns to defaultIdleState on reaching 1 unit on the same floor, or after
        /// 5 s of walking.
        /// </summary>
        protected override void processForcedRunToDestinationState()
        {

                if (subState == 1)
                {
                        headAnimator.CrossFade("HeadIdle", 0.3f);
                        runInit(0.2f, 4);
                        subState = 2;
                }
                else if (subState == 2)
                {
                        if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 9 && sameFloor(motionTarget.transform.position, -2, 5))
                        {
                                walkInit(0.2f, 1.6f);
                                timeWalking = 0;
                                subState = 3;
                        }
                }
                else if (subState == 3)
                {
                        float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                        timeWalking += Time.deltaTime;

                        if ((dist < 1 && sameFloor(motionTarget.transform.position, -2, 5)) || timeWalking > 5)
                        {
                                subState = 1;
                                mode = defaultIdleState;
                        }
                }
        }


        /// <summary>
        /// Walks toward motionTarget and returns to defaultIdleState once within 4 units on the
        /// same floor. Time spent within 6 units accumulates, and after 6 s there the walk ends
        /// even if 4 units is never reached.
        /// </summary>
        protected override void processForcedWalkToDestinationState()
        {
                if (subState == 1)
                {
                        headAnimator.CrossFade("HeadIdle", 0.3f);
                        walkInit(0.2f, 1.6f);
                        timeWalkingInVicinity = 0;
                        subState = 2;
                }
                else if (subState == 2)
                {
                        float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                        if (dist < 4 && sameFloor(motionTarget.transform.position, -2, 5))
                        {
                                subState = 1;
                                mode = defaultIdleState;
                        }
                        else if (dist < 6 && sameFloor(motionTarget.transform.position, -2, 5))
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


        /// <summary>
        /// Each gait starter replays its leg clip only when the activity mode, clip or speed
        /// differs. Calling one every frame therefore keeps the current animation running instead
        /// of restarting the crossfade.
        /// </summary>
        private void idleInit(float crossPhade)
        {
                if (activityMode != ActivityMode.IDLE || backLegAnimation != "LegsIdle")
                {
                        activityMode = ActivityMode.IDLE;

                        backLegAnimatorPlay("LegsIdle", crossPhade);

                        // Restores legsAnimator speed to 1 after a faster walk or run.
                        legsAnimator.speed = 1;
                }
        }

        private void walkInit(float crossPhade, float walkSpeed)
        {
                if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalk" || legsAnimator.speed != walkSpeed)
                {
                        activityMode = ActivityMode.WALK;

                        backLegAnimatorPlay("LegsWalk", crossPhade);
                        legsAnimator.speed = walkSpeed;
                }
        }

        private void runInit(float crossPhade, float runSpeed)
        {
                if (activityMode != ActivityMode.RUN || backLegAnimation != "LegsRun" || legsAnimator.speed != runSpeed)
                {
                        activityMode = ActivityMode.RUN;

                        backLegAnimatorPlay("LegsRun", crossPhade);
                        legsAnimator.speed = runSpeed;
                }
        }

        /// <summary>
        /// Backward walking reuses ActivityMode.WALK, so it differs from forward walking only by
        /// clip name.
        /// </summary>
        private void walkBackwardsInit(float crossPhade, float walkSpeed)
        {
                if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsRunBack" || legsAnimator.speed != walkSpeed)
                {
                        activityMode = ActivityMode.WALK;

                        backLegAnimatorPlay("LegsRunBack", crossPhade);
                        legsAnimator.speed = walkSpeed;
                }
        }


        /// <summary>
        /// Action 1 returns to idle and turns the AI on. Actions 2 and 3 only change the leg
        /// animation and leave the AI mode as it is; other values do nothing.
        /// </summary>
        public void TerrorDebug(Int32 action)
        {
                if (action == 1)
                {
                        idleInit(0.2f);
                        mode = AIMode.IDLE;
                        turnOnAI();
                }
                else if (action == 2)
                {
                        walkInit(0.2f, 1.6f);
                }   
                else if (action == 3)
                {
                        runInit(0.2f, 4);
                }
        }

        /// <summary>
        /// Scales with the props scale: at scale 1.5 the threshold is 6.
        /// </summary>
        protected override float heightConsideredOffGround()
        {
                return 4 * getPropsOverride().getScale();
        }

        /// <summary>
        /// Because TerrorAudio keeps its periods static, each count change rescales the sound
        /// intervals of all Terrors at once.
        /// </summary>
        public override void increaseAliveCount()
        {
                aliveCount += 1;
                TerrorAudio.updatePeriodTimes(aliveCount);
        }

        public override void decreaseAliveCount()
        {
                aliveCount -= 1;
                TerrorAudio.updatePeriodTimes(aliveCount);
        }

        /// <summary>
        /// Called by TerrorDamageOverride. The new value replaces the old one.
        /// </summary>
        public void setDamageMultiplier(float value)
        {
                damageMultiplier = value;
        }

        protected override IJointStrengthControl getJointStrengthControl()
        {
                return jointStrengthControl;
        }

        /// <summary>
        /// A fixed 3 units, independent of scale.
        /// </summary>
        public override float forcedMoveFinalDestinationSeparation()
        {
                return 3.0f;
        }

        public override float getPrice()
        {
                return 25.0f;
        }

        public override int getPrefabIndex()
        {
                return prefabIndex;
        }
        #endregion
}
