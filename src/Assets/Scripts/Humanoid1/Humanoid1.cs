/*
 * A two-legged creature built on BaseAnimal. At start it cubes the prop scale and multiplies the
 * lower spine and leg masses and the leg joint drives by that cube, so a bigger body keeps its
 * proportions under physics. The idle, walk and run calls record the activity mode and cross-fade
 * the legs animation. processIdling, processWalking and processRunning then apply balancing,
 * steering and drive forces, also multiplied by the cube. scale3D is assigned only in
 * extraStartProcessing; until then it is 0, and every scaled force would be 0.
 */
using UnityEngine;

public class Humanoid1 : BaseAnimal
{
	public Transform mainRigidBodyStrengthCollider;
	public Animator legsAnimator;
	public Humanoid1RigidBodyControl rigidBodyControl;
	public Humanoid1JointAngleCopy jointAngleCopy;
	public float runSpeed;
	/// <summary>
	/// Name of the clip last cross-faded. It starts empty, so the first idle, walk or run call
	/// always plays its clip.
	/// </summary>
	private string legsAnimation = "";

	/// <summary>
	/// Cube of the prop scale, so mass and force track volume. For example, scale 2 gives 8,
	/// turning a 5000 balancing force into 40000.
	/// </summary>
	private float scale3D;

	protected override void extraStartProcessing()
	{
		setAI();
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
		rigidBodyControl.lowerSpineRigidBody.mass *= scale3D;
		rigidBodyControl.tibiaLRigidBody.mass *= scale3D;
		rigidBodyControl.fibulaLRigidBody.mass *= scale3D;
		rigidBodyControl.footLRigidBody.mass *= scale3D;
		rigidBodyControl.tibiaRRigidBody.mass *= scale3D;
		rigidBodyControl.fibulaRRigidBody.mass *= scale3D;
		rigidBodyControl.footRRigidBody.mass *= scale3D;

		scaleJointStrength(jointAngleCopy.tibiaL);
		scaleJointStrength(jointAngleCopy.fibulaL);
		scaleJointStrength(jointAngleCopy.footL);
		scaleJointStrength(jointAngleCopy.tibiaR);
		scaleJointStrength(jointAngleCopy.fibulaR);
		scaleJointStrength(jointAngleCopy.footR);

		// A collider whose world x scale is below 1 gets local scale 1 divided by that value. For
		// example, a lossy x of 0.5 sets local scale to (2,2,2).
		if (mainRigidBodyStrengthCollider.lossyScale.x < 1)
			mainRigidBodyStrengthCollider.localScale = new Vector3(1, 1, 1) / mainRigidBodyStrengthCollider.lossyScale.x;
	}

	protected override void extraFixedUpdateProcessing()
	{ }

	public override void idle()
	{
		activityMode = ActivityMode.IDLE;
		// Without this guard, each repeated idle call would restart the 0.3 second cross-fade.
		if (legsAnimation != "LegsIdle")
		{
			legsAnimatorPlay("LegsIdle", 0.3f, 1f);
		}
	}

	public override void walk()
	{
		activityMode = ActivityMode.WALK;
		if (legsAnimation != "LegsWalk")
		{
			legsAnimatorPlay("LegsWalk", 0.3f, 1f);
		}
	}

	public override void run()
	{
		activityMode = ActivityMode.RUN;
		if (legsAnimation != "LegsRun")
		{
			// The run clip plays at twice the normal animator speed.
			legsAnimatorPlay("LegsRun", 0.3f, 2f);
		}
	}
	
	protected override void processIdling()
	{
		// Balancing forces apply only while both tilts stay within 0.4. checkBalance runs every
		// time with its own limits and a get-up delay of 1 to 2 seconds.
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(forwardBalancingForce: 5000f * scale3D, sidewaysBalancingForce: 5000f * scale3D
				, forwardBalancingSpeed: 7f, sidewaysBalancingSpeed: 7f);
		}
		checkBalance(sidewaysAngleMax: 0.4f, forwardAngleMax: 0.4f
			, sidewaysAngleStable: 0.2f, forwardAngleStable: 0.2f
			, balancingForce: 5000f * scale3D, balancingSpeed: 5f
			, timeToGetUpMin: 1f, timeToGetUpMax: 2f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(forwardBalancingForce: 5000f * scale3D, sidewaysBalancingForce: 5000f * scale3D
				, forwardBalancingSpeed: 7f, sidewaysBalancingSpeed: 7f);
			direction(force: 1500f * scale3D, speed: 7f);
		}
		checkBalance(sidewaysAngleMax: 0.4f, forwardAngleMax: 0.4f
			, sidewaysAngleStable: 0.2f, forwardAngleStable: 0.2f
			, balancingForce: 5000f * scale3D, balancingSpeed: 5f
			, timeToGetUpMin: 1f, timeToGetUpMax: 2f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(forwardBalancingForce: 8000f * scale3D, sidewaysBalancingForce: 8000f * scale3D
				, forwardBalancingSpeed: 7f, sidewaysBalancingSpeed: 7f);
			direction(force: 2000f * scale3D, speed: 10f);
			// The speed cap grows linearly with scale, while the forces grow with its cube.
			applyRunForces(driveForce: 1000f * scale3D, sidewaysMotionStabilityForce: 500f * scale3D, maxSpeed: runSpeed * getPropsOverride().getScale());
		}
		checkBalance(sidewaysAngleMax: 0.4f, forwardAngleMax: 0.4f
			, sidewaysAngleStable: 0.2f, forwardAngleStable: 0.2f
			, balancingForce: 5000f * scale3D, balancingSpeed: 5f
			, timeToGetUpMin: 1f, timeToGetUpMax: 2f);
	}

	protected override void processAttacking()
	{}

	/// <summary>
	/// The name is stored before the cross-fade so the guards in idle, walk and run can compare
	/// against it. The speed applies to the whole animator.
	/// </summary>
	private void legsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		legsAnimation = anim;
		legsAnimator.CrossFade(anim, crossPhade);
		legsAnimator.speed = speed;
	}

	/// <summary>
	/// Builds fresh angular X and YZ drives whose spring and damper are the joint's current values
	/// times scale3D, with maximum force fixed at 10000000. JointDrive is a struct, so the new
	/// drive must be assigned back. Call this only after scale3D is set.
	/// </summary>
	void scaleJointStrength(ConfigurableJoint joint)
	{
		JointDrive newAngularXDrive = new JointDrive();
		newAngularXDrive.positionSpring = joint.angularXDrive.positionSpring * scale3D;
		newAngularXDrive.positionDamper = joint.angularXDrive.positionDamper * scale3D;
		newAngularXDrive.maximumForce = 10000000f;
		joint.angularXDrive = newAngularXDrive;

		JointDrive newAngularYZDrive = new JointDrive();
		newAngularYZDrive.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
		newAngularYZDrive.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
		newAngularYZDrive.maximumForce = 10000000f;
		joint.angularYZDrive = newAngularYZDrive;
	}
}
