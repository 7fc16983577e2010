/*
 * Drives a three-segment physical arm hung from a parent body that strikes the nearest enemy found
 * by an EnemySearcher. Start scales the masses and joint drives by the cube of the x scale and
 * adds a joint tying the first segment to parentRigidBody. Each update, process runs an
 * idle/engaged state machine. While engaged, the arm holds a stiff pose until a target is in reach
 * and its cooldown has passed, then softens its joints and pulls the tip toward the target for 0.4
 * seconds. activateExtra wires the parts to the owning animal, and deactivate leaves the arm limp
 * and lighter.
 */
using System;
using UnityEngine;

public class Tentacle2 : IAttachedWeapon
{
	public EnemySearcher enemySearcherScript;

	public Rigidbody arm1Rigidbody;

	public Rigidbody arm2Rigidbody;

	public Rigidbody arm3Rigidbody;

	public ConfigurableJoint arm2Joint;

	public ConfigurableJoint arm3Joint;

	public Transform armPullRef;

	public Transform armPullPos;

	public ClawHook piercer;

	public BloodSplash bloodSplash;

	public DamageTaker damageTaker;

	public GameObject damagePoint;

	public GameObject delRef1;

	public GameObject delRef2;

	public GameObject delRef3;

	private float scale;

	private float nextTimeToHit;

	private float timeInState;

	private int state = 1;

	private int attackState = 1;

	private ConfigurableJoint arm1Joint;

	private JointDrive driveDead;

	private JointDrive driveNormal;

	private JointDrive driveStrike1;

	private JointDrive driveStrike2;

	private JointDrive driveStrike3;

	private void Start()
	{
		// Cube of the x scale: at lossyScale.x 2, scale is 8, so masses grow eightfold and the
		// normal spring becomes 40000.
		scale = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
		arm1Rigidbody.mass *= scale;
		arm2Rigidbody.mass *= scale;
		arm3Rigidbody.mass *= scale;
		// The first segment's joint is created here and linked to parentRigidBody; its linear
		// motion is locked, so the arm only pivots about its base.
		arm1Joint = arm1Rigidbody.gameObject.AddComponent<ConfigurableJoint>();
		arm1Joint.xMotion = ConfigurableJointMotion.Locked;
		arm1Joint.yMotion = ConfigurableJointMotion.Locked;
		arm1Joint.zMotion = ConfigurableJointMotion.Locked;
		arm1Joint.angularXMotion = ConfigurableJointMotion.Limited;
		arm1Joint.angularYMotion = ConfigurableJointMotion.Limited;
		arm1Joint.angularZMotion = ConfigurableJointMotion.Limited;
		arm1Joint.breakForce = 1E+09f;
		arm1Joint.connectedBody = parentRigidBody;
		// Each axis may rotate up to 177 degrees either way. The same struct is reused for every
		// limit, so zero bounciness and zero contact distance carry into all of them.
		SoftJointLimit softJointLimit = default(SoftJointLimit);
		softJointLimit.limit = -177f;
		softJointLimit.bounciness = 0f;
		softJointLimit.contactDistance = 0f;
		arm1Joint.lowAngularXLimit = softJointLimit;
		softJointLimit.limit = 177f;
		arm1Joint.highAngularXLimit = softJointLimit;
		arm1Joint.angularYLimit = softJointLimit;
		arm1Joint.angularZLimit = softJointLimit;
		// driveDead is not multiplied by scale, so a dead arm has the same weak spring of 4 at any
		// size.
		driveDead = default(JointDrive);
		driveDead.maximumForce = 1E+09f;
		driveDead.positionSpring = 4f;
		driveDead.positionDamper = 1f;
		driveNormal = default(JointDrive);
		driveNormal.maximumForce = 1E+09f;
		driveNormal.positionSpring = 5000f * scale;
		driveNormal.positionDamper = 500f * scale;
		// Strike drives soften from base to tip (500, 200 and 50 times scale, against 5000 for
		// normal), so the pull bends the outer segments most.
		driveStrike1 = default(JointDrive);
		driveStrike1.maximumForce = 1E+09f;
		driveStrike1.positionSpring = 500f * scale;
		driveStrike1.positionDamper = 50f * scale;
		driveStrike2 = default(JointDrive);
		driveStrike2.maximumForce = 1E+09f;
		driveStrike2.positionSpring = 200f * scale;
		driveStrike2.positionDamper = 20f * scale;
		driveStrike3 = default(JointDrive);
		driveStrike3.maximumForce = 1E+09f;
		driveStrike3.positionSpring = 50f * scale;
		driveStrike3.positionDamper = 5f * scale;
		setArmsStrengthNormal();
	}

	/// <summary>
	/// state 1 is idle and state 2 is engaged. attackState 1 waits to strike, 2 is a strike in
	/// progress, and 1000 holds while the piercer is embedded.
	/// </summary>
	protected override void process()
	{
		switch (state)
		{
		case 1:
			setArmsStrengthNormal();
			if (enemySearcherScript.getClosestEnemy() != null)
			{
				attackState = 1;
				state = 2;
			}
			break;
		case 2:
			if (enemySearcherScript.getClosestEnemy() == null)
			{
				state = 1;
				break;
			}
			switch (attackState)
			{
			case 1:
				setArmsStrengthNormal();
				// A strike starts only when the target is within 4 times the x scale of the first
				// segment and the cooldown has expired; each strike sets a new cooldown of 2 to 3
				// seconds.
				if (Vector3.Distance(getTargetPoint(), arm1Rigidbody.position) < 4f * base.transform.lossyScale.x && Time.timeSinceLevelLoad > nextTimeToHit)
				{
					nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(2f, 3f);
					timeInState = 0f;
					attackState = 2;
				}
				break;
			case 2:
				// The pull acts at armPullPos along the direction from armPullRef to the target,
				// with a magnitude of 400 times scale whatever the distance.
				arm3Rigidbody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - armPullRef.position) * 400f * scale, armPullPos.position);
				setArmsStrengthStrike();
				timeInState += Time.deltaTime;
				if (timeInState > 0.4f)
				{
					attackState = 1;
				}
				break;
			}
			// This check runs after the switch, so a hit during a strike moves to the hold state
			// in the same frame. In state 1000 the switch above matches no case.
			if (attackState != 1000)
			{
				if (piercer.isPiercing())
				{
					attackState = 1000;
				}
			}
			else if (attackState == 1000)
			{
				setArmsStrengthNormal();
				if (!piercer.isPiercing())
				{
					// Once the piercer lets go, a shorter cooldown of 0.7 to 1.4 seconds applies
					// before the next strike.
					nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(0.7f, 1.4f);
					attackState = 1;
				}
			}
			break;
		}
	}

	protected override void activateExtra()
	{
		// The searcher takes the animal's detection range. damagePerSecond is multiplied by
		// damageMultiplier in place.
		piercer.animalScriptObject = animalScript.gameObject;
		piercer.damagePerSecond *= damageMultiplier;
		piercer.gameObject.SetActive(value: true);
		bloodSplash.animal = animalScript.transform;
		enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive(value: true);
		damageTaker.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker.gameObject.SetActive(value: true);
		animalScript.animalInfo.addDamagePoint(damagePoint);
		UnityEngine.Object.Destroy(delRef1);
		UnityEngine.Object.Destroy(delRef2);
		UnityEngine.Object.Destroy(delRef3);
	}

	/// <summary>
	/// Destroy takes effect after the current update, so the lines after destroying this component
	/// still run. They switch the arm to the dead drive and cut every mass tenfold.
	/// </summary>
	public override void deactivate(bool detach)
	{
		UnityEngine.Object.Destroy(piercer.gameObject);
		UnityEngine.Object.Destroy(enemySearcherScript);
		UnityEngine.Object.Destroy(this);
		setArmsStrengthDead();
		arm1Rigidbody.mass /= 10f;
		arm2Rigidbody.mass /= 10f;
		arm3Rigidbody.mass /= 10f;
	}

	protected override void deactivateExtra()
	{
		UnityEngine.Object.Destroy(damageTaker.gameObject);
	}

	public override float getPrice()
	{
		return 20f;
	}

	/// <summary>
	/// Called only while engaged, after the closest enemy has been checked for null. Enemies
	/// lighter than 100 are aimed at their midpoint; heavier ones are aimed at their closest damage
	/// point.
	/// </summary>
	private Vector3 getTargetPoint()
	{
		if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 100f)
		{
			return enemySearcherScript.getClosestEnemyMidPointPosition();
		}
		return enemySearcherScript.getClosestDamagePointPosition();
	}

	private void setArmsStrengthNormal()
	{
		arm1Joint.angularXDrive = driveNormal;
		arm1Joint.angularYZDrive = driveNormal;
		arm2Joint.angularXDrive = driveNormal;
		arm2Joint.angularYZDrive = driveNormal;
		arm3Joint.angularXDrive = driveNormal;
		arm3Joint.angularYZDrive = driveNormal;
	}

	private void setArmsStrengthStrike()
	{
		arm1Joint.angularXDrive = driveStrike1;
		arm1Joint.angularYZDrive = driveStrike1;
		arm2Joint.angularXDrive = driveStrike2;
		arm2Joint.angularYZDrive = driveStrike2;
		arm3Joint.angularXDrive = driveStrike3;
		arm3Joint.angularYZDrive = driveStrike3;
	}

	private void setArmsStrengthDead()
	{
		arm1Joint.angularXDrive = driveDead;
		arm1Joint.angularYZDrive = driveDead;
		arm2Joint.angularXDrive = driveDead;
		arm2Joint.angularYZDrive = driveDead;
		arm3Joint.angularXDrive = driveDead;
		arm3Joint.angularYZDrive = driveDead;
	}

	public override void earlyInit()
	{
		// Each segment is handed to the owning animal's rigid-body controller before activation.
		animalScript.rigidBodyControlScript.addRigidBody(arm1Rigidbody);
		animalScript.rigidBodyControlScript.addRigidBody(arm2Rigidbody);
		animalScript.rigidBodyControlScript.addRigidBody(arm3Rigidbody);
	}

	protected override void onDestroyImp()
	{
		// The controller replaces this weapon with a new AttachedWeaponInfo record, and the damage
		// multiplier goes back to 1.
		animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4195, 1f, 1f, default(Vector3), default(Quaternion), 1));
		damageMultiplier = 1f;
	}
}
