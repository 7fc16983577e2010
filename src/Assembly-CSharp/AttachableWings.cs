/*
 * Drives physics-based wings that lift an attached animal and fly it toward its motion target.
 * Start scales masses, joint drives and forces from the object's x scale and connects the wing
 * root to the parent body. Each process call measures ground clearance and picks a cruising
 * altitude. It then switches between a flying state, which flaps, lifts and levels the body, and a
 * resting state, which idles the wings, while horizontal thrust along a yaw-only heading toward
 * the target runs in both states. activateExtra wires up damage takers and damage points,
 * deactivate turns the wings into slack limbs, and onDestroyImp hands the slot back to the
 * rigid-body controller.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;

public class AttachableWings : IAttachedWeapon
{
    /// <summary>
    /// Everything here derives from lossyScale.x, so a non-uniform scale uses only its x component.
    /// Mass grows with the cube of that scale, forces with the square and distances with the square
    /// root; for scale 2 those factors are 8, 4 and about 1.41.
    /// </summary>
    private void Start()
    {
        // The wing root is held to the animal by this fixed joint, connected to parentRigidBody
        // from the base class.
        this.armsConnJoint.connectedBody = this.parentRigidBody;
        this.scale1D = base.transform.lossyScale.x;
        this.scale2D = base.transform.lossyScale.x *base.transform.lossyScale.x;
        this.scale3D = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
        // Masses are multiplied in place, so the inspector values act as the scale-1 masses.
        this.armsConnRigidBody.mass = this.armsConnRigidBody.mass * this.scale3D;
        this.armL1RigidBody.mass = this.armL1RigidBody.mass * this.scale3D;
        this.armL2RigidBody.mass = this.armL2RigidBody.mass * this.scale3D;
        this.armL3RigidBody.mass = this.armL3RigidBody.mass * this.scale3D;
        this.armR1RigidBody.mass = this.armR1RigidBody.mass * this.scale3D;
        this.armR2RigidBody.mass = this.armR2RigidBody.mass * this.scale3D;
        this.armR3RigidBody.mass = this.armR3RigidBody.mass * this.scale3D;
        // driveDead keeps a fixed spring of 5 and damper of 1 at any scale; only breakJoints
        // applies it, during teardown.
        this.driveDead = default(JointDrive);
        this.driveDead.maximumForce = 1E+09f;
        this.driveDead.positionSpring = 5f;
        this.driveDead.positionDamper = 1f;

        // The idle and flap drives scale spring and damper by scale3D, the same factor as the arm
        // masses, so spring per unit mass matches scale 1.
        this.driveIdle = default(JointDrive);
        this.driveIdle.maximumForce = 1E+09f;
        this.driveIdle.positionSpring = this.idleSpring * this.scale3D;
        this.driveIdle.positionDamper = this.idleDamper * this.scale3D;

        this.driveFlap = default(JointDrive);
        this.driveFlap.maximumForce = 1E+09f;
        this.driveFlap.positionSpring = this.flapSpring * this.scale3D;
        this.driveFlap.positionDamper = this.flapDamper * this.scale3D;
        
        // The wings start on the idle drive; process switches to the flap drive only while flying
        // upright.
        this.setJointStrengthIdle();

        // fakeGround is moved to the height reference and parented to it, so the ground raycast
        // starts from the animal rather than from the wing.
        this.fakeGround.position = this.animalScript.getHeightReferencePos();
        this.fakeGround.parent = this.animalScript.getHeightReference();
        // Altitude and descent distance are randomized per instance; for example, at scale 4 a
        // roll of 10 gives 10 × 2 = 20 units of altitude.
        this.maxCruisingAltitude = Util.rand(8f, 11f) * Mathf.Sqrt(this.scale1D);
        this.descentDistance = Util.rand(16f, 18f) * Mathf.Sqrt(this.scale1D);
        // This is the cap on upward lift in applyLiftForce, and it grows with scale2D; for
        // example, it is 24000 at scale 2.
        this.maximumForce = 6000f * this.scale2D;
        // This is the combined mass of all seven wing bodies and the animal times 9.8, which is
        // the lift that just cancels gravity. It must come after the mass scaling above, or it
        // would use unscaled masses.
        this.minLiftForBalance = (this.armL1RigidBody.mass + this.armL2RigidBody.mass + this.armL3RigidBody.mass + this.armR1RigidBody.mass + this.armR2RigidBody.mass + this.armR3RigidBody.mass + this.armsConnRigidBody.mass + this.animalScript.getAnimalMass()) * 9.8f;
        // The ground clearance at spawn becomes the resting height the state machine compares
        // against; this call also sets groundPos.
        this.restingHeight = this.getDistanceToGround();
        this.flightSpeed = Util.rand(7f, 8f);
        // Larger wings flap more slowly: scale 4 gives an animator speed of 2 / 2 = 1, while scale
        // 1 gives 2.
        this.wingsAnimator.speed = 2f / Mathf.Sqrt(this.scale1D);
    }

    protected override void process()
    {
        // This call must come before getCruisingAltitude because it refreshes groundPos, which the
        // altitude uses as its floor.
        float distanceToGround = this.getDistanceToGround();
        float distance2D = Util.getDistance2D(this.animalScript.getHeightReferencePos(), this.motionTargetPos());
        float cruisingAltitude = this.getCruisingAltitude(distance2D);

        if (this.state == 1)
        {
            // Flapping and lift happen only while the body's up axis points above horizontal.
            // Upside down, no lift is added and the wings idle while balancing turns the body
            // back.
            if (base.transform.up.y > 0)
            {
                this.setJointStrengthFlap();
                this.playWingAnimation("Flap", 0.2f);
                this.applyLiftForce(cruisingAltitude);
            }
            else
            {
                this.setJointStrengthIdle();
                this.playWingAnimation("Idle", 0.2f); 
            }

            // Leveling torque runs throughout state 1, whether or not the wings flap.
            this.balancing(500f * this.scale1D, 500f * this.scale1D, 5f, 5f);

            // The animal lands once it is near its resting clearance and the wanted altitude is
            // below the height reference. The way back to flying uses wider margins (0.5 and 0.2),
            // so the two states don't flicker every frame.
            if (distanceToGround < this.restingHeight + 0.3f && cruisingAltitude < animalScript.getHeightReferencePos().y)
            {
                state = 2;
            }
        }
        else if(this.state == 2)
        {
            this.setJointStrengthIdle();
            this.playWingAnimation("Idle", 0.2f); 

            if (distanceToGround > this.restingHeight + 0.5f || cruisingAltitude > animalScript.getHeightReferencePos().y + 0.2f)
            {
                state = 1;
            }
        }
        
        // directioner faces the target with pitch and roll stripped, which gives a yaw-only frame
        // for thrust; this part runs in both states.
        directioner.LookAt(this.motionTargetPos());
        directioner.eulerAngles = new Vector3(0f, directioner.eulerAngles.y, 0f);
        Vector3 localVelocity = directioner.InverseTransformDirection(this.armsConnRigidBody.velocity);
        // Forward thrust is added only while the root's speed along that heading is below
        // flightSpeed, which acts as a simple speed limit.
        if (localVelocity.z < this.flightSpeed)
        {
            this.armsConnRigidBody.AddForce(directioner.forward * 800f * this.scale2D);
        }

        // Sideways drift is always opposed with a fixed force, whatever its size, so lateral speed
        // jitters around zero; at exactly 0 the push goes right.
        if (localVelocity.x > 0)
        {
            this.armsConnRigidBody.AddForce(directioner.right * -400f * this.scale2D);
        }
        else
        {
            this.armsConnRigidBody.AddForce(directioner.right * 400f * this.scale2D);
        }
        
        // Resets fakeGround's world rotation, since it is parented to the height reference and
        // would otherwise turn with it.
        this.fakeGround.eulerAngles = new Vector3();
    }

    /// <summary>
    /// Returns a world-space height: full altitude beyond descentDistance, zero within 4 units, and
    /// linear in between. For example, with maxCruisingAltitude 10, descentDistance 17 and a
    /// distance of 10.5, the result is 10 × 6.5 / 13 = 5 above the base. The base is the higher of
    /// the last ground hit and the target's height, so groundPos must already have been set by
    /// getDistanceToGround.
    /// </summary>
    protected float getCruisingAltitude(float distanceToTarget2D)
    {
        float cruisingAltitude;
        if (distanceToTarget2D > this.descentDistance)
        {
            cruisingAltitude = this.maxCruisingAltitude;
        }
        else if (distanceToTarget2D < 4f)
        {
            cruisingAltitude = 0f;
        }
        else
        {
            cruisingAltitude = this.maxCruisingAltitude * (distanceToTarget2D - 4f) / (this.descentDistance - 4f);
        }

        if (this.groundPos.y > this.motionTargetPos().y)
        {
            cruisingAltitude = this.groundPos.y + cruisingAltitude;
        }
        else
        {
            cruisingAltitude = this.motionTargetPos().y + cruisingAltitude;
        }

        return cruisingAltitude;
    }
    
    /// <summary>
    /// Lift is the balancing weight W plus a proportional term: the altitude error, clamped to ±3
    /// and scaled by √scale1D, minus the current vertical speed, all times W. For example, an error
    /// of 2 at scale 1 while rising at 0.5 gives W + 1.5W = 2.5W, which is then capped at
    /// maximumForce. There is no lower bound, so a large downward error produces a negative,
    /// downward force.
    /// </summary>
    protected void applyLiftForce(float cruisingAltitude)
    {
        float d = this.differenceClamp2(cruisingAltitude, (this.animalScript.getHeightReferencePos()).y, 3f) * Mathf.Sqrt(this.scale1D);
        float liftForce = this.minLiftForBalance + (d - this.armsConnRigidBody.velocity.y) * this.minLiftForBalance;
        if (liftForce > this.maximumForce)
        {
            liftForce = this.maximumForce;
        }

        this.armsConnRigidBody.AddForce(new Vector3(0f, liftForce, 0f));
    }

    /// <summary>
    /// Returns num1 − num2 clamped to [−clamp, clamp]; unlike differenceClamp, it keeps the sign.
    /// </summary>
    private float differenceClamp2(float num1, float num2, float clamp)
    {
        float diff = num1 - num2;
        if (diff > clamp)
        {
            diff = clamp;
        }
        else if (diff < -clamp)
        {
            diff = -clamp;
        }

        return diff;
    }

    private Vector3 motionTargetPos()
    {
        return this.animalScript.motionTarget.position;
    }

    private Transform motionTarget()
    {
        return this.animalScript.motionTarget;
    }

    /// <summary>
    /// Cross-fades only when the requested state changes, so calling this every frame does not
    /// restart the fade; phade is the transition length passed to CrossFade.
    /// </summary>
    private void playWingAnimation(string animation, float phade)
    {
        if (this.wingAnimation != animation)
        {
            this.wingAnimation = animation;
            this.wingsAnimator.CrossFade(animation, phade);
        }
    }

    /// <summary>
    /// Each damage taker that is set is pointed at the animal's damage processor and switched on;
    /// null slots are skipped, so a prefab may fill fewer than twelve. All six damage points are
    /// registered unconditionally, and the four delRef objects are destroyed.
    /// </summary>
    protected override void activateExtra()
    {
        if (this.damageTaker1 != null)
        {
            this.damageTaker1.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker1.gameObject.SetActive(true);
        }

        if (this.damageTaker2 != null)
        {
            this.damageTaker2.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker2.gameObject.SetActive(true);
        }

        if (this.damageTaker3 != null)
        {
            this.damageTaker3.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker3.gameObject.SetActive(true);
        }

        if (this.damageTaker4 != null)
        {
            this.damageTaker4.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker4.gameObject.SetActive(true);
        }

        if (this.damageTaker5 != null)
        {
            this.damageTaker5.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker5.gameObject.SetActive(true);
        }

        if (this.damageTaker6 != null)
        {
            this.damageTaker6.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker6.gameObject.SetActive(true);
        }

        if (this.damageTaker7 != null)
        {
            this.damageTaker7.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker7.gameObject.SetActive(true);
        }

        if (this.damageTaker8 != null)
        {
            this.damageTaker8.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker8.gameObject.SetActive(true);
        }

        if (this.damageTaker9 != null)
        {
            this.damageTaker9.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker9.gameObject.SetActive(true);
        }

        if (this.damageTaker10 != null)
        {
            this.damageTaker10.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker10.gameObject.SetActive(true);
        }

        if (this.damageTaker11 != null)
        {
            this.damageTaker11.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker11.gameObject.SetActive(true);
        }

        if (this.damageTaker12 != null)
        {
            this.damageTaker12.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
            this.damageTaker12.gameObject.SetActive(true);
        }

        this.animalScript.animalInfo.addDamagePoint(this.damagePoint1);
        this.animalScript.animalInfo.addDamagePoint(this.damagePoint2);
        this.animalScript.animalInfo.addDamagePoint(this.damagePoint3);
        this.animalScript.animalInfo.addDamagePoint(this.damagePoint4);
        this.animalScript.animalInfo.addDamagePoint(this.damagePoint5);
        this.animalScript.animalInfo.addDamagePoint(this.damagePoint6);
        
        UnityEngine.Object.Destroy(this.delRef1);
        UnityEngine.Object.Destroy(this.delRef2);
        UnityEngine.Object.Destroy(this.delRef3);
        UnityEngine.Object.Destroy(this.delRef4);
    }

    public override void deactivate(bool detach)
    {
        // Destroy is deferred to the end of the frame, so the teardown below still runs after this
        // component is destroyed.
        UnityEngine.Object.Destroy(this);
        // Removing the copier stops the animation from driving joint targets. The root mass is
        // then divided by 20, each arm is set to a fixed 0.5, and the arm drives are swapped for
        // the weak driveDead so the wings hang slack.
        UnityEngine.Object.Destroy(this.jointAngleCopy);
        if (this.damageTaker1 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker1.gameObject);
        }
        
        if (this.damageTaker2 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker2.gameObject);
        }
        
        if (this.damageTaker3 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker3.gameObject);
        }
        
        if (this.damageTaker4 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker4.gameObject);
        }
        
        if (this.damageTaker5 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker5.gameObject);
        }
        
        if (this.damageTaker6 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker6.gameObject);
        }
        
        if (this.damageTaker7 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker7.gameObject);
        }
        
        if (this.damageTaker8 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker8.gameObject);
        }
        
        if (this.damageTaker9 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker9.gameObject);
        }
        
        if (this.damageTaker10 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker10.gameObject);
        }
        
        if (this.damageTaker11 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker11.gameObject);
        }
        
        if (this.damageTaker12 != null)
        {
            UnityEngine.Object.Destroy(this.damageTaker12.gameObject);
        }
        this.armsConnRigidBody.mass = this.armsConnRigidBody.mass / 20f;
        this.armL1RigidBody.mass = 0.5f;
        this.armL2RigidBody.mass = 0.5f;
        this.armL3RigidBody.mass = 0.5f;
        this.armR1RigidBody.mass = 0.5f;
        this.armR2RigidBody.mass = 0.5f;
        this.armR3RigidBody.mass = 0.5f;
        this.breakJoints();
    }

    protected override void deactivateExtra()
    {
    }

    /// <summary>
    /// Flap and idle differ only in which drive is copied onto both angular drives of all six arm
    /// joints. JointDrive is a struct, so each assignment takes a copy, and later edits to the
    /// field won't reach the joints.
    /// </summary>
    private void setJointStrengthFlap()
    {
        this.armL1Joint.angularXDrive = this.driveFlap;
        this.armL1Joint.angularYZDrive = this.driveFlap;
        this.armL2Joint.angularXDrive = this.driveFlap;
        this.armL2Joint.angularYZDrive = this.driveFlap;
        this.armL3Joint.angularXDrive = this.driveFlap;
        this.armL3Joint.angularYZDrive = this.driveFlap;
        this.armR1Joint.angularXDrive = this.driveFlap;
        this.armR1Joint.angularYZDrive = this.driveFlap;
        this.armR2Joint.angularXDrive = this.driveFlap;
        this.armR2Joint.angularYZDrive = this.driveFlap;
        this.armR3Joint.angularXDrive = this.driveFlap;
        this.armR3Joint.angularYZDrive = this.driveFlap;
    }

    private void setJointStrengthIdle()
    {
        this.armL1Joint.angularXDrive = this.driveIdle;
        this.armL1Joint.angularYZDrive = this.driveIdle;
        this.armL2Joint.angularXDrive = this.driveIdle;
        this.armL2Joint.angularYZDrive = this.driveIdle;
        this.armL3Joint.angularXDrive = this.driveIdle;
        this.armL3Joint.angularYZDrive = this.driveIdle;
        this.armR1Joint.angularXDrive = this.driveIdle;
        this.armR1Joint.angularYZDrive = this.driveIdle;
        this.armR2Joint.angularXDrive = this.driveIdle;
        this.armR2Joint.angularYZDrive = this.driveIdle;
        this.armR3Joint.angularXDrive = this.driveIdle;
        this.armR3Joint.angularYZDrive = this.driveIdle;
    }

    /// <summary>
    /// Leaves the joints in place and only applies the weak, unscaled driveDead.
    /// </summary>
    private void breakJoints()
    {
        this.armL1Joint.angularXDrive = this.driveDead;
        this.armL1Joint.angularYZDrive = this.driveDead;
        this.armL2Joint.angularXDrive = this.driveDead;
        this.armL2Joint.angularYZDrive = this.driveDead;
        this.armL3Joint.angularXDrive = this.driveDead;
        this.armL3Joint.angularYZDrive = this.driveDead;
        this.armR1Joint.angularXDrive = this.driveDead;
        this.armR1Joint.angularYZDrive = this.driveDead;
        this.armR2Joint.angularXDrive = this.driveDead;
        this.armR2Joint.angularYZDrive = this.driveDead;
        this.armR3Joint.angularXDrive = this.driveDead;
        this.armR3Joint.angularYZDrive = this.driveDead;
    }

    public override float getPrice()
    {
        return 0f;
    }

    /// <summary>
    /// Levels the root by steering its local angular velocity toward a target rate: forward.y times
    /// forwardBalancingSpeed about local x, and −right.y times sidewaysBalancingSpeed about local
    /// z. With Unity's axes, these targets turn a raised nose or a raised right side back down.
    /// Each axis then gets torque against the error of size force × min(|error|, 5); for example,
    /// an error of 0.2 with force 500 gives 100.
    /// </summary>
    protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        Vector3 localAngularVelocity = this.armsConnRigidBody.transform.InverseTransformDirection(this.armsConnRigidBody.angularVelocity);
        float relWantedBankAngle = this.armsConnRigidBody.transform.forward.y * forwardBalancingSpeed;
        float relWantedPitchAngle = -this.armsConnRigidBody.transform.right.y * sidewaysBalancingSpeed;
        if (localAngularVelocity.x > relWantedBankAngle)
        {
            this.armsConnRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * this.differenceClamp(localAngularVelocity.x, relWantedBankAngle, 5f), 0f, 0f));
        }
        else
        {
            this.armsConnRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * this.differenceClamp(localAngularVelocity.x, relWantedBankAngle, 5f), 0f, 0f));
        }

        if (localAngularVelocity.z > relWantedPitchAngle)
        {
            this.armsConnRigidBody.AddRelativeTorque(new Vector3(0f, 0f, -sidewaysBalancingForce * this.differenceClamp(localAngularVelocity.z, relWantedPitchAngle, 5f)));
        }
        else
        {
            this.armsConnRigidBody.AddRelativeTorque(new Vector3(0f, 0f, sidewaysBalancingForce * this.differenceClamp(localAngularVelocity.z, relWantedPitchAngle, 5f)));
        }
    }

    /// <summary>
    /// Returns the absolute difference capped at clamp; balancing supplies the sign itself.
    /// </summary>
    public float differenceClamp(float num1, float num2, float clamp)
    {
        float diff = Mathf.Abs(num1 - num2);
        if (diff > clamp)
        {
            diff = clamp;
        }

        return diff;
    }

    /// <summary>
    /// Casts down from 0.1 below fakeGround against the animal's ground layer, up to 1000 units. On
    /// a miss it returns 1000 and places groundPos 1000 below this transform, so
    /// getCruisingAltitude then usually falls back to the target's height.
    /// </summary>
    private float getDistanceToGround()
    {
        float result = 1000f;
        this.groundPos = base.transform.position + new Vector3(0f, -1000f, 0f);
        if (Physics.Raycast(this.fakeGround.position + new Vector3(0f, -0.1f, 0f), Vector3.down, out this.hit, 1000f, this.animalScript.groundLayer))
        {
            result = this.hit.distance;
            this.groundPos = this.hit.point;
        }

        return result;
    }

    /// <summary>
    /// Registers the six arm bodies with the animal's rigid-body controller; the root body
    /// armsConnRigidBody is not among them.
    /// </summary>
    public override void earlyInit()
    {
        this.animalScript.rigidBodyControlScript.addRigidBody(this.armL1RigidBody);
        this.animalScript.rigidBodyControlScript.addRigidBody(this.armL2RigidBody);
        this.animalScript.rigidBodyControlScript.addRigidBody(this.armL3RigidBody);
        this.animalScript.rigidBodyControlScript.addRigidBody(this.armR1RigidBody);
        this.animalScript.rigidBodyControlScript.addRigidBody(this.armR2RigidBody);
        this.animalScript.rigidBodyControlScript.addRigidBody(this.armR3RigidBody);
    }

    protected override void onDestroyImp()
    {
        // Replaces this weapon slot through the controller with a fixed AttachedWeaponInfo, then
        // destroys fakeGround separately because Start moved it out of this object's hierarchy.
        this.animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4296, 1f, 1f, new Vector3(), new Quaternion(), 1));
        UnityEngine.Object.Destroy(this.fakeGround.gameObject);
    }

    /// <summary>
    /// This is the animation-to-joint copier; deactivate destroys it so that limp wings stop
    /// tracking the animation.
    /// </summary>
    public AttachableWingsJointAngleCopy jointAngleCopy;

    public Animator wingsAnimator;

    public FixedJoint armsConnJoint;

    public ConfigurableJoint armL1Joint;

    public ConfigurableJoint armL2Joint;

    public ConfigurableJoint armL3Joint;

    public ConfigurableJoint armR1Joint;

    public ConfigurableJoint armR2Joint;

    public ConfigurableJoint armR3Joint;

    public Rigidbody armsConnRigidBody;

    public Rigidbody armL1RigidBody;

    public Rigidbody armL2RigidBody;

    public Rigidbody armL3RigidBody;

    public Rigidbody armR1RigidBody;

    public Rigidbody armR2RigidBody;

    public Rigidbody armR3RigidBody;

    public DamageTaker damageTaker1;

    public DamageTaker damageTaker2;

    public DamageTaker damageTaker3;

    public DamageTaker damageTaker4;

    public DamageTaker damageTaker5;

    public DamageTaker damageTaker6;

    public DamageTaker damageTaker7;

    public DamageTaker damageTaker8;

    public DamageTaker damageTaker9;

    public DamageTaker damageTaker10;

    public DamageTaker damageTaker11;

    public DamageTaker damageTaker12;

    public GameObject damagePoint1;

    public GameObject damagePoint2;

    public GameObject damagePoint3;

    public GameObject damagePoint4;

    public GameObject damagePoint5;

    public GameObject damagePoint6;

    public GameObject delRef1;

    public GameObject delRef2;

    public GameObject delRef3;

    public GameObject delRef4;

    /// <summary>
    /// These are the base spring and damper values for the idle and flap drives, multiplied by
    /// scale3D in Start.
    /// </summary>
    public float idleSpring;

    public float idleDamper;

    public float flapSpring;

    public float flapDamper;

    /// <summary>
    /// This is the raycast origin for ground checks; Start parents it to the animal's height
    /// reference, and onDestroyImp destroys it.
    /// </summary>
    public Transform fakeGround;

    /// <summary>
    /// This helper transform is turned each frame to give a yaw-only heading toward the motion
    /// target.
    /// </summary>
    public Transform directioner;

    /// <summary>
    /// The value 1 means flying and 2 means resting; the wings start flying.
    /// </summary>
    private int state = 1;

    /// <summary>
    /// Holds the name of the last cross-faded animation; it starts empty, so the first
    /// playWingAnimation call always fades.
    /// </summary>
    private string wingAnimation = "";

    private float scale1D;

    private float scale2D;

    private float scale3D;

    private JointDrive driveIdle;

    private JointDrive driveFlap;

    private JointDrive driveDead;

    private float maxCruisingAltitude;

    private float descentDistance;

    private float maximumForce;

    private float minLiftForBalance;

    /// <summary>
    /// Holds the ground clearance measured in Start, which is treated as the landed height.
    /// </summary>
    private float restingHeight;

    private float flightSpeed;

    /// <summary>
    /// Holds the last ground hit point, written by getDistanceToGround and read by
    /// getCruisingAltitude.
    /// </summary>
    private Vector3 groundPos;

    private RaycastHit hit;
}
