/*
 * Controls a two-legged animal. At start it scales body masses and leg joint drives by the cube of
 * the size scale, and per activity mode it applies balancing, steering and run forces scaled the
 * same way. Every mode also calls checkBalance. idle, walk and run set the mode and crossfade the
 * leg animation only when it changes, which keeps repeated calls from restarting the blend.
 */
using UnityEngine;

public class TheropodBase : BaseAnimal {

	public Transform mainRigidBodyStrengthCollider;
	public Animator legsAnimator;
	public TheropodBaseRigidBodyControl rigidBodyControl;
	public TheropodBaseJointAngleCopy jointAngleCopy;
	public float runSpeed;
	public float runForce;
	public float runBalanceForce;
	public float forwardBalancingForce;
	public float sidewaysBalancingForce;
	public float walkDirectionForce;
	public float runDirectionForce;
	public float walkDirectionSpeed;
	public float runDirectionSpeed;
	public float getUpForce;
	public float walkAnimSpeed;
	public float runAnimSpeed;

	private string legsAnimation = "";
	/// <summary>
	/// Cube of the size scale, so forces grow with volume; a scale of 2 gives 8.
	/// </summary>
	private float scale3D;

	protected override void extraStartProcessing(){
		setAI();
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
		// Multiplies the current masses, so running this setup twice would compound the scaling.
		// Only the back spine and the eight leg bodies are scaled.
		rigidBodyControl.backSpineRigidBody.mass = rigidBodyControl.backSpineRigidBody.mass * scale3D;
		rigidBodyControl.tibiaLRigidBody.mass = rigidBodyControl.tibiaLRigidBody.mass * scale3D;
		rigidBodyControl.fibulaLRigidBody.mass = rigidBodyControl.fibulaLRigidBody.mass * scale3D;
		rigidBodyControl.footL1RigidBody.mass = rigidBodyControl.footL1RigidBody.mass * scale3D;
		rigidBodyControl.footL2RigidBody.mass = rigidBodyControl.footL2RigidBody.mass * scale3D;
		rigidBodyControl.tibiaRRigidBody.mass = rigidBodyControl.tibiaRRigidBody.mass * scale3D;
		rigidBodyControl.fibulaRRigidBody.mass = rigidBodyControl.fibulaRRigidBody.mass * scale3D;
		rigidBodyControl.footR1RigidBody.mass = rigidBodyControl.footR1RigidBody.mass * scale3D;
		rigidBodyControl.footR2RigidBody.mass = rigidBodyControl.footR2RigidBody.mass * scale3D;
	
		// Joint springs and dampers get the same factor so heavier limbs can still follow the
		// animated targets.
		scaleJointStrength(jointAngleCopy.tibiaL);
		scaleJointStrength(jointAngleCopy.fibulaL);
		scaleJointStrength(jointAngleCopy.footL1);
		scaleJointStrength(jointAngleCopy.footL2);
		scaleJointStrength(jointAngleCopy.tibiaR);
		scaleJointStrength(jointAngleCopy.fibulaR);
		scaleJointStrength(jointAngleCopy.footR1);
		scaleJointStrength(jointAngleCopy.footR2);

		// If the collider's world X scale is under 1, its local scale is set to 1 / that value on
		// all axes. With a prior local scale of 1 and a world X scale of 0.5, the local scale
		// becomes 2, so the world scale returns to about 1.
		if (mainRigidBodyStrengthCollider.lossyScale.x < 1f){
			mainRigidBodyStrengthCollider.localScale = new Vector3(1, 1, 1) / mainRigidBodyStrengthCollider.lossyScale.x;
		}
	}
	

	protected override void extraFixedUpdateProcessing(){
	}

	public override void idle(){
		activityMode = ActivityMode.IDLE;
		// The name check prevents restarting the 0.3 s crossfade on every call.
		if (legsAnimation != "LegsIdle"){
			legsAnimatorPlay("LegsIdle", 0.3f, 1f);
		}
	}

	public override void walk(){
		activityMode = ActivityMode.WALK;
		if (legsAnimation != "LegsWalk"){
			legsAnimatorPlay("LegsWalk", 0.3f, walkAnimSpeed);
		}
	}

	public override void run(){
		activityMode = ActivityMode.RUN;
		if (legsAnimation != "LegsRun"){
			legsAnimatorPlay("LegsRun", 0.3f, runAnimSpeed);
		}
	}

	protected override void processIdling(){
		// Balancing runs only when both stability checks pass, while checkBalance runs regardless.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)){
			balancing(forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 7f, 7f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5f, 1.5f, 2f);
	}

	protected override void processWalking(){
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)){
			balancing(forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 7f, 7f);
			direction(walkDirectionForce * scale3D, walkDirectionSpeed);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5f, 1.5f, 2f);
	}

	protected override void processRunning(){
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)){
			// Running passes 10 instead of 7 for the last two balancing arguments.
			balancing(forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 10f, 10f);
			direction(runDirectionForce * scale3D, runDirectionSpeed);
			// Target run speed scales linearly with size, while the forces scale with its cube.
			applyRunForces(runForce * scale3D, runBalanceForce * scale3D, runSpeed * getPropsOverride().getScale());
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5f, 1.5f, 2f);
	}

	protected override void processAttacking(){
	}

	/// <summary>
	/// The name is stored first so later guards compare against it. The speed applies to the whole
	/// animator, not just this clip.
	/// </summary>
	private void legsAnimatorPlay(string anim, float crossPhade, float speed){
		legsAnimation = anim;
		legsAnimator.CrossFade(anim, crossPhade);
		legsAnimator.speed = speed;
	}

	/// <summary>
	/// New drives are built because angularXDrive returns a struct copy, so editing it in place
	/// would not reach the joint. maximumForce is reset to 10000000 regardless of its old value.
	/// For example, a spring of 100 with scale3D 8 becomes 800.
	/// </summary>
	private void scaleJointStrength(ConfigurableJoint joint){
		JointDrive drive1 = new JointDrive();
		drive1.positionSpring = joint.angularXDrive.positionSpring * scale3D;
		drive1.positionDamper = joint.angularXDrive.positionDamper * scale3D;
		drive1.maximumForce = 10000000;
		joint.angularXDrive = drive1;
		JointDrive drive2 = new JointDrive();
		drive2.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
		drive2.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
		drive2.maximumForce = 10000000;
		joint.angularYZDrive = drive2;
	}
}
