/*
 * A biting, fire-breathing head for a robot animal, driven each frame by a small state machine in
 * process. Start links the neck joint to the parent body and scales masses and joint drives to the
 * world size. activateExtra then binds the searcher, flames, inflicters, jaw bite and damage
 * takers to the owning animal and scales their damage. While an enemy is found, the head idles,
 * closes in to bite by pulling itself toward a target point, and at intervals winds up and blows
 * flames; a piercing jaw overrides all of this with a shake. deactivate strips the live parts and
 * leaves the head limp.
 */
using System;
using UnityEngine;

public class HellHoundHead : IAttachedWeapon
{
	public EnemySearcher enemySearcherScript;
	public TheropodHeadAngleCopy theropodHeadAngleCopy;
	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	public AudioClip attackSound4;
	public Transform headPullPos;
	public Animator headAnimator;
	public ConfigurableJoint jointNeck;
	public ConfigurableJoint jointHead;
	public ConfigurableJoint jointJaw;
	public Rigidbody neck;
	public Rigidbody head;
	public Rigidbody jaw;
	public HellhoundFlame flames;
	public DamageInflicter inflicter1;
	public DamageInflicter inflicter2;
	public DamageTaker damageTaker1;
	public DamageTaker damageTaker2;
	public DamageTaker damageTaker3;
	public DamageTaker damageTaker4;
	public GameObject damagePoint1;
	public GameObject damagePoint2;
	public GameObject delRef1;
	public GameObject delRef2;
	public GameObject delRef3;
	public BloodSplash bloodSplash;
	public ClawHook jawBite;
	private float scale1D;
	private float scale2D;
	private float scale3D;
	/// <summary>
	/// State of the head routine: 1 idle, 2 biting, 3 flame wind-up, 4 flame blowing, 1000 shaking
	/// a pierced target.
	/// </summary>
	private int subState = 1;
	/// <summary>
	/// Name of the last cross-faded head clip; it starts empty so the first request always plays.
	/// </summary>
	private string headAnim = "";
	private JointDrive driveNormal;
	private JointDrive driveJaw;
	private JointDrive driveDead;
	private Vector3 force;
	private float timeInState;
	private float distanceToTarget;
	private float nextTimeCanBlowFire;
	private float nextTimeToSound;
	/// <summary>
	/// Static, so it is shared by every hellhound head and keeps their sounds from starting within
	/// a short span of each other.
	/// </summary>
	private static float nextTimeCanSound;
	private void Start()
	{
		jointNeck.connectedBody = parentRigidBody;
		scale1D = transform.lossyScale.x;
		scale2D = transform.lossyScale.x * transform.lossyScale.x;
		// Masses and forces grow with the cube of the x world scale, and flame push grows with the
		// square; at scale 2 these are 8 and 4.
		scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
		neck.mass = neck.mass * scale3D;
		head.mass = head.mass * scale3D;
		jaw.mass = jaw.mass * scale3D;

		driveDead = default(JointDrive);
		driveDead.maximumForce = 1000000000f;
		driveDead.positionSpring = 5f;
		driveDead.positionDamper = 1f;

		driveNormal = default(JointDrive);
		driveNormal.maximumForce = 1000000000f;
		// Spring and damper scale with mass so the neck holds its pose at any size; at scale 1 the
		// neck spring is 2000. The jaw is stiffer but less damped.
		driveNormal.positionSpring = 2000 * scale3D;
		driveNormal.positionDamper = 200 * scale3D;

		driveJaw = default(JointDrive);
		driveJaw.maximumForce = 1000000000f;
		driveJaw.positionSpring = 5000 * scale3D;
		driveJaw.positionDamper = 100 * scale3D;

		setJointStrengthNormal();
	}

	protected override void process()
	{
		if (enemySearcherScript.getClosestEnemy() != null)
		{
			playAttackSound();
			distanceToTarget = Vector3.Distance(head.position, getTargetPoint());
			if (subState == 1)
			{
				playHeadAnimation("HeadIdle", 0.3f);
				// The head starts biting below 6 units times scale and stops above 7, so it does
				// not flicker between states near the edge; at scale 1.5 these limits are 9 and
				// 10.5.
				if (distanceToTarget < 6 * scale1D)
				{
					subState = 2;
				}
			}
			else if (subState == 2)
			{
				playHeadAnimation("HeadBite", 0.3f);
				// Pulls only during the first 60 percent of each bite loop; the modulo handles
				// looping clips whose normalized time counts past 1. The neck gets the opposite
				// force, so the net push on the pair is zero and the head turns toward the target.
				if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 < 0.6f)
				{
					force = Vector3.Normalize(getTargetPoint() - head.position) * 3000 * scale3D;
					neck.AddForce(-force);
					head.AddForceAtPosition(force, headPullPos.position);
				}
				if (Time.timeSinceLevelLoad > nextTimeCanBlowFire)
				{
					// A random 5 to 7 second cooldown between flame bursts.
					nextTimeCanBlowFire = Time.timeSinceLevelLoad + Util.rand(5f, 7f);
					playHeadAnimation("HeadBlowFlames", 0.3f);
					timeInState = 0;
					subState = 3;
				}
				if (distanceToTarget > 7 * scale1D)
				{
					subState = 1;
				}
			}
			else if (subState == 3)
			{
				timeInState += Time.deltaTime;
				force = Vector3.Normalize(getTargetPoint() - head.position) * 2000 * scale3D;
				neck.AddForce(-force);
				head.AddForceAtPosition(force, headPullPos.position);

				// Half a second of aiming comes before the flames start; then state 4 blows for
				// one second before returning to idle.
				if (timeInState > 0.5f)
				{
					flames.blowFlames();
					timeInState = 0;
					subState = 4;
				}
			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;
				force = Vector3.Normalize(getTargetPoint() - head.position) * 2000 * scale3D;
				neck.AddForce(-force);
				head.AddForceAtPosition(force, headPullPos.position);

				if (timeInState > 1)
				{
					subState = 1;
				}
			}

			// This runs after the state step, so a piercing jaw switches to shaking from any state
			// in the same frame. No aiming forces are applied while shaking.
			if (subState != 1000)
			{
				if (jawBite.isPiercing())
				{
					playHeadAnimation("HeadShake", 0.3f);
					subState = 1000;
				}
			}
			else if (subState == 1000)
			{
				if (!jawBite.isPiercing())
				{
					subState = 1;
				}
			}
		}
		else
		{
			playHeadAnimation("HeadIdle", 0.3f);
		}
	}

	/// <summary>
	/// Cross-fades only when the clip changes, so calling this every frame does not restart the
	/// fade.
	/// </summary>
	private void playHeadAnimation(string anim, float phade)
	{
		if (headAnim != anim)
		{
			headAnim = anim;
			headAnimator.CrossFade(anim, phade);
		}
	}

	private Vector3 getTargetPoint()
	{
		// Enemies under mass 60 are aimed at their middle, heavier ones at their closest damage
		// point. This is only called after process has checked that an enemy exists.
		if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60)
		{
			return enemySearcherScript.getClosestEnemyMidPointPosition();
		}
		else
		{
			return enemySearcherScript.getClosestDamagePointPosition();
		}
	}

	private void playAttackSound()
	{
		// Both the per-head 3 to 4 second timer and the shared 1 to 1.6 second timer must have
		// passed.
		if (Time.timeSinceLevelLoad > nextTimeToSound && Time.timeSinceLevelLoad > nextTimeCanSound)
		{
			nextTimeToSound = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 4f);
			nextTimeCanSound = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 1.6f);
			Util.playOneOfFiveSounds(this.attackSound1, this.attackSound2, this.attackSound3, this.attackSound4, this.attackSound4, this.head.position, 0.5f, 0.8f);
		}
	}

	protected override void activateExtra()
	{
		enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive(true);

		flames.ownerAnimal = animalScript;
		// Multiplies the current values, so each further call would scale them again.
		flames.damage = flames.damage * damageMultiplier;
		flames.maxForce = flames.maxForce * scale2D;

		inflicter1.animalScriptObject = animalScript.gameObject;
		inflicter1.damageMultiplier = inflicter1.damageMultiplier * damageMultiplier;
		inflicter1.enabled = true;

		inflicter2.animalScriptObject = animalScript.gameObject;
		inflicter2.damageMultiplier = inflicter2.damageMultiplier * damageMultiplier;
		inflicter2.enabled = true;

		damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker1.gameObject.SetActive(true);

		damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker2.gameObject.SetActive(true);

		damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker3.gameObject.SetActive(true);

		damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker4.gameObject.SetActive(true);

		animalScript.animalInfo.addDamagePoint(damagePoint1);
		animalScript.animalInfo.addDamagePoint(damagePoint2);

		Destroy(delRef1);
		Destroy(delRef2);
		Destroy(delRef3);

		jawBite.damagePerSecond = jawBite.damagePerSecond * damageMultiplier;
		jawBite.animalScriptObject = animalScript.gameObject;
		jawBite.gameObject.SetActive(true);

		bloodSplash.animal = animalScript.transform;
	}

	public override void deactivate(bool detach)
	{
		Destroy(this);
		Destroy(enemySearcherScript);
		Destroy(jawBite);
		Destroy(theropodHeadAngleCopy);

		// The inflicter objects stay in the scene after their components are destroyed, so their
		// tag is cleared here.
		inflicter1.transform.tag = "Untagged";
		Destroy(inflicter1);
		inflicter2.transform.tag = "Untagged";
		Destroy(inflicter2);

		Destroy(damageTaker1.gameObject);
		Destroy(damageTaker2.gameObject);
		Destroy(damageTaker3.gameObject);
		Destroy(damageTaker4.gameObject);

		// Masses drop to a twentieth, alongside the weak drives set next.
		neck.mass = neck.mass / 20;
		head.mass = head.mass / 20;
		jaw.mass = jaw.mass / 20;

		setJointStrengthDead();
	}

	protected override void deactivateExtra()
	{
	}

	public override float getPrice()
	{
		return 65;
	}

	private void setJointStrengthNormal()
	{
		jointNeck.angularXDrive = driveNormal;
		jointNeck.angularYZDrive = driveNormal;

		jointHead.angularXDrive = driveNormal;
		jointHead.angularYZDrive = driveNormal;

		jointJaw.angularXDrive = driveJaw;
		jointJaw.angularYZDrive = driveJaw;
	}

	private void setJointStrengthDead()
	{
		jointNeck.angularXDrive = driveDead;
		jointNeck.angularYZDrive = driveDead;

		jointHead.angularXDrive = driveDead;
		jointHead.angularYZDrive = driveDead;

		jointJaw.angularXDrive = driveDead;
		jointJaw.angularYZDrive = driveDead;
	}

	public override void earlyInit()
	{
		animalScript.rigidBodyControlScript.addRigidBody(neck);
		animalScript.rigidBodyControlScript.addRigidBody(head);
		animalScript.rigidBodyControlScript.addRigidBody(jaw);
	}

	protected override void onDestroyImp()
	{
		animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4195));
		// Resets the multiplier after handing the rigid-body control a replacement weapon info.
		this.damageMultiplier = 1f;
	}
}
