/*
 * A timed flame blast that damages enemy animals and pushes whatever it catches. blowFlames starts
 * sound and particles, clears the target lists, turns on three trigger colliders at 0.12, 0.24 and
 * 0.36 s, and schedules them, and the forces, to stop at blowTime. OnTriggerEnter collects each
 * animal, weapon or building block once per blast, and Update pushes every collected target each
 * frame until stopForces clears exertForces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HellhoundFlame : MonoBehaviour
{
	private void Update()
	{
		if (this.exertForces)
		{
			foreach (IAnimalRigidBodyControl animalRigidBodyControl in this.animals)
			{
				// Animals already moving at 15 or faster get no further push, so the per-frame
				// force stops adding speed past that point.
				if (animalRigidBodyControl.rigidBodyForExplosionForce != null && animalRigidBodyControl.rigidBodyForExplosionForce.velocity.magnitude < 15f)
				{
					// Direction is forward plus a third of the outward unit vector; a target
					// straight ahead gets 1.33 × forward. Applying it 1 unit above the body adds a
					// turning effect as well as a push.
					animalRigidBodyControl.rigidBodyForExplosionForce.AddForceAtPosition(this.forceMassFactor(animalRigidBodyControl.getPreviousTotalMass(), animalRigidBodyControl.getTotalMass()) * (base.transform.forward + Vector3.Normalize(animalRigidBodyControl.rigidBodyForExplosionForce.position - base.transform.position) / 3f), animalRigidBodyControl.rigidBodyForExplosionForce.position + new Vector3(0f, 1f, 0f));
				}
			}
			foreach (IWeapon weapon in this.weapons)
			{
				if (weapon != null && weapon.getRigidBody() != null)
				{
					weapon.getRigidBody().AddForce(this.forceMassFactor(weapon.getRigidBody().mass) * (base.transform.forward + Vector3.Normalize(weapon.transform.position - base.transform.position) / 3f));
				}
			}
			foreach (GameObject gameObject in this.buildingBlocks)
			{
				Rigidbody component = gameObject.GetComponent<Rigidbody>();
				component.AddForce(this.forceMassFactor(component.mass) * (base.transform.forward + Vector3.Normalize(component.position - base.transform.position) / 3f));
			}
		}
	}

	public void blowFlames()
	{
		AudioManager.addAudioJob(new AudioJob(this.blowSound, base.transform.position, 1f, 0.7f));
		// Fresh lists per blast: each target is damaged at most once per blast, and targets of an
		// earlier blast are no longer pushed.
		this.animals = new List<IAnimalRigidBodyControl>();
		this.weapons = new List<IWeapon>();
		this.buildingBlocks = new List<GameObject>();
		this.flameParticles.Play();
		this.exertForces = true;
		base.StartCoroutine(this.activateColl(0.12f, this.collider1));
		base.StartCoroutine(this.activateColl(0.24f, this.collider2));
		base.StartCoroutine(this.activateColl(0.36f, this.collider3));
		// blowTime is read now, so setBlowTime only affects later blasts.
		base.StartCoroutine(this.deactivateColl(this.blowTime, this.collider1));
		base.StartCoroutine(this.deactivateColl(this.blowTime, this.collider2));
		base.StartCoroutine(this.deactivateColl(this.blowTime, this.collider3));
		base.StartCoroutine(this.stopForces(this.blowTime));
	}

	public void setBlowTime(float blowTime)
	{
		this.blowTime = blowTime;
	}

	private IEnumerator stopForces(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.exertForces = false;
		yield break;
	}

	private IEnumerator activateColl(float waitTime, Collider collider)
	{
		yield return new WaitForSeconds(waitTime);
		collider.enabled = true;
		yield break;
	}

	private IEnumerator deactivateColl(float waitTime, Collider collider)
	{
		yield return new WaitForSeconds(waitTime);
		collider.enabled = false;
		yield break;
	}

	/// <summary>
	/// Scales maxForce by current over previous mass, then caps force per unit mass. Example:
	/// maxForce 1000, previous 100, current 50 gives 500, which is 10 per unit; with a cap of 8 the
	/// result is 8 × 50 = 400. A previous mass of 0 or less uses maxForce unchanged.
	/// </summary>
	private float forceMassFactor(float previousMass, float animalMass)
	{
		float forceToUse;
		if (previousMass > 0f)
		{
			forceToUse = this.maxForce * animalMass / previousMass;
		}
		else
		{
			forceToUse = this.maxForce;
		}
		float force = forceToUse / animalMass;
		if (force > this.maxForceToMassRatio)
		{
			force = this.maxForceToMassRatio;
		}
		return force * animalMass;
	}

	/// <summary>
	/// Returns the smaller of maxForce and maxForceToMassRatio × mass; with maxForce 1000, a ratio
	/// of 20 and mass 10 it returns 200.
	/// </summary>
	private float forceMassFactor(float objectMass)
	{
		float force = this.maxForce / objectMass;
		if (force > this.maxForceToMassRatio)
		{
			force = this.maxForceToMassRatio;
		}
		return force * objectMass;
	}

	private void OnTriggerEnter(Collider coll)
	{
		IAnimalRigidBodyControl rigidBodyControl = coll.GetComponent<IAnimalRigidBodyControl>();
		IWeapon weapon = coll.GetComponent<IWeapon>();
		BuildingBlockRef buildingBlockRef = coll.GetComponent<BuildingBlockRef>();
		// Only animals of another team are damaged, and only on first entry, since the list check
		// blocks repeat damage through a second collider.
		if (rigidBodyControl != null && rigidBodyControl.getAnimalScript().getTeam() != this.ownerAnimal.getTeam() && !this.animals.Contains(rigidBodyControl))
		{
			rigidBodyControl.getAnimalScript().getDamageProcessor().processDamage(this.damage, Random.Range(0, 1000000), this.ownerAnimal);
			rigidBodyControl.getAnimalScript().processExplosionOrVenomDamageExtra(this.damage, this.ownerAnimal);
			// Smoke appears only for animals under 250 total mass and is parented to animalInfo so
			// it follows; the scale 2 + mass / 100 gives 3.5 at mass 150.
			if (rigidBodyControl.getTotalMass() < 250f && rigidBodyControl.animalScript.animalInfo != null)
			{
				GameObject gameObject = Object.Instantiate<GameObject>(this.smoke, rigidBodyControl.animalScript.animalInfo.transform.position, Quaternion.identity);
				gameObject.transform.parent = rigidBodyControl.animalScript.animalInfo.transform;
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * (2f + rigidBodyControl.getTotalMass() / 100f);
			}
		}
		// Animals of any team, the owner's included, are collected and pushed; only damage checks
		// the team. Each collider joins one list at most, trying animals first, then weapons, then
		// building blocks.
		if (rigidBodyControl != null && !this.animals.Contains(rigidBodyControl))
		{
			this.animals.Add(rigidBodyControl);
			return;
		}
		if (weapon != null && !this.weapons.Contains(weapon))
		{
			this.weapons.Add(weapon);
			return;
		}
		if (buildingBlockRef != null && !this.buildingBlocks.Contains(buildingBlockRef.getBuildingBlock()))
		{
			this.buildingBlocks.Add(buildingBlockRef.getBuildingBlock());
		}
	}

	public IAnimal ownerAnimal;

	private List<IAnimalRigidBodyControl> animals = new List<IAnimalRigidBodyControl>();

	private List<IWeapon> weapons = new List<IWeapon>();

	private List<GameObject> buildingBlocks = new List<GameObject>();

	public GameObject smoke;

	private float blowTime = 0.6f;

	private bool exertForces;

	public Collider collider1;

	public Collider collider2;

	public Collider collider3;

	public AudioClip blowSound;

	public ParticleSystem flameParticles;

	public float maxForce;

	public float maxForceToMassRatio;

	public float damage;
}
