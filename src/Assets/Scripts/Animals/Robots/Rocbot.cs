/*
 * A two-legged robot animal that builds its upper body from three separate attached weapons and
 * balances on physics legs. extraStartProcessing finds or attaches the torso, machine gun and
 * rocket launcher, gives each its damage processor, and hangs the gun and launcher from the
 * torso's lower spine. It then scales leg masses and joint drives to the animal's size. The idle
 * state only waits for an enemy before switching to fight mode. The idling, walking and running
 * handlers apply size-scaled balancing, direction and run forces while the legs animator follows
 * the activity.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rocbot : BaseAnimal
{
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

	private List<GameObject> lis = new List<GameObject>();
	private float scale3D;
	private RoboticAttachableTorso torso;
	private RoboticLM2MachineGun2 gun2;
	private RoboticLM2RocketLauncher rocket;
	public Transform pos_torso;
	public Transform pos_gun;
	public Transform pos_rocket;

	private AnimalStats torso_hp;
	private AnimalStats gun_hp;
	private AnimalStats rocket_hp;

	[SerializeField]
	private IDamageTakerProcessor torsoDamageProcess;
	[SerializeField]
	private IDamageTakerProcessor gunDamageProcess;
	[SerializeField]
	private IDamageTakerProcessor rocketDamageProcess;


	private string legsAnimation = "";
	protected override void extraStartProcessing()
	{
		setAI();

		bool isTorso = false, isGun = false, isRocket = false;
		lis = new List<GameObject>();
		RoboticAttachableTorso torso_Tmp = null;
		RoboticLM2MachineGun2 gun_Tmp = null;
		RoboticLM2RocketLauncher rocker_Tmp = null;
		// Looks only at attached weapons tagged AdditionalWeapons; if more than one holds the same
		// part, the later match replaces the earlier.
		foreach (IAttachedWeapon item in rigidBodyControlScript.getAttachedWeapons().Keys)
		{
			if (item.gameObject.tag == "AdditionalWeapons")
            {
				RoboticAttachableTorso torso_t = item.transform.GetComponentInChildren<RoboticAttachableTorso>();
				RoboticLM2MachineGun2 gun_t = item.transform.GetComponentInChildren<RoboticLM2MachineGun2>();
				RoboticLM2RocketLauncher rocket_t = item.transform.GetComponentInChildren<RoboticLM2RocketLauncher>();
				if (torso_t)
				{
					torso_Tmp = torso_t;
					isTorso = true;
				}
				if (gun_t)
				{
					gun_Tmp = gun_t;
					isGun = true;
				}
				if (rocket_t)
				{
					rocker_Tmp = rocket_t;
					isRocket = true;
				}
			}
		}
		// With all three parts present, they are reused as found. The gun and launcher move under
		// the torso's lower spine, and the launcher takes the torso bone as its parent body.
		if (torso_Tmp && gun_Tmp && rocker_Tmp)
		{
			torso_Tmp.DestoryDef();
			torso_hp = torso_Tmp.animalStat;
			torso_Tmp.SetAnimalState(torsoDamageProcess);
			gun_Tmp.DestoryDef();
			gun_hp = gun_Tmp.animalStat;
			gunDamageProcess.enemySearcher = gun_Tmp.enemySearcherScript.gameObject;
			gun_Tmp.SetAnimalState(gunDamageProcess);
			gun_Tmp.transform.parent = torso_Tmp.lowerSpine;
			gun_Tmp.torso = torso_Tmp;
			rocker_Tmp.DestoryDef();
			rocket_hp = rocker_Tmp.animalStat;
			rocketDamageProcess.enemySearcher = rocker_Tmp.enemySearcherScript.gameObject;
			rocker_Tmp.SetAnimalState(rocketDamageProcess);
			rocker_Tmp.setParentRigidBody(torso_Tmp.bone);
			rocker_Tmp.transform.parent = torso_Tmp.lowerSpine;
			rocker_Tmp.torso = torso_Tmp;

		}

		// Cube of the prop scale, as mass grows with volume; at scale 1.2 it is about 1.73.
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();

		rigidBodyControl.backSpineRigidBody.mass = rigidBodyControl.backSpineRigidBody.mass * scale3D;

		rigidBodyControl.tibiaLRigidBody.mass = rigidBodyControl.tibiaLRigidBody.mass * scale3D;
		rigidBodyControl.fibulaLRigidBody.mass = rigidBodyControl.fibulaLRigidBody.mass * scale3D;
		rigidBodyControl.footL1RigidBody.mass = rigidBodyControl.footL1RigidBody.mass * scale3D;
		rigidBodyControl.footL2RigidBody.mass = rigidBodyControl.footL2RigidBody.mass * scale3D;

		rigidBodyControl.tibiaRRigidBody.mass = rigidBodyControl.tibiaRRigidBody.mass * scale3D;
		rigidBodyControl.fibulaRRigidBody.mass = rigidBodyControl.fibulaRRigidBody.mass * scale3D;
		rigidBodyControl.footR1RigidBody.mass = rigidBodyControl.footR1RigidBody.mass * scale3D;
		rigidBodyControl.footR2RigidBody.mass = rigidBodyControl.footR2RigidBody.mass * scale3D;

		scaleJointStrength(jointAngleCopy.tibiaL);
		scaleJointStrength(jointAngleCopy.fibulaL);
		scaleJointStrength(jointAngleCopy.footL1);
		scaleJointStrength(jointAngleCopy.footL2);

		scaleJointStrength(jointAngleCopy.tibiaR);
		scaleJointStrength(jointAngleCopy.fibulaR);
		scaleJointStrength(jointAngleCopy.footR1);
		scaleJointStrength(jointAngleCopy.footR2);

		// Keeps this collider from shrinking below world scale 1. At a lossy x of 0.5 the local
		// scale becomes 2, which brings a collider of local scale 1 back to 1.
		if (mainRigidBodyStrengthCollider.lossyScale.x < 1f)
		{
			mainRigidBodyStrengthCollider.localScale = new Vector3(1f, 1f, 1f) / mainRigidBodyStrengthCollider.lossyScale.x;
		}

		// Runs when any part is missing. The torso step must come first because the gun and
		// launcher steps read the torso field.
		if (!(isTorso && isGun && isRocket))
		{
			// The size passed is the slot's local x scale times this animal's local x scale,
			// divided by 1.66; a slot scale of 1 on an animal of scale 1.66 yields 1.
			if (!isTorso)
				rigidBodyControl.attachWeapon(4633, this.pos_torso.localScale.x * this.transform.localScale.x/1.66f, 1f, this.pos_torso.position, this.pos_torso.rotation, this.mainRigidBody);
			// When the torso was missing, it is fetched from this animal's children after the
			// attach call above.
			torso = isTorso ? torso_Tmp : transform.GetComponentInChildren<RoboticAttachableTorso>();
			torso.DestoryDef();
			torso_hp = torso.animalStat;
			torso.SetAnimalState(torsoDamageProcess);
		}

		if (!(isTorso && isGun && isRocket))
		{
			if (!isGun)
				rigidBodyControl.attachWeapon(4635, this.pos_gun.transform.localScale.x * this.transform.localScale.x / 1.66f, 1f, this.pos_gun.position, this.pos_gun.rotation, this.mainRigidBody);
			gun2 = isGun ? gun_Tmp : GetComponentInChildren<RoboticLM2MachineGun2>();
			gun2.DestoryDef();
			gun_hp = gun2.animalStat;
			gunDamageProcess.enemySearcher = gun2.enemySearcherScript.gameObject;
			gun2.SetAnimalState(gunDamageProcess);
			this.gun2.transform.parent = this.torso.lowerSpine;
			this.gun2.torso = this.torso;
			
		}

		if (!(isTorso && isGun && isRocket))
		{
			if (!isRocket)
				rigidBodyControl.attachWeapon(4634, this.pos_rocket.localScale.x * this.transform.localScale.x / 1.66f, 1f, this.pos_rocket.position, this.pos_rocket.rotation, this.mainRigidBody);
			rocket = isRocket ? rocker_Tmp : GetComponentInChildren<RoboticLM2RocketLauncher>();
			rocket.DestoryDef();
			rocket_hp = rocket.animalStat;
			rocketDamageProcess.enemySearcher = rocket.enemySearcherScript.gameObject;
			rocket.SetAnimalState(rocketDamageProcess);
			this.rocket.setParentRigidBody(this.torso.bone);
			this.rocket.transform.parent = this.torso.lowerSpine;
			this.rocket.torso = this.torso;
		}
		
	}

	protected override void processIdleState()
	{
		// subState 1 means idle has not yet been requested; moving to 2 stops the idle call from
		// repeating each frame.
		if (this.subState == 1)
		{
			idle();

			subState = 2;
		}
		else
		{
			_ = subState;
		}
		// A found enemy switches to fight mode, and subState is reset so the next state starts
		// fresh.
		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	protected override void extraFixedUpdateProcessing()
	{
		
	}

	public override void idle()
	{
		activityMode = ActivityMode.IDLE;
		// Switches the clip only on change, so repeated calls do not restart the cross-fade.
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
		// Balancing and steering run only while the body is within the stability limits.
		// checkBalance runs every frame regardless, with a get-up force scaled by mass.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(forwardBalancingForce*scale3D, sidewaysBalancingForce*scale3D, 7f, 7f);
			
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce*scale3D, 5f, 1.5f, 2f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(forwardBalancingForce*scale3D, sidewaysBalancingForce*scale3D, 7f, 7f);
			direction(walkDirectionForce*scale3D, walkDirectionSpeed);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce*scale3D, 5f, 1.5f, 2f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(forwardBalancingForce*scale3D, sidewaysBalancingForce*scale3D, 10f, 10f);
			direction(runDirectionForce*scale3D, runDirectionSpeed);
			// Run speed scales linearly with size, while the forces scale with its cube.
			applyRunForces(runForce*scale3D, runBalanceForce*scale3D, runSpeed*getPropsOverride().getScale());
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce*scale3D, 5f, 1.5f, 2f);
	}

	protected override void processAttacking()
	{

	}

	private void legsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		// Speed is set on every switch because each clip has its own playback rate.
		legsAnimation = anim;
		legsAnimator.CrossFade(anim, crossPhade);
		legsAnimator.speed = speed;
	}

	/// <summary>
	/// Replaces both angular drives with new ones: spring and damper are the current values times
	/// scale3D, and maximum force is fixed. Calling this again on the same joint would scale it
	/// once more.
	/// </summary>
	private void scaleJointStrength(ConfigurableJoint joint)
	{
		JointDrive angularXDrive = default(JointDrive);
		angularXDrive.positionSpring = joint.angularXDrive.positionSpring * scale3D;
		angularXDrive.positionDamper = joint.angularXDrive.positionDamper * scale3D;
		angularXDrive.maximumForce = 10000000f;
		joint.angularXDrive = angularXDrive;
		JointDrive angularYZDrive = default(JointDrive);
		angularYZDrive.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
		angularYZDrive.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
		angularYZDrive.maximumForce = 10000000f;
		joint.angularYZDrive = angularYZDrive;
	}
}
