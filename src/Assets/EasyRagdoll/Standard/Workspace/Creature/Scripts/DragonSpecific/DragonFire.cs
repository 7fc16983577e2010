/*
 * Drives a dragon's fire breath while the component is enabled. Each physics step a raycast along
 * local forward cuts the beam at the first hit on hitLayer, and the particle systems and the two
 * trigger capsules are resized to match. The triggers are cycled off and on so that OnTriggerEnter
 * refills two contact lists. FixedUpdate uses these lists to push rigidbodies forward, damage
 * animals of other teams and attach smoke to light ones. A static counter caps how many instances
 * can start the fire sound at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragonFire : MonoBehaviour
{
	/// <summary>
	/// Caches the scale from the x axis only. scale1D converts the beam length between local and
	/// world units, and scale2D multiplies the push force. Later scale changes are not picked up.
	/// </summary>
	private void Awake()
	{
		this.scale1D = base.transform.lossyScale.x;
		this.scale2D = base.transform.lossyScale.x * base.transform.lossyScale.x;
		this.fireBeamProps = this.fireBeam.main;
	}

	private void OnEnable()
	{
		this.state = 1;
		float beamLength = 42f;
		// The beam is 42 local units long. The ray runs 42 * scale1D in world units, and the hit
		// distance is divided back into local units. Example: scale 2 and a hit 30 away give a
		// beam of 15 and a lifetime of 3 * 15 / 42 ≈ 1.07 s instead of 3 s.
		if (Physics.Raycast(base.transform.position, base.transform.forward, out this.hit, 42f * this.scale1D, this.hitLayer))
		{
			beamLength = this.hit.distance / this.scale1D;
		}
		this.fireBeamProps.startLifetime = 3f * beamLength / 42f;
		this.fireImpact.transform.localPosition = new Vector3(0f, 0f, beamLength);
		this.smoke.transform.localPosition = new Vector3(0f, 0f, beamLength);
		this.fireBeam.Play();
		this.fireImpact.Play();
		this.smoke.Play();
		Util.playSound(this.fireStartSound, base.transform.position, 1f, 0.7f, "FireBeamStartSound", 0.1f);
	}

	private void OnDisable()
	{
		this.capCollider1.enabled = false;
		this.capCollider2.enabled = false;
		this.fireBeam.Stop();
		this.fireImpact.Stop();
		this.smoke.Stop();
		this.stopFireSound();
	}

	private void FixedUpdate()
	{
		this.playFireSound();
		float beamLength = 42f;
		if (Physics.Raycast(base.transform.position, base.transform.forward, out this.hit, 42f * this.scale1D, this.hitLayer))
		{
			beamLength = this.hit.distance / this.scale1D;
		}
		// capCollider1 spans the beam from its origin to its end, and capCollider2 is centred on
		// the impact point.
		this.capCollider1.height = beamLength;
		this.capCollider1.center = new Vector3(0f, 0f, beamLength / 2f);
		this.capCollider2.center = new Vector3(0f, 0f, beamLength);
		this.fireBeamProps.startLifetime = 3f * beamLength / 42f;
		this.fireImpact.transform.localPosition = new Vector3(0f, 0f, beamLength);
		this.smoke.transform.localPosition = new Vector3(0f, 0f, beamLength);
		// Three-step cycle. State 1 clears the contact lists with the triggers off. State 2 turns
		// the triggers back on, so objects already inside are entered again. State 3 keeps them on
		// for just over 0.1 s (Time.deltaTime is the fixed step here) and then returns to state 1.
		// OnEnable resets the cycle to state 1.
		if (this.state == 1)
		{
			this.rigidBodies = new List<Rigidbody>();
			this.animals = new List<IAnimal>();
			this.capCollider1.enabled = false;
			this.capCollider2.enabled = false;
			this.state = 2;
		}
		else if (this.state == 2)
		{
			this.capCollider1.enabled = true;
			this.capCollider2.enabled = true;
			this.timeInState = 0f;
			this.state = 3;
		}
		else if (this.state == 3)
		{
			this.timeInState += Time.deltaTime;
			if (this.timeInState > 0.1f)
			{
				this.state = 1;
			}
		}
		using (List<Rigidbody>.Enumerator enumerator = this.rigidBodies.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Rigidbody rigidbody = enumerator.Current;
				// Only bodies whose speed along the beam's local z is below 30 are pushed, which
				// caps the speed the fire adds. The force grows with the square of the scale.
				if (base.transform.InverseTransformDirection(rigidbody.velocity).z < 30f)
				{
					rigidbody.AddForce(base.transform.forward * this.force * this.scale2D);
				}
			}
		}
		using (List<IAnimal>.Enumerator animalEnumerator = this.animals.GetEnumerator())
		{
			while (animalEnumerator.MoveNext())
			{
				IAnimal iAnimal = animalEnumerator.Current;
				// Damage is a per-second rate scaled by deltaTime and damageMultiplier. Animals on
				// the owner's team, including the owner itself, take none.
				if (iAnimal.getTeam() != this.ownerAnimScript.getTeam())
				{
					iAnimal.damageProcessorScript.processDamage(this.damage * this.damageMultiplier * Time.deltaTime, Util.rand(0, 10000), this.ownerAnimScript);
				}
			}
		}
		foreach (IAnimal animal in this.animals)
		{
			// burntAnimals stores the time at which each animal may next get smoke, so smoke is
			// spawned at most once every 5 s per animal. Only animals lighter than 250 get smoke,
			// scaled by 2 + mass / 100; for example, a mass of 150 gives 3.5.
			if (animal.getTeam() != this.ownerAnimScript.getTeam() && (!this.burntAnimals.ContainsKey(animal) || Time.timeSinceLevelLoad > this.burntAnimals[animal]))
			{
				this.burntAnimals[animal] = Time.timeSinceLevelLoad + 5f;
				if (animal.rigidBodyControlScript.getTotalMass() < 250f && animal.animalInfo != null)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.smokePrefab, animal.animalInfo.transform.position, Quaternion.identity);
					gameObject.transform.parent = animal.animalInfo.transform;
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * (2f + animal.rigidBodyControlScript.getTotalMass() / 100f);
				}
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Rigidbody rigidBody = Util.getRigidBody(other.transform);
		IAnimal animalScript = Util.getAnimalScript(other.transform);
		// Only an animal's first collider in a cycle adds its rigidbody, because the body is
		// checked against animals before the animal is added below. Bodies under the owner's
		// transform are never added.
		if (rigidBody != null && !this.rigidBodies.Contains(rigidBody) && !rigidBody.transform.IsChildOf(this.ownerAnimScript.transform) && !this.animals.Contains(animalScript))
		{
			this.rigidBodies.Add(rigidBody);
		}
		if (animalScript != null && !this.animals.Contains(animalScript))
		{
			this.animals.Add(animalScript);
		}
	}

	public void setDamageMultiplier(float damageMultiplier)
	{
		this.damageMultiplier = damageMultiplier;
	}

	private void playFireSound()
	{
		// activeFireSounds is shared by every DragonFire, so no more than 3 instances start the
		// sound; stopFireSound decrements it only when this instance's sound is playing.
		if (!this.fireSound.isPlaying() && DragonFire.activeFireSounds < 3)
		{
			DragonFire.activeFireSounds++;
			this.fireSound.play();
		}
	}

	private void stopFireSound()
	{
		if (this.fireSound.isPlaying())
		{
			DragonFire.activeFireSounds--;
			this.fireSound.stop();
		}
	}

	public float force;

	public float damage;

	public AudioClip fireStartSound;

	public AudioSourceWrapper fireSound;

	public GameObject smokePrefab;

	public ParticleSystem fireBeam;

	public ParticleSystem fireImpact;

	public ParticleSystem smoke;

	public CapsuleCollider capCollider1;

	public CapsuleCollider capCollider2;

	public IAnimal ownerAnimScript;

	public LayerMask hitLayer;

	private float scale1D;

	private float scale2D;

	private float timeInState;

	private float damageMultiplier = 1f;

	private RaycastHit hit;

	private ParticleSystem.MainModule fireBeamProps;

	private List<Rigidbody> rigidBodies = new List<Rigidbody>();

	private List<IAnimal> animals = new List<IAnimal>();

	private Dictionary<IAnimal, float> burntAnimals = new Dictionary<IAnimal, float>();

	private int state = 1;

	private static int activeFireSounds = 0;
}
