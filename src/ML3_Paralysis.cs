/*
 * Runs a paralysis pulse weapon: when an enemy is within 45 units and the cooldown has passed, it
 * charges for two seconds, then enables a ParalysisEffect for its paralysisTime plus half a
 * second. process() uses the artillery's state numbers: 1 waits, 3 starts the charging coroutine
 * once, and 2 counts down the pulse and then disables it. It does no aiming and only switches the
 * effect component on and off. Update calls deactivate(true) when the weapon's damage processor
 * reports zero health.
 */
using System;
using System.Collections;
using UnityEngine;

public class ML3_Paralysis : IAttachedWeapon
{
	private void Start()
	{
		this.scale3D = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
		// The effect stays disabled until the first pulse.
		this.effect.enabled = false;
	}

	protected override void process()
	{
		if (this.enemySearcherScript.getClosestEnemy() != null)
		{
			this.distance = Vector3.Distance(base.transform.position, this.enemySearcherScript.getClosestDamagePointPosition());
		}
		switch (this.state)
		{
		default:
			return;
		case 1:
			// Needs a target, a passed cooldown and a distance under 45 before charging starts.
			if (this.enemySearcherScript.getClosestEnemy() != null && Time.timeSinceLevelLoad > this.nextTimeToShoot && this.distance < 45f)
			{
				this.state = 3;
				return;
			}
			return;
		case 2:
			if (Time.timeSinceLevelLoad > this.nextTimeToShoot)
			{
				// The pulse length counts down only while the cooldown set at activation or by the
				// last pulse has passed.
				this.timeToShootFor -= Time.deltaTime;
				if (this.timeToShootFor < 0f)
				{
					// stopSpread runs right after and, if the pulse was on, replaces this with now
					// plus 1.5 to 2 s.
					this.nextTimeToShoot = Time.timeSinceLevelLoad + this.beamInterval;
					this.stopSpread();
					this.state = 1;
					return;
				}
			}
			return;
		case 3:
			if (!this.isCharging)
			{
				this.isCharging = true;
				base.StartCoroutine(this.shoot());
				return;
			}
			return;
		}
	}

	/// <summary>
	/// Charges for 2 s, then moves to state 2 and enables the effect.
	/// </summary>
	private IEnumerator shoot()
	{
		this.vfxCharging.Play();
		yield return new WaitForSeconds(2f);
		this.isCharging = false;
		this.state = 2;
		this.shootSpread();
		yield break;
	}

	private void shootSpread()
	{
		if (!this.isShooting)
		{
			// For example, a paralysisTime of 3 keeps the effect on for 3.5 s.
			this.timeToShootFor = this.effect.paralysisTime + 0.5f;
			this.isShooting = true;
			this.effect.enabled = true;
			Util.playSound(this.audioPulse, base.transform.position, 1f, 0.7f, "ElectromagneticSound", 0.1f);
		}
	}

	private void stopSpread()
	{
		if (this.isShooting)
		{
			this.isShooting = false;
			this.nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(1.5f, 2f);
			this.effect.enabled = false;
		}
	}

	protected override void activateExtra()
	{
		if (this.weaponSelfProcess == null)
		{
			this.weaponSelfProcess = this.animalScript.damageProcessorScript;
		}
		if (this.damageTaker != null)
		{
			this.damageTaker.damageProcessorObject = this.weaponSelfProcess.gameObject;
			this.damageTaker.gameObject.SetActive(true);
		}
		if (this.damagePoint != null)
		{
			this.animalScript.animalInfo.addDamagePoint(this.damagePoint);
		}
		this.enemySearcherScript.setDetectionRange(this.animalScript.enemySearcher.getDetectionRange());
		this.enemySearcherScript.animalScriptObject = this.animalScript.gameObject;
		this.enemySearcherScript.gameObject.SetActive(true);
		// First pulse waits 0.5 to 1.5 s after activation.
		this.nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0.5f, 1.5f);
		UnityEngine.Object.Destroy(this.delRef);
	}

	public override void deactivate(bool detach)
	{
		// Same sandbox condition as the aircraft launcher: teardown is skipped for prefabIndex 209
		// when SandboxVictoryChecker.playerHasAnArmy() is false.
		if (GameTmpDataManager.GetInstance().IsEnterSandboxBattle && base.transform.parent.parent.GetComponent<BaseAnimal>() != null && base.transform.parent.parent.GetComponent<BaseAnimal>().prefabIndex == 209 && !SandboxVictoryChecker.playerHasAnArmy())
		{
			return;
		}
		// The charging effect and the pulse are stopped before the component and its processor are
		// destroyed.
		this.vfxCharging.Stop();
		this.effect.enabled = false;
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(this.weaponSelfProcess.gameObject);
		UnityEngine.Object.Destroy(this.enemySearcherScript);
		if (detach)
		{
			base.transform.parent = this.animalScript.transform;
			Rigidbody rigidbody = base.gameObject.AddComponent<Rigidbody>();
			rigidbody.mass = 10f;
			rigidbody.angularDrag = 0.05f;
			base.gameObject.AddComponent<MiscWeapon>();
			base.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
			this.explosion.transform.parent = this.animalScript.transform.parent;
			this.explosion.SetActive(true);
		}
	}

	protected override void deactivateExtra()
	{
		// Shows the paralysis-damage effect on the linked artillery, if one is set.
		if (this.artillery)
		{
			this.artillery.vfxDamageParalysis.SetActive(true);
		}
		UnityEngine.Object.Destroy(this.enemySearcherScript);
	}

	public override float getPrice()
	{
		return 300f;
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
		// Dereferences damageTaker without the null check activateExtra uses.
		this.damageTaker.damageProcessorObject = this.weaponSelfProcess.gameObject;
		this.enemySearcherScript.animalScriptObject = this.animalScript.gameObject;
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
		// If deactivate's sandbox check returns early, this repeats every frame while health stays
		// at zero.
		if (this.weaponSelfProcess && this.weaponSelfProcess.getHealthRatio() <= 0f)
		{
			this.animalStat.gameObject.SetActive(false);
			this.deactivate(true);
		}
	}

	public EnemySearcher enemySearcherScript;

	public GameObject delRef;

	public AnimalStats animalStat;

	public ParticleSystem vfxCharging;

	public DamageTaker damageTaker;

	public GameObject damagePoint;

	public ParalysisEffect effect;

	public GameObject explosion;

	public AudioClip audioPulse;

	[HideInInspector]
	public ML3_ElectromagneticArtillery artillery;

	public float beamInterval = 3f;

	private int state = 1;

	private float distaceToTarget;

	private float nextTimeToShoot;

	private float scale3D;

	private IDamageTakerProcessor weaponSelfProcess;

	private float timeToShootFor;

	private bool isShooting;

	private float distance;

	private bool isCharging;
}
