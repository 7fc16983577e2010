/*
 * Runs an expanding wave that freezes and damages enemy units it touches. When the component is
 * enabled, FixedUpdate steps a small state machine that starts the wave visuals and then turns on
 * the trigger sphere one physics step later. OnTriggerEnter collects each qualifying enemy's
 * animal script, rigid body and active animators. Every physics step after that, the code zeroes
 * those bodies' velocity, stops their animators and applies damage. OnDisable stops the wave,
 * restores animator speed and clears the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParalysisEffect : MonoBehaviour {

	public float damagePerSec = 100f;
	public float paralysisTime = 3.5f;
	public GameObject vfxElectromagnetism;

	public SphereCollider sphCollider;

	public IAttachedWeapon weaponScript;

	public Animator waveAnimator;
	public ParticleSystem vfxWave;

	/// <summary>
	/// Filled only by OnTriggerEnter; rigidBodies and animals are replaced with empty lists at the
	/// start of each wave.
	/// </summary>
	List<Rigidbody> rigidBodies = new List<Rigidbody>();
	List<IAnimal> animals = new List<IAnimal>();
	List<Animator> animators = new List<Animator>();

	int state = 1;
	string waveAnimation = "";
	float timeInState = 0;

	Rigidbody rgBody;
	IAnimal animalScript;

	void OnEnable() {
		state = 1;
	}
	void OnDisable() {
		vfxWave.Stop ();
		WaveAnimatorPlay ("WaveIdle", 0f, 1f);
		sphCollider.enabled = false;
		ResetAnimators ();
		rigidBodies.Clear ();
		animals.Clear ();
		animators.Clear ();
	}

	void FixedUpdate () {

		if (state == 1) {
			// Fresh lists mean a re-enabled wave starts with no victims, and the sphere stays off
			// this step so the lists are filled only after the wave visuals begin.
			rigidBodies = new List<Rigidbody> ();
			animals = new List<IAnimal> ();
			sphCollider.enabled = false;
			state = 2;
			vfxWave.Play ();
			WaveAnimatorPlay ("WaveSpread", 0f, 1f);
		} else if (state == 2) {
			sphCollider.enabled = true;
			state = 3;
		}

		// These loops run every step, not once, so captured bodies and animators stay held for as
		// long as the component is enabled.
		foreach (Rigidbody item in rigidBodies) {
			if (item != null) {
				item.velocity = Vector3.zero;
			}
		}
		foreach (Animator item in animators) {
			if (item != null) {
				item.speed = 0f;
			}
		}

		foreach (IAnimal item in animals) {
			// The team is checked again here, as well as on entry.
			if (item != null && item.getTeam () != weaponScript.getAnimalScript ().getTeam ()) {
				// The damage is per second and is scaled by the step length: with 100, a
				// multiplier of 1 and a 0.02 s step, each step deals 2.
				item.damageProcessorScript.processDamage (damagePerSec * weaponScript.getDamageMultiplier() * Time.deltaTime, 
					Util.rand(0, 10000), weaponScript.getAnimalScript (), true);

				if (vfxElectromagnetism) {
					string vfxName = "vfx_electromagnetism";
					Transform elMag = item.animalInfo.midPoint.transform.Find (vfxName);
					// The named child marks a target that already carries the effect, so each
					// target gets at most one instance.
					if (elMag == null) {
						GameObject go = Object.Instantiate (vfxElectromagnetism) as GameObject;
						go.transform.parent = item.animalInfo.midPoint.transform;
						go.transform.localPosition = Vector3.zero;
						go.transform.name = vfxName;
					}
				}

			}
		}

	}

	// TRIGGER Methods
	void OnTriggerEnter(Collider other) {
		animalScript = Util.getAnimalScript (other.transform);
		// The Contains check keeps a target from being added twice when several of its colliders
		// enter, and allies of the weapon's owner are skipped.
		if (animalScript != null && !animals.Contains (animalScript) && animalScript.getTeam () != weaponScript.getAnimalScript ().getTeam ()) {
			animals.Add (animalScript);

			rgBody = Util.getRigidBody (other.transform);
			if (rgBody != null && !rigidBodies.Contains (rgBody)) {
				rigidBodies.Add (rgBody);
			}

			foreach (Animator item in animalScript.GetComponentsInChildren<Animator>()) {
				if (item != null && item.isActiveAndEnabled) {
					animators.Add (item);
				}
			}
		}
	}

	void WaveAnimatorPlay (string anim, float crossPhade, float speed) {
		waveAnimation = anim;
		waveAnimator.CrossFade (anim, crossPhade);
		waveAnimator.speed = speed;
	}

	/// <summary>
	/// Sets the speed back to 1, not to each animator's earlier speed.
	/// </summary>
	public void ResetAnimators () {
		foreach (Animator item in animators) {
			if (item != null) {
				item.speed = 1f;
			}
		}
	}

}
