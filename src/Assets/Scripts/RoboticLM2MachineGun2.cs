/*
 * Drives a turret-style gun mounted on a host animal. Each frame process() either eases the handle
 * back toward its rest rotation or, once the enemy searcher reports a target, turns the handle
 * toward the closest damage point and switches the nozzle animation between idle and shooting
 * according to the aiming error. activateExtra routes hits on the weapon's damage takers to its
 * own damage processor and registers its damage points on the host; SetAnimalState must supply
 * that processor first. When the processor's health ratio reaches zero, Update calls
 * deactivate(true), which undoes that wiring, drops the gun as a separate physics body and
 * destroys this component.
 */
using System;
using UnityEngine;

public class RoboticLM2MachineGun2 : IAttachedWeapon
{
	public Animator gunAnimator;

	public Animator noozlesAnimator;

	public Transform handle1Ref;

	public Transform handle1Init;

	public EnemySearcher enemySearcherScript;
    
	public GunShotOnEnable gunShotOnEnable;

	public GunShotOnEnable gunShotOnEnable2;

	private float timeInterval;

	public GameObject delRef;
    
    public DamageTaker damageTaker1;
    public DamageTaker damageTaker2;
    public DamageTaker damageTaker3;

    public GameObject damagePoint1;
    public GameObject damagePoint2;
    public GameObject damagePoint3;
    
    public AnimalStats animalStat;
	
	private IDamageTakerProcessor weaponSelfProcess;

	[HideInInspector]
	public RoboticAttachableTorso torso;

	public Rigidbody rigibody;

	/// <summary>
	/// 1 means no target, with the handle returning to rest; 2 means a target is being tracked.
	/// </summary>
	private int state = 1;

	/// <summary>
	/// Only used in state 2: 1 means waiting for the aim to settle, 2 means the shoot animation is
	/// running.
	/// </summary>
	private int aimState = 1;

	[Header("上下俯仰角度限制")]
	public float limitAngle = 20f;
	protected override void process()
	{
		if (state == 1)
		{
			moveHandlesToInitPosition();
			if (enemySearcherScript.getClosestEnemy() != null)
			{
				aimState = 1;
				state = 2;
			}
		}
		else if (state == 2)
		{
			if (enemySearcherScript.getClosestEnemy() == null)
			{
				noozlesAnimator.CrossFade("NozzlesIdle", 0.5f);
				state = 1;
				return;
			}
			moveHandle(enemySearcherScript.getClosestDamagePointPosition());
			// The barrel points along -up, so this is the aiming error in degrees between the
			// barrel and the target.
			float ang = Vector3.Angle(-handle1Ref.up, enemySearcherScript.getClosestDamagePointPosition() - handle1Ref.position);
			if (aimState == 1)
			{
				// Shooting starts below 15° but stops only above 20°, so a target near the edge
				// does not make the clips swap every frame; the shoot clip starts at a random
				// point in its first half.
				if (ang < 15f)
				{
					noozlesAnimator.CrossFade("NozzlesShoot", 0.5f, 0, Util.rand(0f, 0.5f));
					aimState = 2;
				}
				return;
			}
			if (aimState == 2)
			{
				if (ang > 20f)
				{
					noozlesAnimator.CrossFade("NozzlesIdle", 0.5f);
					aimState = 1;
				}
				// After 3 s of shooting, aimState drops back to 1 without going idle, so the next
				// frame under 15° issues the shoot cross-fade again; the timer only advances while
				// aimState is 2.
				timeInterval += Time.deltaTime;
				if (timeInterval > 3f)
				{
					timeInterval = 0f;
					aimState = 1;
				}
			}
		}
	}

	public override void deactivate(bool detach)
	{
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
		deactivateExtra();
		// The detached gun is reparented to the host and given its own 10 kg rigidbody, a
		// MiscWeapon and a tiny collider, so it is simulated as a separate body.
		if (detach)
		{
			base.transform.parent = animalScript.transform;
			Rigidbody rigidbody = base.gameObject.AddComponent<Rigidbody>();
			rigidbody.mass = 10f;
			rigidbody.angularDrag = 0.05f;
			base.gameObject.AddComponent<MiscWeapon>();
			base.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
		}
		UnityEngine.Object.Destroy(weaponSelfProcess.gameObject);
		UnityEngine.Object.Destroy(this);
	}

	protected override void deactivateExtra()
	{
		noozlesAnimator.CrossFade("NozzlesIdle", 1f);
		if ((bool)torso)
		{
			torso.effectGun.SetActive(true);
		}
		UnityEngine.Object.Destroy(enemySearcherScript);
	}

	public void Update()
	{
		// The bool test skips the health check until SetAnimalState has supplied a processor.
		if((bool)weaponSelfProcess && weaponSelfProcess.getHealthRatio() <= 0)
		{
			animalStat.gameObject.SetActive(false);
			deactivate(true);
			return;
		}
	}

	protected override void activateExtra()
	{
        // Each taker sends its hits to the weapon's own processor, so weaponSelfProcess must
        // already be set by SetAnimalState when activation runs.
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
		// Copies the host's detection range so the gun searches as far as the host does.
		enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive(true);
		gunShotOnEnable.setDamage(damageMultiplier);
		gunShotOnEnable.setAnimalScript(animalScript);
		gunShotOnEnable2.setDamage(damageMultiplier);
		gunShotOnEnable2.setAnimalScript(animalScript);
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

    public void DestoryDef()
    {
        if((bool)delRef)
        {
            UnityEngine.Object.Destroy(delRef);
        }
    }
    
    public override float getPrice()
	{
		return 0f;
	}

	public override void earlyInit()
	{
	}

	/// <summary>
	/// Rotates handle1Ref's parent toward the target at up to 150°/s, around local z for yaw and
	/// local x for pitch. A negative local y means the target is ahead, and then each step is
	/// capped at atan(x/y) so it cannot overshoot: at deltaTime 0.02 the step is 3°, but a target
	/// at local (0.05, -1, 0) gives about 2.86°, so that smaller value is used.
	/// </summary>
	private void moveHandle(Vector3 tarPosition)
	{
		Vector3 localTarPosition = handle1Ref.InverseTransformPoint(tarPosition);
		float maxSpeed = Mathf.Abs(Mathf.Atan(localTarPosition.x / localTarPosition.y) * Mathf.Rad2Deg);
		float moveAngle = Time.deltaTime * 150f;
		if (moveAngle > maxSpeed && localTarPosition.y < 0f)
		{
			moveAngle = maxSpeed;
		}
		if (localTarPosition.x > 0f)
		{
			handle1Ref.parent.Rotate(new Vector3(0f, 0f, 1f), moveAngle);
		}
		else
		{
			handle1Ref.parent.Rotate(new Vector3(0f, 0f, -1f), moveAngle);
		}
		float pitchMaxSpeed = Mathf.Abs(Mathf.Atan(localTarPosition.z / localTarPosition.y) * Mathf.Rad2Deg);
		float pitchMoveAngle = Time.deltaTime * 150f;
		if (pitchMoveAngle > pitchMaxSpeed && localTarPosition.y < 0f)
		{
			pitchMoveAngle = pitchMaxSpeed;
		}
		if (localTarPosition.z > 0f)
		{
			handle1Ref.parent.Rotate(Vector3.left, pitchMoveAngle);
		}
		else
		{
			handle1Ref.parent.Rotate(Vector3.right, pitchMoveAngle);
		}
		// DeltaAngle maps euler x from 0..360 into -180..180 (350° becomes -10°), so the
		// ±limitAngle clamp works on both sides.
		float pitch = Mathf.DeltaAngle(0f, handle1Ref.parent.localEulerAngles.x);
		if (pitch > limitAngle)
		{
			handle1Ref.parent.localEulerAngles = new Vector3(limitAngle, handle1Ref.parent.localEulerAngles.y, handle1Ref.parent.localEulerAngles.z);
		}
		else if (pitch < -limitAngle)
		{
			handle1Ref.parent.localEulerAngles = new Vector3(-limitAngle, handle1Ref.parent.localEulerAngles.y, handle1Ref.parent.localEulerAngles.z);
		}
	}

	private void moveHandlesToInitPosition()
	{
		// Rotates back toward handle1Init at 60°/s only while the local z euler angle is above
		// 0.1°.
		if (handle1Ref.parent.localEulerAngles.z > 0.1f)
		{
			handle1Ref.parent.rotation = Quaternion.RotateTowards(handle1Ref.parent.rotation, handle1Init.rotation, Time.deltaTime * 60f);
		}
	}
}
