/*
 * A four-legged creature on BaseAnimal whose forces, turning speeds and animation speeds come from
 * inspector fields. At start it multiplies fourteen rigidbody masses and thirteen joint drives by
 * the cube of the prop scale. The thirteen joints are twelve leg joints plus the front spine.
 * idle, walk and run cross-fade the back and front leg animators together. The process methods
 * balance while the sideways tilt is within 0.3 and the forward tilt within 0.5, then steer and,
 * when running, drive forward. Every force field is a per-unit-scale value multiplied by scale3D
 * at use.
 */
using UnityEngine;

public class QuadripedBase : BaseAnimal
{
	public Transform mainRigidBodyStrengthCollider;
	public Animator backLegsAnimator, frontLegsAnimator;
	public QuadripedBaseRigidBodyControl rigidBodyControl;
	public QuadripedBaseJointAngleCopy jointAngleCopy;
	/// <summary>
	/// runSpeed is multiplied by the linear scale. runForce and runBalanceForce are multiplied by
	/// its cube.
	/// </summary>
	public float runSpeed, runForce, runBalanceForce;
	public float forwardBalancingForce, sidewaysBalancingForce;
	public float walkTurningForce, runTurningForce;
	/// <summary>
	/// Turning speeds are used as given, without scaling.
	/// </summary>
	public float walkTurningSpeed, runTurningSpeed;
	public float getUpForce;
	public float walkAnimSpeed, runAnimSpeed;

	/// <summary>
	/// Name of the last cross-faded clip. It starts empty, so the first mode call always plays.
	/// </summary>
	private string legsAnimation = "";

	/// <summary>
	/// Cube of the prop scale; it stays 0 until extraStartProcessing runs.
	/// </summary>
	private float scale3D;

	protected override void extraStartProcessing()
	{
		setAI();
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
		// Both spine bodies are scaled here, but of the two only frontSpine has its joint drive
		// scaled below.
		rigidBodyControl.backSpine.mass *= scale3D;
		rigidBodyControl.frontSpine.mass *= scale3D;
		rigidBodyControl.backTibiaL.mass *= scale3D;
		rigidBodyControl.backFibulaL.mass *= scale3D;
		rigidBodyControl.backFootL.mass *= scale3D;
		rigidBodyControl.backTibiaR.mass *= scale3D;
		rigidBodyControl.backFibulaR.mass *= scale3D;
		rigidBodyControl.backFootR.mass *= scale3D;
		rigidBodyControl.frontTibiaL.mass *= scale3D;
		rigidBodyControl.frontFibulaL.mass *= scale3D;
		rigidBodyControl.frontFootL.mass *= scale3D;
		rigidBodyControl.frontTibiaR.mass *= scale3D;
		rigidBodyControl.frontFibulaR.mass *= scale3D;
		rigidBodyControl.frontFootR.mass *= scale3D;

		scaleJointStrength(jointAngleCopy.backTibiaL);
		scaleJointStrength(jointAngleCopy.backFibulaL);
		scaleJointStrength(jointAngleCopy.backFootL);
		scaleJointStrength(jointAngleCopy.backTibiaR);
		scaleJointStrength(jointAngleCopy.backFibulaR);
		scaleJointStrength(jointAngleCopy.backFootR);
		scaleJointStrength(jointAngleCopy.frontTibiaL);
		scaleJointStrength(jointAngleCopy.frontFibulaL);
		scaleJointStrength(jointAngleCopy.frontFootL);
		scaleJointStrength(jointAngleCopy.frontTibiaR);
		scaleJointStrength(jointAngleCopy.frontFibulaR);
		scaleJointStrength(jointAngleCopy.frontFootR);
		scaleJointStrength(jointAngleCopy.frontSpine);

		// Divides the existing local scale by the world x scale. For example, local (2,1,1) with a
		// lossy x of 0.5 becomes (4,2,2).
		if (mainRigidBodyStrengthCollider.lossyScale.x < 1)
			mainRigidBodyStrengthCollider.localScale /= mainRigidBodyStrengthCollider.lossyScale.x;
	}

	protected override void extraFixedUpdateProcessing()
	{ }

	public override void idle()
	{
		activityMode = ActivityMode.IDLE;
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
			legsAnimatorPlay("LegsWalk", 0.3f, walkAnimSpeed);
		}
	}

	public override void run()
	{
		activityMode = ActivityMode.RUN;
		if (legsAnimation != "LegsRun")
		{
			legsAnimatorPlay("LegsRun", 0.3f, runAnimSpeed);
		}
	}

	protected override void processIdling()
	{
		// The forward tolerance of 0.5 is wider than the sideways 0.3, and checkBalance uses the
		// same pair as its limits.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(forwardBalancingForce: forwardBalancingForce * scale3D, sidewaysBalancingForce: sidewaysBalancingForce * scale3D
				, forwardBalancingSpeed: 7f, sidewaysBalancingSpeed: 7f);
		}
		// getUpForce is the recovery force passed to checkBalance; the get-up delay falls between
		// 1.5 and 2 seconds.
		checkBalance(sidewaysAngleMax: 0.3f, forwardAngleMax: 0.5f
			, sidewaysAngleStable: 0.2f, forwardAngleStable: 0.2f
			, balancingForce: getUpForce * scale3D, balancingSpeed: 5f
			, timeToGetUpMin: 1.5f, timeToGetUpMax: 2f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(forwardBalancingForce: forwardBalancingForce * scale3D, sidewaysBalancingForce: sidewaysBalancingForce * scale3D
				, forwardBalancingSpeed: 7f, sidewaysBalancingSpeed: 7f);
			direction(force: walkTurningForce * scale3D, speed: walkTurningSpeed);
		}
		checkBalance(sidewaysAngleMax: 0.3f, forwardAngleMax: 0.5f
			, sidewaysAngleStable: 0.2f, forwardAngleStable: 0.2f
			, balancingForce: getUpForce * scale3D, balancingSpeed: 5f
			, timeToGetUpMin: 1.5f, timeToGetUpMax: 2f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			// Running balances at speed 10, against 7 when idle or walking.
			balancing(forwardBalancingForce: forwardBalancingForce * scale3D, sidewaysBalancingForce: sidewaysBalancingForce * scale3D
				, forwardBalancingSpeed: 10f, sidewaysBalancingSpeed: 10f);
			direction(force: runTurningForce * scale3D, speed: runTurningSpeed);
			applyRunForces(driveForce: runForce * scale3D, sidewaysMotionStabilityForce: runBalanceForce * scale3D, maxSpeed: runSpeed * getPropsOverride().getScale());
		}
		checkBalance(sidewaysAngleMax: 0.3f, forwardAngleMax: 0.5f
			, sidewaysAngleStable: 0.2f, forwardAngleStable: 0.2f
			, balancingForce: getUpForce * scale3D, balancingSpeed: 5f
			, timeToGetUpMin: 1.5f, timeToGetUpMax: 2f);
	}

	protected override void processAttacking()
	{}

	/// <summary>
	/// Both animators get the same clip, fade time and speed, so the front and back legs start the
	/// blend together.
	/// </summary>
	private void legsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		legsAnimation = anim;
		backLegsAnimator.CrossFade(anim, crossPhade);
		backLegsAnimator.speed = speed;
		frontLegsAnimator.CrossFade(anim, crossPhade);
		frontLegsAnimator.speed = speed;
	}

	/// <summary>
	/// Rebuilds both angular drives with spring and damper multiplied by scale3D and maximum force
	/// fixed at 10000000. The struct must be assigned back to take effect.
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
