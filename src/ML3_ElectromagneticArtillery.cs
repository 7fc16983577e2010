/*
 * Runs an electromagnetic beam turret that turns its body and gun toward the closest enemy,
 * charges for two seconds, then fires a beam that can chain to up to two more nearby enemies.
 * process() cycles through three states. State 1 tracks and waits for the cooldown and a target
 * within 45 units. State 3 tracks while the shoot coroutine charges. State 2 fires for up to three
 * seconds, re-aiming and re-chaining each frame while in range and aligned. nextTimeToShoot gates
 * both charging and each beam update. Update watches the weapon's own damage processor and calls
 * deactivate(true) once its health ratio reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class ML3_ElectromagneticArtillery : IAttachedWeapon
{
	private void Start()
	{
		// Each instance draws its own state-2 firing range between 55 and 60, which is wider than
		// the 45 needed to start charging.
		this.minDistanceToShoot = Util.rand(55f, 60f);
		this.scale3D = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
		// Gains scale with scale3D; at scale 2, spring is 16000 and damper 6400.
		JointDrive jd = new JointDrive
		{
			maximumForce = 10000000f,
			positionSpring = 2000f * this.scale3D,
			positionDamper = 800f * this.scale3D
		};
		// All three beams start reset, so none shows before the first shot.
		this.line.ResetBeam();
		this.lineChild1.ResetBeam();
		this.lineChild2.ResetBeam();
	}

	protected override void process()
	{
		if (this.enemySearcherScript.getClosestEnemy() != null)
		{
			// Measured from the main beam's start point, not from the weapon's transform as in
			// state 2.
			this.distance = Vector3.Distance(this.line.beamStart.position, this.enemySearcherScript.getClosestDamagePointPosition());
		}
		switch (this.state)
		{
		case 1:
			if (this.enemySearcherScript.getClosestEnemy() != null)
			{
				this.MoveBodyHandle(this.enemySearcherScript.getClosestDamagePointPosition());
				this.MoveGunHandle(this.enemySearcherScript.getClosestDamagePointPosition());
				// Charging starts only when the cooldown has passed and the target is within 45
				// units; the aim keeps turning every frame regardless.
				if (Time.timeSinceLevelLoad > this.nextTimeToShoot && this.distance < 45f)
				{
					this.state = 3;
					return;
				}
			}
			break;
		case 2:
			// Losing the target mid-beam clears the shooting flag and resets all beams without
			// touching the cooldown.
			if (this.enemySearcherScript.getClosestEnemy() == null)
			{
				this.state = 1;
				this.isShootingBeam = false;
				this.line.ResetBeam();
				this.lineChild1.ResetBeam();
				this.lineChild2.ResetBeam();
				return;
			}
			this.MoveBodyHandle(this.enemySearcherScript.getClosestDamagePointPosition());
			this.MoveGunHandle(this.enemySearcherScript.getClosestDamagePointPosition());
			Vector3 position = this.enemySearcherScript.getClosestDamagePointPosition();
			this.distaceToTarget = Vector3.Distance(base.transform.position, position);
			// Beams are only re-pointed when the cooldown has passed, the target from the weapon's
			// transform is under minDistanceToShoot, and launcher.forward is within 15 degrees of
			// launcherAimDir.forward; otherwise they keep their last endpoints.
			if (Time.timeSinceLevelLoad > this.nextTimeToShoot && this.distaceToTarget < this.minDistanceToShoot && Vector3.Angle(this.launcher.forward, this.launcherAimDir.forward) < 15f)
			{
				// The main beam's end comes from the owning animal's searcher, while aiming uses
				// this weapon's own searcher.
				this.line.SetBeamEnd(this.animalScript.enemySearcher.getClosestDamagePointPosition());
				this.scanForOtherEnemies();
				if (this.secondAnimal != null)
				{
					this.lineChild1.ShootBeam();
					// The first chain starts where the main beam ends and runs to the second
					// animal's closest damage point from that start. Its effect's ignoreAnimal is
					// set to the first target.
					this.lineChild1.SetBeamStart(this.line.beamEnd.position);
					this.lineChild1.SetBeamEnd(this.secondAnimal.getClosestDamagePoint(this.lineChild1.beamStart.position, this.enemySearcherScript.maxAttackHeightAdj).transform.position);
					this.lineChild1.beamEffectScript.ignoreAnimal = this.firstAnimal.getAnimalScript();
				}
				else
				{
					this.lineChild1.ResetBeam();
				}
				if (this.thirdAnimal != null)
				{
					this.lineChild2.ShootBeam();
					// scanForOtherEnemies only sets thirdAnimal after secondAnimal, so
					// secondAnimal is non-null here.
					this.lineChild2.SetBeamStart(this.lineChild1.beamEnd.position);
					this.lineChild2.SetBeamEnd(this.thirdAnimal.getClosestDamagePoint(this.lineChild2.beamStart.position, this.enemySearcherScript.maxAttackHeightAdj).transform.position);
					this.lineChild2.beamEffectScript.ignoreAnimal = this.secondAnimal.getAnimalScript();
				}
				else
				{
					this.lineChild2.ResetBeam();
				}
			}
			// The 3 s timer from shootBeam runs down every frame, whether or not the beams were
			// re-pointed above.
			this.timeToShootFor -= Time.deltaTime;
			if (this.timeToShootFor < 0f)
			{
				// stopBeam runs right after; if the beam was on, it replaces this with now plus
				// 1.5 to 2 s.
				this.nextTimeToShoot = Time.timeSinceLevelLoad + this.beamInterval;
				this.stopBeam();
				this.state = 1;
				return;
			}
			break;
		case 3:
		{
			if (this.enemySearcherScript.getClosestEnemy() == null)
			{
				this.state = 1;
				this.line.ResetBeam();
				this.lineChild1.ResetBeam();
				this.lineChild2.ResetBeam();
				return;
			}
			this.MoveBodyHandle(this.enemySearcherScript.getClosestDamagePointPosition());
			this.MoveGunHandle(this.enemySearcherScript.getClosestDamagePointPosition());
			// isCharging keeps the coroutine from starting again on each frame of state 3.
			if (!this.isCharging)
			{
				this.isCharging = true;
				base.StartCoroutine(this.shoot());
			}
			break;
		}
		default:
			return;
		}
	}

	/// <summary>
	/// After 2 s of charging it sets state 2 and fires. It is not stopped if state 3 has fallen
	/// back to 1 in the meantime, so it still switches to state 2 after the wait.
	/// </summary>
	private IEnumerator shoot()
	{
		this.vfxCharging.Play();
		yield return new WaitForSeconds(2f);
		this.isCharging = false;
		this.state = 2;
		this.shootBeam();
		yield break;
	}

	private void shootBeam()
	{
		if (!this.isShootingBeam)
		{
			// Only set when the beam is off, so a second call cannot extend an active beam.
			this.timeToShootFor = 3f;
			this.isShootingBeam = true;
			this.line.ShootBeam();
			this.gunAnimtor.Play("Gunshoot");
			Util.playSound(this.audioElectromagnetic, base.transform.position, 1f, 0.7f, "ElectromagneticSound", 0.1f);
		}
	}

	private void stopBeam()
	{
		if (this.isShootingBeam)
		{
			this.isShootingBeam = false;
			this.line.StopBeam();
			this.lineChild1.StopBeam();
			this.lineChild2.StopBeam();
			// Cooldown of 1.5 to 2 s before state 1 may start charging again.
			this.nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(1.5f, 2f);
			this.gunAnimtor.Play("GunIdle");
		}
	}

	/// <summary>
	/// Pitches the gun toward the target by up to 180 degrees per second. For example, a 0.02 s
	/// frame allows a 3.6 degree step, cut to the local z/y angle when the target is below (y &lt;
	/// 0). Rotation is about the parent's x axis, positive when the target's local z is negative.
	/// </summary>
	private void MoveGunHandle(Vector3 tarPosition)
	{
		Vector3 posInLocalSpace = this.gunChild.InverseTransformPoint(tarPosition);
		float limitRotation = Mathf.Abs(Mathf.Atan(posInLocalSpace.z / posInLocalSpace.y) * Mathf.Rad2Deg);
		float rotationSpeed = Time.deltaTime * 180f;
		if (rotationSpeed > limitRotation && posInLocalSpace.y < 0f)
		{
			rotationSpeed = limitRotation;
		}
		Vector3 localEulerAngles = this.gunChild.parent.localEulerAngles;
		if (posInLocalSpace.z < 0f)
		{
			this.gunChild.parent.Rotate(new Vector3(1f, 0f, 0f), rotationSpeed);
		}
		else
		{
			this.gunChild.parent.Rotate(new Vector3(-1f, 0f, 0f), rotationSpeed);
		}
		// Allowed pitch is 250 to 285 degrees local x; a step that leaves this range is undone by
		// restoring the angles from before it.
		if (this.gunChild.parent.localEulerAngles.x > 285f)
		{
			this.gunChild.parent.localEulerAngles = localEulerAngles;
			return;
		}
		if (this.gunChild.parent.localEulerAngles.x < 250f)
		{
			this.gunChild.parent.localEulerAngles = localEulerAngles;
		}
	}

	/// <summary>
	/// Yaws the body toward the target at the same 180 degrees per second, turning positive about y
	/// when the target's local x is positive. The body has no angle limit.
	/// </summary>
	private void MoveBodyHandle(Vector3 tarPosition)
	{
		Vector3 posInLocalSpace = this.launcherChild.InverseTransformPoint(tarPosition);
		float limitRotation = Mathf.Abs(Mathf.Atan(posInLocalSpace.x / posInLocalSpace.y) * Mathf.Rad2Deg);
		float rotationSpeed = Time.deltaTime * 180f;
		if (rotationSpeed > limitRotation && posInLocalSpace.y < 0f)
		{
			rotationSpeed = limitRotation;
		}
		if (posInLocalSpace.x > 0f)
		{
			this.launcherChild.parent.Rotate(new Vector3(0f, 1f, 0f), rotationSpeed);
			return;
		}
		this.launcherChild.parent.Rotate(new Vector3(0f, -1f, 0f), rotationSpeed);
	}

	protected override void activateExtra()
	{
		// Uses the owner's damage processor unless SetAnimalState already provided one; all three
		// damage takers then route to it.
		if (this.weaponSelfProcess == null)
		{
			this.weaponSelfProcess = this.animalScript.damageProcessorScript;
		}
		if (this.damageTaker1 != null)
		{
			this.damageTaker1.damageProcessorObject = this.weaponSelfProcess.gameObject;
			this.damageTaker1.gameObject.SetActive(true);
		}
		if (this.damageTaker2 != null)
		{
			this.damageTaker2.damageProcessorObject = this.weaponSelfProcess.gameObject;
			this.damageTaker2.gameObject.SetActive(true);
		}
		if (this.damageTaker3 != null)
		{
			this.damageTaker3.damageProcessorObject = this.weaponSelfProcess.gameObject;
			this.damageTaker3.gameObject.SetActive(true);
		}
		if (this.damagePoint1 != null)
		{
			this.animalScript.animalInfo.addDamagePoint(this.damagePoint1);
		}
		if (this.damagePoint2 != null)
		{
			this.animalScript.animalInfo.addDamagePoint(this.damagePoint2);
		}
		if (this.damagePoint3 != null)
		{
			this.animalScript.animalInfo.addDamagePoint(this.damagePoint3);
		}
		this.enemySearcherScript.setDetectionRange(this.animalScript.enemySearcher.getDetectionRange());
		this.enemySearcherScript.animalScriptObject = this.animalScript.gameObject;
		this.enemySearcherScript.gameObject.SetActive(true);
		// First shot waits 0.5 to 1.5 s after activation.
		this.nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0.5f, 1.5f);
		UnityEngine.Object.Destroy(this.delRef);
	}

	/// <summary>
	/// Has no sandbox guard, so teardown always happens. Both linked damage effects are turned on,
	/// and the searcher and all three beam objects are destroyed.
	/// </summary>
	public override void deactivate(bool detach)
	{
		this.state = 1;
		this.vfxCharging.Stop();
		this.vfxDamageAircraftLauncher.SetActive(true);
		this.vfxDamageParalysis.SetActive(true);
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(this.weaponSelfProcess.gameObject);
		UnityEngine.Object.Destroy(this.enemySearcherScript);
		UnityEngine.Object.Destroy(this.line.gameObject);
		UnityEngine.Object.Destroy(this.lineChild1.gameObject);
		UnityEngine.Object.Destroy(this.lineChild2.gameObject);
		if (detach)
		{
			base.transform.parent = this.animalScript.transform;
			Rigidbody rigidbody = base.gameObject.AddComponent<Rigidbody>();
			rigidbody.mass = 20f;
			rigidbody.angularDrag = 0.05f;
			base.gameObject.AddComponent<MiscWeapon>();
			base.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
			// On detach the gun becomes its own 10-mass body, separate from the 20-mass launcher.
			this.gunAnimtor.transform.parent = this.animalScript.transform;
			Rigidbody gunRigidbody = this.gunAnimtor.gameObject.AddComponent<Rigidbody>();
			gunRigidbody.mass = 10f;
			gunRigidbody.angularDrag = 0.05f;
			this.gunAnimtor.gameObject.AddComponent<MiscWeapon>();
			this.gunAnimtor.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
			this.explosion.transform.parent = this.animalScript.transform.parent;
			this.explosion.SetActive(true);
		}
	}

	protected override void deactivateExtra()
	{
	}

	public override float getPrice()
	{
		return 600f;
	}

	public override void earlyInit()
	{
	}

	protected override void onDestroyImp()
	{
		this.animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1f, 1f, Vector3.zero, default(Quaternion), 1));
		base.damageMultiplier = 1f;
	}

	public void SetAnimalState(IDamageTakerProcessor process)
	{
		this.weaponSelfProcess = process;
		this.animalStat.setMainScript(this.animalScript.pathFindingScript.getMainScript());
		this.animalStat.setAnimalScript(this.animalScript);
		this.animalStat.setDamageProcessor(process);
		this.animalStat.gameObject.SetActive(true);
	}

	public void DestoryDef()
	{
		if (this.delRef)
		{
			UnityEngine.Object.Destroy(this.delRef);
		}
	}

	public void Update()
	{
		// Once health reaches zero, the stats display is hidden before teardown.
		if (this.weaponSelfProcess && this.weaponSelfProcess.getHealthRatio() <= 0f)
		{
			this.animalStat.gameObject.SetActive(false);
			this.deactivate(true);
		}
	}

	/// <summary>
	/// Picks up to two extra targets: enemies other than the first whose squared distance to its
	/// mid point is under 50, which is about 7.07 units. With squared distances 10, 30, 20 in
	/// register order, second is 10 and third is 30; 20 is skipped because it isn't closest and
	/// third is already set.
	/// </summary>
	public void scanForOtherEnemies()
	{
		this.firstAnimal = null;
		this.secondAnimal = null;
		this.thirdAnimal = null;
		if (this.enemySearcherScript.getClosestEnemy() != null)
		{
			this.firstAnimal = this.enemySearcherScript.getClosestEnemy();
			// Any candidate under the 50 cutoff is below this start value, so the first candidate
			// always becomes secondAnimal.
			float closestSquaredDistance = 10000f;
			float max = 50f;
			foreach (IAnimal animal in IAnimal.getAnimalRegister())
			{
				if (animal.getTeam() != this.animalScript.getTeam())
				{
					float squaredDistance = this.getSquaredDistance(this.firstAnimal.midPoint.transform.position, animal.animalInfo.transform.position);
					if (animal != this.firstAnimal.getAnimalScript() && squaredDistance < max)
					{
						if (squaredDistance < closestSquaredDistance)
						{
							closestSquaredDistance = squaredDistance;
							this.thirdAnimal = this.secondAnimal;
							this.secondAnimal = animal.animalInfo;
						}
						else if (this.thirdAnimal == null)
						{
							this.thirdAnimal = animal.animalInfo;
						}
					}
				}
			}
		}
	}

	private float getSquaredDistance(Vector3 pos1, Vector3 pos2)
	{
		// Writes the offset into the sep field instead of a local.
		this.sep = pos1 - pos2;
		return this.sep.x * this.sep.x + this.sep.y * this.sep.y + this.sep.z * this.sep.z;
	}

	public EnemySearcher enemySearcherScript;

	public Transform launcher;

	public Transform launcherTransform;

	public Transform launcherAimDir;

	public Transform launcherChild;

	public Transform gunChild;

	public GameObject delRef;

	public Animator gunAnimtor;

	public AnimalStats animalStat;

	public ParticleSystem vfxCharging;

	public LayerMask hitLayer;

	public DamageTaker damageTaker1;

	public DamageTaker damageTaker2;

	public DamageTaker damageTaker3;

	public GameObject damagePoint1;

	public GameObject damagePoint2;

	public GameObject damagePoint3;

	public ElectromagneticLine line;

	public ElectromagneticLine lineChild1;

	public ElectromagneticLine lineChild2;

	public GameObject vfxDamageAircraftLauncher;

	public GameObject vfxDamageParalysis;

	public GameObject explosion;

	public AudioClip audioElectromagnetic;

	/// <summary>
	/// Only feeds the cooldown set at the end of state 2, which stopBeam then replaces.
	/// </summary>
	public float beamInterval = 3f;

	/// <summary>
	/// 1 aims and waits, 2 fires the beam, 3 charges.
	/// </summary>
	private int state = 1;

	private float distaceToTarget;

	private float nextTimeToShoot;

	private TurretRailBullet TurretRailBullet;

	private float scale3D;

	private float minDistanceToShoot;

	private IDamageTakerProcessor weaponSelfProcess;

	private float timeToShootFor;

	private bool isShootingBeam;

	private float distance;

	private bool isCharging;

	private IAnimalInfo firstAnimal;

	private IAnimalInfo secondAnimal;

	private IAnimalInfo thirdAnimal;

	private Vector3 sep;
}
