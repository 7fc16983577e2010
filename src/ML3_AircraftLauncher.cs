/*
 * Drives a launcher weapon attached to an animal: once its enemy searcher finds a target, it opens
 * the launcher and releases three RoboticML3_Aircraft one second apart, then closes. process()
 * runs a small state machine. State 1 waits for an enemy, state 2 holds while the Launch coroutine
 * runs, and state 3 closes the launcher. No code here sets state back to 1, so each component
 * launches one time. activateExtra wires the damage taker, damage point and searcher to the owning
 * animal, and deactivate tears these down and can drop the launcher as a loose physics body.
 */
using System;
using System.Collections;
using UnityEngine;

public class ML3_AircraftLauncher : IAttachedWeapon
{
	private void Start()
	{
		// Cube of the x lossy scale; for example, a scale of 2 gives 8.
		this.scale3D = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
		// Runs for each aircraft's animalInfo and hock at Start, before Launch activates and
		// initialises them.
		this.aircraft1.animalInfo.ForceGetAnimalScript();
		this.aircraft2.animalInfo.ForceGetAnimalScript();
		this.aircraft3.animalInfo.ForceGetAnimalScript();
		this.aircraft1.hock.ForceGetAnimalScript();
		this.aircraft2.hock.ForceGetAnimalScript();
		this.aircraft3.hock.ForceGetAnimalScript();
	}

	protected override void process()
	{
		// Refreshed only while an enemy exists, so it keeps its last value once the target is
		// lost.
		if (this.enemySearcherScript.getClosestEnemy() != null)
		{
			this.distance = Vector3.Distance(base.transform.position, this.enemySearcherScript.getClosestDamagePointPosition());
		}
		switch (this.state)
		{
		case 1:
			if (this.enemySearcherScript.getClosestEnemy() != null)
			{
				// State 2 is set before the coroutine starts, so later calls fall into case 2 and
				// Launch is not started twice.
				this.state = 2;
				base.StartCoroutine(this.Launch());
				return;
			}
			break;
		case 2:
			break;
		case 3:
			// Runs on every call once Launch sets state 3, but the launcherAnimation guard means
			// the close animation only crossfades once.
			this.CloseLauncher();
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Timeline: at 0 s it opens and activates all three aircraft objects, at 1 s, 2 s and 3 s it
	/// initialises aircraft 1, 2 and 3 and enables their hocks, and at 4 s it sets state 3.
	/// </summary>
	private IEnumerator Launch()
	{
		this.OpenLauncher();
		if (!this.aircraft1.gameObject.activeInHierarchy)
		{
			this.aircraft1.gameObject.SetActive(true);
		}
		if (!this.aircraft2.gameObject.activeInHierarchy)
		{
			this.aircraft2.gameObject.SetActive(true);
		}
		if (!this.aircraft3.gameObject.activeInHierarchy)
		{
			this.aircraft3.gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		// InitAnimal reparents the aircraft and points its hock at the owner before the hock is
		// switched on.
		this.InitAnimal(this.aircraft1);
		this.aircraft1.hock.gameObject.SetActive(true);
		this.aircraft1.hock.enabled = true;
		yield return new WaitForSeconds(1f);
		this.InitAnimal(this.aircraft2);
		this.aircraft2.hock.gameObject.SetActive(true);
		this.aircraft2.hock.enabled = true;
		yield return new WaitForSeconds(1f);
		this.InitAnimal(this.aircraft3);
		this.aircraft3.hock.gameObject.SetActive(true);
		this.aircraft3.hock.enabled = true;
		yield return new WaitForSeconds(1f);
		this.state = 3;
		yield break;
	}

	private Vector3 getTargetPoint()
	{
		// Throws if there is no closest enemy. Targets with mass under 60 aim at the mid point and
		// heavier ones at the closest damage point; for example, a mass of 40 gives the mid point.
		if (this.enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60f)
		{
			return this.enemySearcherScript.getClosestEnemyMidPointPosition();
		}
		return this.enemySearcherScript.getClosestDamagePointPosition();
	}

	protected override void activateExtra()
	{
		// Falls back to the owner's damage processor only when SetAnimalState has not already
		// supplied one.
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
		// The searcher copies the owning animal's detection range and is only enabled after being
		// linked to the owner.
		this.enemySearcherScript.setDetectionRange(this.animalScript.enemySearcher.getDetectionRange());
		this.enemySearcherScript.animalScriptObject = this.animalScript.gameObject;
		this.enemySearcherScript.gameObject.SetActive(true);
	}

	public override void deactivate(bool detach)
	{
		// Returns without tearing anything down in a sandbox battle when the grandparent
		// BaseAnimal has prefabIndex 209 and SandboxVictoryChecker.playerHasAnArmy() is false.
		if (GameTmpDataManager.GetInstance().IsEnterSandboxBattle && base.transform.parent.parent.GetComponent<BaseAnimal>() != null && base.transform.parent.parent.GetComponent<BaseAnimal>().prefabIndex == 209 && !SandboxVictoryChecker.playerHasAnArmy())
		{
			return;
		}
		if (this.damageTaker != null)
		{
			UnityEngine.Object.Destroy(this.damageTaker.gameObject);
		}
		if (this.damagePoint != null)
		{
			this.animalScript.animalInfo.RemoveDamagePoint(this.damagePoint);
		}
		this.deactivateExtra();
		// Unity's Destroy is deferred until the end of the frame, so the statements after it still
		// run.
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(this.weaponSelfProcess.gameObject);
		if (detach)
		{
			// On detach the launcher becomes a 10-mass rigidbody with a tiny collider under the
			// animal. The explosion is moved up to the animal's parent before it is activated.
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
		if (this.artillery)
		{
			// Shows the launcher-damage effect on the linked artillery, if one is set.
			this.artillery.vfxDamageAircraftLauncher.SetActive(true);
		}
		UnityEngine.Object.Destroy(this.enemySearcherScript);
	}

	/// <summary>
	/// Reparents the aircraft to the owner's parent, so it stops following the launcher. It then
	/// copies team and main script, initialises its rigidbody control with a null prefab manager,
	/// and sets its hock's owner.
	/// </summary>
	private void InitAnimal(RoboticML3_Aircraft aircraftAnimal)
	{
		aircraftAnimal.torso.SetActive(true);
		aircraftAnimal.mesh.SetActive(false);
		aircraftAnimal.transform.parent = this.animalScript.transform.parent;
		aircraftAnimal.setTeam(this.animalScript.getTeam());
		aircraftAnimal.pathFindingScript.setMainScript(this.animalScript.pathFindingScript.getMainScript());
		aircraftAnimal.rigidBodyControlScript.setPrefabManager(null);
		aircraftAnimal.rigidBodyControlScript.init();
		aircraftAnimal.hock.animalScriptObject = this.animalScript.gameObject;
	}

	public void OpenLauncher()
	{
		// Skips the call when this animation is already the current one, so repeated calls don't
		// restart the crossfade.
		if (this.launcherAnimation != "Aircraft_open")
		{
			this.LauncherAnimatorPlay("Aircraft_open", 0.3f, 1f);
		}
	}

	public void CloseLauncher()
	{
		if (this.launcherAnimation != "Aircraft_close")
		{
			this.LauncherAnimatorPlay("Aircraft_close", 0.3f, 1f);
		}
	}

	private void LauncherAnimatorPlay(string anim, float crossPhade, float speed)
	{
		// Recorded first so OpenLauncher and CloseLauncher can compare against it; both pass a 0.3
		// s crossfade and speed 1.
		this.launcherAnimation = anim;
		this.launcherAnimator.CrossFade(anim, crossPhade);
		this.launcherAnimator.speed = speed;
	}

	public override float getPrice()
	{
		return 300f;
	}

	public override void earlyInit()
	{
	}

	public void SetAnimalState(IDamageTakerProcessor process)
	{
		// Unlike activateExtra, this dereferences damageTaker without a null check. Called before
		// activation, it stops activateExtra's fallback processor from being used.
		this.weaponSelfProcess = process;
		this.damageTaker.damageProcessorObject = this.weaponSelfProcess.gameObject;
		this.enemySearcherScript.animalScriptObject = this.animalScript.gameObject;
		this.animalStat.setMainScript(this.animalScript.pathFindingScript.getMainScript());
		this.animalStat.setAnimalScript(this.animalScript);
		this.animalStat.setDamageProcessor(process);
		this.animalStat.gameObject.SetActive(true);
		this.aircraft1.setTeam(this.animalScript.getTeam());
		this.aircraft2.setTeam(this.animalScript.getTeam());
		this.aircraft3.setTeam(this.animalScript.getTeam());
	}

	protected override void onDestroyImp()
	{
		// Hands the owner's rigidbody control a replacement AttachedWeaponInfo built from these
		// fixed values, and resets the damage multiplier to 1.
		this.animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1f, 1f, Vector3.zero, default(Quaternion), 1));
		base.damageMultiplier = 1f;
	}

	public void DestoryDef()
	{
		if (this.delRef)
		{
			UnityEngine.Object.Destroy(this.delRef);
		}
	}

	public EnemySearcher enemySearcherScript;

	public Transform launcher;

	public Animator launcherAnimator;

	public GameObject delRef;

	public AnimalStats animalStat;

	public DamageTaker damageTaker;

	public GameObject damagePoint;

	public GameObject explosion;

	[HideInInspector]
	private IDamageTakerProcessor weaponSelfProcess;

	[HideInInspector]
	public ML3_ElectromagneticArtillery artillery;

	public RoboticML3_Aircraft aircraft1;

	public RoboticML3_Aircraft aircraft2;

	public RoboticML3_Aircraft aircraft3;

	/// <summary>
	/// 1 waits for an enemy, 2 while Launch runs, 3 after all aircraft are out.
	/// </summary>
	private int state = 1;

	private float scale3D;

	private float distance;

	private string launcherAnimation = "";
}
