/*
 * Drives a four-rocket launcher on a host animal; the launcher body is held by a
 * ConfigurableJoint. process() waits until the enemy searcher has a target with an animal script,
 * then points launcherAimDir at it and sets the joint's target rotation so the physical launcher
 * swings to follow. When the cooldown has passed, the target is in range and the launcher is
 * aligned closely enough, coroutines launch the four rockets in a staggered sequence and create a
 * fresh set after 3 s. Damage wiring, the self-health check and teardown follow the machine gun:
 * SetAnimalState supplies the processor, activateExtra registers takers and points, and deactivate
 * removes them and can detach the launcher.
 */
using UnityEngine;

public class RoboticLM2RocketLauncher : IAttachedWeapon
{
	public EnemySearcher enemySearcherScript;

	public GameObject rocketPrefab;

	public Transform launcher;

	public Rigidbody launcherRigidBody;

	public ConfigurableJoint launcherJoint;

	public Transform launcherAimDir;

	public Transform rocketPos1;

	public Transform rocketPos2;

	public Transform rocketPos3;

	public Transform rocketPos4;
    
    public GameObject delRef1;
	public GameObject delRef2;
	public GameObject delRef3;
	
	/// <summary>
	/// 1 means no usable target; 2 means aiming and firing.
	/// </summary>
	private int state = 1;

	/// <summary>
	/// Base seconds between volleys; each cooldown is drawn from attackSpeed to attackSpeed + 1.
	/// </summary>
	private float attackSpeed = 5f;

	private float distaceToTarget;

	private float nextTimeToShoot;

	private Rocket2 rocket1;

	private Rocket2 rocket2;

	private Rocket2 rocket3;

	private Rocket2 rocket4;

	/// <summary>
	/// Cube of the x component of lossyScale, used to scale the launcher's mass and joint drive
	/// with its size.
	/// </summary>
	private float scale3D;

	private float minDistanceToShoot;

    public DamageTaker damageTaker1;
	public DamageTaker damageTaker2;
	public DamageTaker damageTaker3;
	public DamageTaker damageTaker4;

	public GameObject damagePoint1;
	public GameObject damagePoint2;
	public GameObject damagePoint3;
	public GameObject damagePoint4;
	
	public AnimalStats animalStat;

	[HideInInspector]
	public RoboticAttachableTorso torso;
	private IDamageTakerProcessor weaponSelfProcess;
	private void Start()
	{
		minDistanceToShoot = Util.rand(55f, 60f);
		// For example, a lossy x scale of 2 gives 8, so mass is multiplied by 8, the spring
		// becomes 6400 and the damper becomes 240.
		scale3D = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
		launcherRigidBody.mass = launcherRigidBody.mass * scale3D;
		launcherJoint.connectedBody = parentRigidBody;
		JointDrive jointDrive = default(JointDrive);
		jointDrive.maximumForce = 1E+07f;
		jointDrive.positionSpring = 800f * scale3D;
		jointDrive.positionDamper = 30f * scale3D;
		launcherJoint.angularXDrive = jointDrive;
		launcherJoint.angularYZDrive = jointDrive;
		createRockets();
	}

	protected override void process()
	{
		if (state == 1)
		{
			if (enemySearcherScript.getClosestEnemy() != null && enemySearcherScript.getClosestEnemy().getAnimalScript() != null)
			{
				state = 2;
			}
		}
		else if (state == 2)
		{
			if (enemySearcherScript.getClosestEnemy() == null || enemySearcherScript.getClosestEnemy().getAnimalScript() == null)
			{
				state = 1;
				return;
			}
			launcherAimDir.LookAt(getTargetPoint());
			// (x, y, z, -w) is the negated conjugate, which is the same rotation as the inverse of
			// the aim's local rotation.
			launcherJoint.targetRotation = new Quaternion(launcherAimDir.localRotation.x, launcherAimDir.localRotation.y, launcherAimDir.localRotation.z, 0f - launcherAimDir.localRotation.w);
			if (Time.timeSinceLevelLoad > nextTimeToShoot)
			{
				distaceToTarget = Vector3.Distance(base.transform.position, getTargetPoint());
				// The allowed misalignment is 60 divided by the distance, in degrees: 2° at 30
				// units and 6° at 10 units, so distant targets need tighter alignment.
				if (distaceToTarget < minDistanceToShoot && Vector3.Angle(launcher.forward, launcherAimDir.forward) < 60f / distaceToTarget)
				{
					// Setting the cooldown before starting the coroutines keeps the following
					// frames from firing the same volley again.
					nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(attackSpeed, attackSpeed + 1f);
					StartCoroutine(launchRocket(Util.rand(0f, 0.5f), rocket1));
					StartCoroutine(launchRocket(Util.rand(0.6f, 0.8f), rocket2));
					StartCoroutine(launchRocket(Util.rand(0.9f, 1.1f), rocket3));
					StartCoroutine(launchRocket(Util.rand(1.2f, 1.4f), rocket4));
					// The last launch starts by 1.4 s, so reloading at 3 s replaces the rocket
					// fields only after all four have launched.
					StartCoroutine(createRockets(3f));
				}
			}
		}
	}

	private System.Collections.IEnumerator createRockets(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		createRockets();
	}

	private System.Collections.IEnumerator launchRocket(float waitTime, Rocket2 rocket)
	{
		yield return new WaitForSeconds(waitTime);
		rocket.launch();
	}

	private Vector3 getTargetPoint()
	{
		// Hosts lighter than 60 are aimed at their midpoint, heavier ones at the closest damage
		// point; process calls this only after checking the enemy and its animal script for null.
		if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60f)
		{
			return enemySearcherScript.getClosestEnemyMidPointPosition();
		}
		return enemySearcherScript.getClosestDamagePointPosition();
	}

	private void createRockets()
	{
		rocket1 = createRocket(rocketPos1);
		rocket2 = createRocket(rocketPos2);
		rocket3 = createRocket(rocketPos3);
		rocket4 = createRocket(rocketPos4);
	}

	private Rocket2 createRocket(Transform rocketPos)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(rocketPrefab, rocketPos.position, rocketPos.rotation);
		// Parenting keeps the world scale, so localScale is reset to 1 to make the rocket take on
		// the slot's scale.
		gameObject.transform.parent = rocketPos;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		Rocket2 component = gameObject.GetComponent<Rocket2>();
		component.setMissileLauncher(base.transform);
		component.setAnimal(animalScript);
		component.overrideDamage(damageMultiplier);
		return component;
	}

	protected override void activateExtra()
	{
        if (damageTaker1 != null)
		{
			damageTaker1.damageProcessorObject = weaponSelfProcess.gameObject;
			damageTaker1.gameObject.SetActive(true);
		}
        if (damageTaker2 != null)
		{
			damageTaker2.damageProcessorObject = weaponSelfProcess.gameObject;
			damageTaker2.gameObject.SetActive(true);
		}
        if (damageTaker3 != null)
		{
			damageTaker3.damageProcessorObject = weaponSelfProcess.gameObject;
			damageTaker3.gameObject.SetActive(true);
		}
        if (damageTaker4 != null)
		{
			damageTaker4.damageProcessorObject = weaponSelfProcess.gameObject;
			damageTaker4.gameObject.SetActive(true);
		}
        if (damagePoint1 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint1);
		}
        if (damagePoint2 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint2);
		}
        if (damagePoint3 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint3);
		}
        if (damagePoint4 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint4);
		}
		enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive(true);
		// The first volley can come no sooner than 0.5 to 1.5 s after activation.
		nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0.5f, 1.5f);
		DestoryDef();
	}

	public void SetAnimalState(IDamageTakerProcessor process)
	{
		weaponSelfProcess = process;
		animalStat.setMainScript(animalScript.pathFindingScript.getMainScript());
		animalStat.setAnimalScript(animalScript);
		animalStat.setDamageProcessor(process);
		animalStat.gameObject.SetActive(true);
	}

	public void Update()
	{
		if((bool)weaponSelfProcess && weaponSelfProcess.getHealthRatio() <= 0)
		{
			animalStat.gameObject.SetActive(false);
			deactivate(true);
			return;
		}
	}
	
	public void DestoryDef()
	{
		if((bool)delRef1)
		{
			UnityEngine.Object.Destroy(delRef1);
		}
		if((bool)delRef2)
		{
			UnityEngine.Object.Destroy(delRef2);
		}
		if((bool)delRef3)
		{
			UnityEngine.Object.Destroy(delRef3);
		}
	}

	public override void deactivate(bool detach)
	{
		// Destroy is deferred to the end of the frame, so the statements after Destroy(this) in
		// this method still run.
		deactivateExtra();
		if (damageTaker1 != null)
		{
			UnityEngine.Object.Destroy(damageTaker1.gameObject);
		}
		if (damageTaker2 != null)
		{
			UnityEngine.Object.Destroy(damageTaker2.gameObject);
		}
		if (damageTaker3 != null)
		{
			UnityEngine.Object.Destroy(damageTaker3.gameObject);
		}
		if (damageTaker4 != null)
		{
			UnityEngine.Object.Destroy(damageTaker4.gameObject);
		}
		if (damagePoint1 != null)
		{
			animalScript.animalInfo.RemoveDamagePoint(damagePoint1);
		}
		if (damagePoint2 != null)
		{
			animalScript.animalInfo.RemoveDamagePoint(damagePoint2);
		}
		if (damagePoint3 != null)
		{
			animalScript.animalInfo.RemoveDamagePoint(damagePoint3);
		}
		if (damagePoint4 != null)
		{
			animalScript.animalInfo.RemoveDamagePoint(damagePoint4);
		}
		UnityEngine.Object.Destroy(launcherJoint);
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(enemySearcherScript);
		// Replaces the size-scaled mass with a fixed 10.
		launcherRigidBody.mass = 10f;
		if (detach)
		{
			UnityEngine.Object.Destroy(launcherJoint);
			// The detached launcher is reparented to the host and given a MiscWeapon and a tiny
			// collider.
			launcher.parent = animalScript.transform;
			launcher.gameObject.AddComponent<MiscWeapon>();
			launcher.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
		}
	}

	protected override void deactivateExtra()
	{
		if ((bool)torso)
		{
			torso.effectRocket.SetActive(true);
		}
	}

	public override float getPrice()
	{
		return 0f;
	}

	public override void earlyInit()
	{
		// Adds the launcher's rigidbody to the host's rigid body control.
		animalScript.rigidBodyControlScript.addRigidBody(launcherRigidBody);
	}

	protected override void onDestroyImp()
	{
		// On destruction, replaces this weapon's entry in the host's rigid body control with a new
		// AttachedWeaponInfo and resets damageMultiplier to 1.
		animalScript.rigidBodyControlScript.replaceWeapon(this,  new AttachedWeaponInfo(4193, 1f,1f, Vector3.zero, default(Quaternion),1));
		damageMultiplier = 1;
	}
}
