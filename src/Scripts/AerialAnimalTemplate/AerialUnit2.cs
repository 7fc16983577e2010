using UnityEngine;

/// <summary>
/// Wyvern behaviours
/// </summary>
public abstract class AerialUnit2 : IAnimal {

    /// <summary>
    /// Animators control animation states of different body parts
    /// </summary>
    public Animator legsAnimator;
    public Animator wingsAnimator;
    public Animator headAnimator;
    /// <summary>
    /// rigidBodies to control physic behaviour of spines
    /// </summary>
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;
    /// <summary>
    /// Transform for front spine to control manual animations upon it
    /// </summary>
    public Transform frontSpineRef;

    private float cruisingAltitude;
    private float sidewaysTilt;//For front spine animation
    private float forwardTilt;//For front spine animation
    private float nextTimeCanChangeWingAnim;
    private float forwardSpeed2D;
    private float cruisingForce;
    private float cruisingSpeed;

    bool jointsRestored = true;

    private bool isOffBalance;
    private float timeToStartGettingUp;

    /// <summary>
    /// Create an interface class, if you need better joint strength control
    /// </summary>
    protected abstract IJointStrengthControl getJointStrengthControl();

    /// <summary> DEFINITION: CREATES MOVEMENT, ONLY TO BE USED IN UPDATE FUNCTIONS
    /// </summary>
    /// <param name="minLiftForBalance"> DEFINITION: minimum force to balance out gravity
    /// RANGE: set lower, the more dynamic flight will be, but the they will fly in hazardous manner
    /// </param>
    /// <param name="heightDiffClamp"> DEFINITION: how fast it changes height based on target height
    /// NOTE: uses differenceClamp();
    /// </param>
    /// <param name="liftSpeed"> DEFINITION: how fast it changes height based on target height
    /// </param>
    /// <param name="liftForce"> DEFINITION: set lower, the more dynamic height change will be, but they will be walking drunk in the air
    /// </param>
    /// <param name="driveForce"> DEFINITION: how strong the force is going forward/backward
    /// RANGE: 0-1500
    /// </param>
    /// <param name="sidewaysMotionStabilityForce"> DEFINITION: how much the sideways motion is stopped. Set lower, and you will be gliding sideways, but set too high, and they will be 'slithering' on the spot.
    /// </param>
    /// <param name="dirForce"> DEFINITTION: how fast the wyvern turns towards its destination. Set too high, and WILL start 'vibrating' in fast 180-flips when it reaches its destination
    /// RANGE:70-128?
    /// </param>
    /// <param name="dirSpeed"> DEFINITION: maximum turning speed/angular velocity
    /// RANGE:0-5, 1 default
    /// NOTE: dirSpeed might be overeevaluated. Not sure.
    /// </param>
    /// <param name="maxSpeed"> DEFINITION: maximum flying speed
    /// </param>
    /// <param name="breakDistance"> DEFINITION: from how far does it start breaking. Set too low, and it will overshoot.
    /// NOTE: (breakDistance-stopDistance) is used to determine, how sharp breaking will be initiated
    /// </param>
    /// <param name="stopDistance"> DEFINITION: from how far does is it starts inversing it's moving direction, to fly in backwards. Effectively, this is how close they get to the target.
    /// </param>
    /// <param name="distanceToTarget2D"> DEFINITION: 2D distance to target, used for calculating break and stop distances.
    /// </param>
    /// <param name="descentDistance"> DEFINITION: from how far from the target do they start descending
    /// NOTE: only up to (descentDistance-minDistance) values are used to determine height
    /// </param>
    /// <param name="minDistance"> DEFINITION: from how close to target do they start descending to min altitude
    /// NOTE: only up to (descentDistance-minDistance) values are used to determine height
    /// </param>
    /// <param name="cruisingAltitudeAdj"> DEFINITION: how high flyer tries to hover over target/ground while flying
    /// </param>
    /// <param name="minAltitude"> DEFINITION: how high flyer tries to hover over target/ground while landing
    /// </param>
    /// <param name="groundPos"> DEFINITION: position at the ground/ground stuff
    /// </param>
    /// <param name="targetPos"> DEFINITION: position of the target
    /// </param>
    protected void fly(
        float minSpeedForWingFlap,
        float dirForce,//Motion
        float dirSpeed,
        float minTurn,
        float distanceToTarget2D,//Height
        float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude, Vector3 groundPos, Vector3 targetPos,
        float minLiftForBalance, float heightDiffClamp, float liftSpeed, float liftForce,
        float driveForce, float sidewaysMotionStabilityForce, float maxSpeed, float breakDistance, float stopDistance
    ) {
        // Computed first because both the lift force and the flap-or-glide choice below read this
        // altitude.
        cruisingAltitude = getCruisingAltitude(distanceToTarget2D, descentDistance, minDistance, cruisingAltitudeAdj, minAltitude, groundPos, targetPos); // our target altitude

        //CHANGE FLAP SPEED OR STOP IT DEPENDING ON SPEED
        applyLiftForce(cruisingAltitude, minLiftForBalance, heightDiffClamp, liftSpeed, liftForce);
        forwardTilt = applyCruisingForce(driveForce, sidewaysMotionStabilityForce, maxSpeed, distanceToTarget2D, breakDistance, stopDistance); //it returns +- 1 value, where forceratio and maxspeed+forwardSpeed.
        sidewaysTilt = direction(dirForce, dirSpeed, minTurn);//Turn to look at target//returns angle to target
        //animate swings towards movement side
        frontSpineRef.localEulerAngles = new Vector3(clamp(forwardTilt * 60, 60), 0, sidewaysTiltProcessor(sidewaysTilt));

        bool isItFlying = true;
        // Gliding needs to be more than 0.5 above the target altitude, or turning hard while no
        // more than 1 below it.
        if (getHeightReferencePos().y > cruisingAltitude + 0.5f || (Mathf.Abs(sidewaysTilt * 60) > 10 && getHeightReferencePos().y > cruisingAltitude - 1)) {
            // Gliding also needs enough speed and the target still beyond breakDistance; otherwise
            // the wings keep flapping.
            if (backSpineRigidBody.velocity.magnitude > minSpeedForWingFlap && distanceToTarget2D > breakDistance)
            {
                isItFlying = false;
            }
        }

        if (isItFlying) {
            //Change animation to the fast one
            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap") && Time.timeSinceLevelLoad > nextTimeCanChangeWingAnim) {
                // The 0.5 s lockout stops the wings flickering between flap and glide when the
                // conditions above toggle every frame.
                nextTimeCanChangeWingAnim = Time.timeSinceLevelLoad + 0.5f;
                wingsAnimator.Play("WingsFlap");
            }
        } else {//Change animation to the slow one
            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsGlide") && Time.timeSinceLevelLoad > nextTimeCanChangeWingAnim) {
                nextTimeCanChangeWingAnim = Time.timeSinceLevelLoad + 0.5f;
                wingsAnimator.Play("WingsGlide");
            }
        }
    }

    /// <summary>
    /// Work out hover altitude.
    /// </summary>
    protected float getCruisingAltitude(
        float distanceToTarget2D ,
        float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude,Vector3 groundPos, Vector3 targetPos
    ) {
        float cruisingAltitude; float minMaxPoint;

        //we are dependent from the target point in air
        if (distanceToTarget2D > descentDistance) {
            minMaxPoint = cruisingAltitudeAdj;
        }else if (distanceToTarget2D < minDistance) {
            minMaxPoint = minAltitude;
        }else {
            // Linear blend between altitudes. Example: adj 20, min 5, minDistance 10,
            // descentDistance 50, distance 30 gives 15*20/40+5 = 12.5. descentDistance must exceed
            // minDistance, or this divides by zero.
            minMaxPoint = (cruisingAltitudeAdj-minAltitude) * (distanceToTarget2D-minDistance)/(descentDistance-minDistance)+minAltitude;
        }

        // A target 30 to 100 above the ground is flown at its exact height with no offset. A
        // higher target gets the offset added, and one at or below the ground is offset from the
        // ground.
        if (targetPos.y > groundPos.y+30 && targetPos.y < groundPos.y+100) {
            cruisingAltitude = targetPos.y;
        }else if (targetPos.y > groundPos.y) {
            cruisingAltitude = targetPos.y+ minMaxPoint;
        }else {
            cruisingAltitude = groundPos.y+ minMaxPoint;
        }
        
        return cruisingAltitude;
    }

    /// <summary>
    /// Used to balance height. Min balancing force indicates total default force, and then it processes.
    /// </summary>
    protected void applyLiftForce(float cruisingAltitude,
        float minLiftForBalance, float heightDiffClamp, float speed, float force
    ) {
        //Height control
        float shootingForce = differenceClamp(cruisingAltitude, getHeightReferencePos().y, heightDiffClamp)*speed;//Depending on how far we are from the ground, freaking magic!!11
        // The baseline lift plus a term that drives vertical velocity toward the wanted climb
        // rate. Example: clamp 5, speed 2, far below gives 10; with velocity.y 4 that adds
        // 6*force.
        float totalShootingForce = minLiftForBalance + (shootingForce - backSpineRigidBody.velocity.y) * force;
        backSpineRigidBody.AddForce(new Vector3 (0, totalShootingForce, 0));//lift force
    }

    /// <summary>
    /// Fly towards target
    /// </summary>
    /// <param name="driveForce">Force pushing forward/backward. A bit low and it will be slow</param>
    /// <param name="sidewaysMotionStabilityForce">High, and it will not glide sideways, but attept to stand still. Change it though drive force. And low, and you will be sliding sideways alot.</param>
    /// <param name="maxSpeed">Maximum speed aka forwardSpeed2D</param>
    /// <param name="distance2D">Measured distance to target</param>
    protected float applyCruisingForce(
        float driveForce, float sidewaysMotionStabilityForce,
        float maxSpeed, float distance2D, float breakDistance, float stopDistance
    ) {
        // Only horizontal velocity counts, measured along the body's own forward axis, so climbing
        // or sinking doesn't change it.
        forwardSpeed2D = backSpineRigidBody.transform.InverseTransformDirection(new Vector3(backSpineRigidBody.velocity.x, 0, backSpineRigidBody.velocity.z)).z;

        if (distance2D > breakDistance) {
            cruisingSpeed = maxSpeed;
        }else if (distance2D < stopDistance) {
            cruisingSpeed = 0;
        }else {
            // Slows linearly between the two distances. Example: max 20, stop 5, break 25,
            // distance 15 gives 20*10/20 = 10. breakDistance must exceed stopDistance.
            cruisingSpeed = maxSpeed * (distance2D - stopDistance) / (breakDistance - stopDistance);
        }

        // The force always pushes toward cruisingSpeed, capped at 10*driveForce, and is zero when
        // the speeds match.
        if (cruisingSpeed > forwardSpeed2D) {
            cruisingForce = differenceClampAbs(cruisingSpeed, forwardSpeed2D, 10)* driveForce;
        } else {
            cruisingForce = -differenceClampAbs(cruisingSpeed, forwardSpeed2D, 10)* driveForce;
        }

        // forwardDirection is flattened but not normalized, so this push shrinks as the body
        // pitches up or down.
        backSpineRigidBody.AddForce(forwardDirection() * cruisingForce);

        // A fixed-size push against any sideways drift. It never settles at zero, so a high value
        // makes the body jitter side to side.
        if (backSpineRigidBody.transform.InverseTransformDirection(backSpineRigidBody.velocity).x > 0) {
            backSpineRigidBody.AddForce(backSpineRigidBody.transform.right * -sidewaysMotionStabilityForce);
        }else{
            backSpineRigidBody.AddForce(backSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
        }

        // The signed speed shortfall as a fraction of maxSpeed, positive when too slow. Example:
        // 10 wanted, 4 actual, max 20 gives 0.3, and the caller tilts the spine 18.
        return (cruisingSpeed - forwardSpeed2D) / maxSpeed;
    }

    /// <summary>
    /// RotateTowardsDirection
    /// </summary>
    protected float direction(float force, float speed, float minTurn) {
        // The target in body space: x is to the right, z is ahead.
        Vector3 ry = backSpineRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
        float angleSideExact = getAngle(ry.x, ry.z);
        float maxTorqueToAdd;
        if (ry.x > 0) {
            // minTurn sets a floor on the wanted turn rate so small angles still turn, and 3 caps
            // it before scaling by speed.
            maxTorqueToAdd = clamp(angleSideExact, minTurn, 3) * speed;
        } else {
            maxTorqueToAdd = -clamp(angleSideExact, minTurn, 3) * speed;
            // For targets on the left, both the turn-rate target and the returned angle have their
            // sign flipped.
            angleSideExact = -angleSideExact;
        }
        
        //Minimum rotation limiter
        if (Mathf.Abs(angleSideExact) > 0.05f) {
            // The torque scales with the gap between the current and wanted yaw rate, capped at
            // 5*force.
            if (backSpineRigidBody.angularVelocity.y > maxTorqueToAdd) {
                backSpineRigidBody.AddRelativeTorque(new Vector3(0, -force * differenceClampAbs(backSpineRigidBody.angularVelocity.y, maxTorqueToAdd, 5), 0));
            }else {
                backSpineRigidBody.AddRelativeTorque(new Vector3(0, force * differenceClampAbs(backSpineRigidBody.angularVelocity.y, maxTorqueToAdd, 5), 0));
            }
        }
        return angleSideExact;
    }

    private float sidewaysTiltProcessor(float sidewaysTilt) {
        if (sidewaysTilt > 0) {
            // The square-root curve makes the roll rise quickly for small angles and cap at 75.
            // Example: an input of 18.75 gives sqrt(0.25)*75 = 37.5. The sign is opposite the
            // turn, so the spine rolls into it.
            return -Mathf.Sqrt(clamp(Mathf.Abs(sidewaysTilt * 60), 75) / 75) * 75;
        }
        return Mathf.Sqrt(clamp(Mathf.Abs(sidewaysTilt * 60), 75) / 75) * 75;
    }

    /// <summary>
    /// anti torque function
    /// preventing rolling
    /// </summary>
    protected void balancing(float force, float speed) {
        // Uses the same gains on the pitch and roll axes.
        balancing(force, force, speed, speed);
    }

    /// <summary>
    /// anti torque function
    /// preventing rolling
    /// </summary>
    protected void balancing(
        float forwardBalancingForce, float sidewaysBalancingForce,
        float forwardBalancingSpeed, float sidewaysBalancingSpeed
    ) {
        Vector3 ry = backSpineRigidBody.transform.InverseTransformDirection(backSpineRigidBody.angularVelocity);
        // The wanted pitch rate is proportional to how far the nose points up or down, so the body
        // is rotated back toward level.
        float rightRY = backSpineRigidBody.transform.forward.y * forwardBalancingSpeed;
        // The same applies to roll, using how far the right side is raised.
        float forwardRY = -backSpineRigidBody.transform.right.y * sidewaysBalancingSpeed;


        if (ry.x > rightRY) {
            // As in yaw, the correcting torque is proportional to the rate gap, capped at 5*force.
            backSpineRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClampAbs(ry.x, rightRY, 5), 0, 0));
        } else {
            backSpineRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClampAbs(ry.x, rightRY, 5), 0, 0));
        }

        if (ry.z > forwardRY) {
            backSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, -sidewaysBalancingForce * differenceClampAbs(ry.z, forwardRY, 5)));
        } else {
            backSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, sidewaysBalancingForce * differenceClampAbs(ry.z, forwardRY, 5)));
        }
    }

    /// <summary>
    /// checks if creature is standing straight, if not, it weakens joints in the creature and balances it self during the process
    /// </summary>
    protected void checkBalance(
        float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable,
        float balancingForce, float balancingSpeed
    ) {
        if (isOffBalance) {
            // Full recovery needs both axes within the stable limits and 0.5 s past the get-up
            // time. With stable limits tighter than the max ones, this gives hysteresis.
            if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable) && Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f) {
                isOffBalance = false;
                getJointStrengthControl().restoreLimbsStrength();
            }

            if (Time.timeSinceLevelLoad > timeToStartGettingUp) {
                // The flag makes the partial restore run once per fall, not every frame.
                if (!jointsRestored) {
                    jointsRestored = true;
                    getJointStrengthControl().restoreLimbsStrengthPartial();
                }
                // Balancing torque starts only after the get-up delay, leaving the body limp until
                // then.
                balancing(balancingForce, balancingSpeed);
            }
        }else if (!isSidewaysDirectionStable(sidewaysAngleMax) || !isFrontDirectionStable(forwardAngleMax)){
            // Tipping past either max limit loosens the limbs and starts the fall timer.
            getJointStrengthControl().breakLimbsTemporarily();
            isOffBalance = true;
            jointsRestored = false;
            // The delay is 1.5 to 2.5 s, minus the health ratio, so healthier units get up sooner.
            timeToStartGettingUp = Time.timeSinceLevelLoad + 1.5f + UnityEngine.Random.Range(0f, 1f) - damageProcessorScript.getHealthRatio();
        }
    }

    //LOTSA Usefull functions
    private float differenceClampAbs(float num1, float num2, float clamp) {
        // Returns only the magnitude, at most clamp; callers supply the sign.
        float num = Mathf.Abs(num1 - num2);

        if (num > clamp) {
            num = clamp;
        }

        return num;
    }

    private float differenceClamp(float num1, float num2, float clamp) {
        // The signed difference, limited to the range from -clamp to +clamp.
        float num = (num1 - num2);
        if (num > clamp) {
            num = clamp;
        } else if (num < -clamp) {
            num = -clamp;
        }
        return num;
    }

    private float clamp(float num1, float clamp) {
        float num = num1;
        if (num > clamp) {
            num = clamp;
        } else if (num < -clamp) {
            num = -clamp;
        }
        return num;
    }

    /// <summary>
    /// Assumes minClamp is at most maxClamp.
    /// </summary>
    private float clamp(float num1, float minClamp, float maxClamp) {
        float num = num1;
        if (num > maxClamp) {
            num = maxClamp;
        } else if (num < minClamp) {
            num = minClamp;
        }
        return num;
    }

    protected override void checkIfOffTheGround() {
        // The raycast runs at most every 0.1 s to limit physics queries.
        if (Time.timeSinceLevelLoad > nextTimeToCheckForGround) {
            nextTimeToCheckForGround = Time.timeSinceLevelLoad + 0.1f;
            if (Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 1000, groundLayer)) {
                distanceToGround = hit.distance;
                groundPos = hit.point;
            } else {
                distanceToGround = 1000;
                // When nothing is hit, the ground is placed 1000 below, matching the reported
                // distance and the ray length.
                groundPos = getHeightReferencePos() - new Vector3(0, 1000, 0);
            }
        }
    }

    /// <summary>
    //USEFULL COMMANDS
    /// returns true if fine
    /// </summary>
    public bool isFrontDirectionStable(float tilt) {
        // The up.y check rejects upside-down poses, where forward.y alone can look level.
        return Mathf.Abs(backSpineRigidBody.transform.forward.y) < tilt && backSpineRigidBody.transform.up.y > 0;
    }

    /// <summary>
    /// returns true if fine
    /// </summary>
    public bool isSidewaysDirectionStable(float tilt) {
        return Mathf.Abs(backSpineRigidBody.transform.right.y) < tilt && backSpineRigidBody.transform.up.y > 0;
    }

    public override Vector3 getHeightReferencePos() {
        return backSpineRigidBody.position;
    }

    public override Transform getHeightReference() {
        return backSpineRigidBody.transform;
    }

    public override Vector3 forwardDirection() {
        // Not normalized, so its length falls as pitch rises.
        return new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z);//No Y
    }

    /////////////////////////////////////////////
    ///ILLEGAL CALLS FROM OTHER CLASSES
    /////////////////////////////////////////////

    protected override void offTheGroundExtraProcessing() { }

    protected override void processingFallingExtraProcessing() { }

    protected override void hitTheGroundExtraProcessing() { }
    /////////////////////////////////////////////
    /////////////////////////////////////////////
}
