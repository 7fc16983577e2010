/*
 * Controls one fired arrow. Each physics step it raycasts along its velocity, and the first hit
 * within 1.5 units goes to processHit. By the hit object's layer, processHit bounces the arrow,
 * sticks it into a body and deals damage, or sticks it into scenery. Any rigidbody found on the
 * hit object or a near ancestor is then pushed for 0.2 seconds. Start also schedules the glow
 * fade, physics removal and script removal, so every arrow settles within about three seconds
 * whether or not it hits.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour {

	public AudioClip hitBounceClip;
	public AudioClip hitNonFleshClip;
	public AudioClip hitFleshClip;

	public Animator glowAnimator;
	public int team;
	public IAnimal archer;
	public LayerMask hitLayer;
	public GameObject bloodExplosionPrefab;
	public Rigidbody arrowRigidbody;
	public BoxCollider boxCollider;

	public float maxForce;
	/// <summary>
	/// Upper bound on recoil force per unit of target mass; see getRecoilForce.
	/// </summary>
	public float maxForceToMassRatio;
	public float hitDamage;

	private Rigidbody targetRigidBody;
	/// <summary>
	/// Level time until which FixedUpdate keeps adding recoil force to targetRigidBody.
	/// </summary>
	private float timeUntilToRecoilForTarget = 0f;
	private float targetRecoilForce;
	private Vector3 recoilDirection;
	private RaycastHit hit;
	/// <summary>
	/// Set on the first accepted hit, so processHit runs at most once per arrow.
	/// </summary>
	private bool done = false;

	void Start () {
		StartCoroutine (hideGlow (2.75f));
		StartCoroutine (disablePhysics (3f));
		StartCoroutine (destroyScriptAndGlow (3.1f));
	}

	void FixedUpdate () {
		// Recoil is a force added on every physics step for 0.2 seconds rather than a single push.
		if (this.timeUntilToRecoilForTarget > Time.timeSinceLevelLoad && this.targetRigidBody != null) {
			this.targetRigidBody.AddForce (this.recoilDirection * this.targetRecoilForce);
		}
		// The rigidbody check matters because disablePhysics destroys it. The ray looks 5 units
		// ahead, but only hits closer than 1.5 are acted on; farther ones are tested again next
		// step.
		if (!this.done && this.arrowRigidbody != null && Physics.Raycast (this.transform.position, this.arrowRigidbody.velocity, out hit, 5f, this.hitLayer)) {
			if (hit.distance < 1.5f) {
				this.done = true;
				this.processHit (hit.collider.gameObject, hit.point);
			}
		}
	}

	private void processHit(GameObject hitObject, Vector3 hitPoint) {
		this.glowAnimator.Play ("Disappear");
		this.targetRigidBody = this.getRigidBodyFromShotBody (hitObject.transform);
		if (this.targetRigidBody != null) {
			this.targetRecoilForce = this.getRecoilForce (this.targetRigidBody.mass);
			// Push direction is opposite the arrow's local right axis, the same axis used below to
			// embed the arrow and face the blood effect.
			this.recoilDirection = -this.arrowRigidbody.gameObject.transform.right;
			this.timeUntilToRecoilForTarget = Time.timeSinceLevelLoad + 0.2f;
		}		
		// Layer 26 makes the arrow bounce. It is moved to the hit point and its velocity cleared.
		// The box collider is enabled, and a random spin of 5 to 15 radians per second is set on
		// each axis.
		if (hitObject.layer == 26) {
			AudioManager.addAudioJob (new AudioJob (this.hitBounceClip, this.transform.position, 1f, 0.5f));
			this.boxCollider.enabled = true;
			this.arrowRigidbody.gameObject.transform.position = hitPoint;
			this.arrowRigidbody.velocity = new Vector3 (0f, 0f, 0f);
			this.arrowRigidbody.angularVelocity = new Vector3 (Random.Range (5f, 15f) * Util.negOrPos (), 
				Random.Range (5f, 15f) * Util.negOrPos (), 
				Random.Range (5f, 15f) * Util.negOrPos ());
		} else if (hitObject.layer == 25) {
			AudioManager.addAudioJob (new AudioJob (this.hitFleshClip, this.transform.position, 1f, 0.5f));
			// Sticks to the hit object's parent, 0.2 units further along its right axis, and the
			// script goes 0.2 seconds later.
			this.transform.parent = hitObject.transform.parent;
			this.disablePhysics ();
			this.transform.position = hitPoint + this.transform.right * 0.2f;
			StartCoroutine (this.destroyScriptAndGlow (0.2f));
			DamageTaker damageTaker = hitObject.GetComponent<DamageTaker> ();
			// Gore and damage apply only to a DamageTaker on another team; friendly hits just
			// stick.
			if (damageTaker != null && damageTaker.getTeam () != this.team) {
				if (GameSettings.isGoreOn ()) {
					GameObject bloodExplosion = Instantiate (this.bloodExplosionPrefab, hit.point, Quaternion.identity);
					bloodExplosion.transform.forward = this.transform.right;
					bloodExplosion.transform.parent = this.targetRigidBody != null ? this.targetRigidBody.transform : hitObject.transform;
					bloodExplosion.GetComponent<BloodSplashControl> ().animal = damageTaker.getAnimalScript ().gameObject.transform;
					bloodExplosion.GetComponent<BloodSplashControl> ().bloodType = damageTaker.getBloodType ();
					if (damageTaker.getBloodType () == BloodType.RED_BLOOD) {
						bloodExplosion.transform.Find ("RedBloodExplosion").gameObject.SetActive (true);
					} else if (damageTaker.getBloodType () == BloodType.INSECT_BLOOD) {
						bloodExplosion.transform.Find ("InsectBloodExplosion").gameObject.SetActive (true);
					}
				}
				// Recomputed from the whole animal's mass, replacing the value from the hit
				// rigidbody's mass.
				this.targetRecoilForce = this.getRecoilForce(damageTaker.getAnimalScript().getAnimalMass());
				damageTaker.dealDirectDamage (this.hitDamage, this.arrowRigidbody, this.archer);
			}
		} else {
			AudioManager.addAudioJob (new AudioJob (this.hitNonFleshClip, this.transform.position, 1f, 0.5f));
			// Arrows hitting layer 11 stay unparented; other objects become the parent so the
			// arrow moves with them.
			if (hitObject.layer != 11) {
				this.transform.parent = hitObject.transform;
			}	
			this.disablePhysics ();
			this.transform.position = hitPoint + this.transform.right * 0.5f;
			StartCoroutine (this.destroyScriptAndGlow (0.2f));
		}
	}

	/// <summary>
	/// Checks the hit transform, then up to four ancestors in turn, stopping at the first
	/// Rigidbody. Returns null if none of these five has one.
	/// </summary>
	private Rigidbody getRigidBodyFromShotBody(Transform other) {
		Rigidbody otherRigidbody = other.GetComponent<Rigidbody> ();
		if (otherRigidbody == null && other.parent != null) {
			other = other.parent;
			otherRigidbody = other.GetComponent<Rigidbody> ();
			if (otherRigidbody == null && other.parent != null) {
				other = other.parent;
				otherRigidbody = other.GetComponent<Rigidbody> ();
				if (otherRigidbody == null && other.parent != null) {
					other = other.parent;
					otherRigidbody = other.GetComponent<Rigidbody> ();
					if (otherRigidbody == null && other.parent != null) {
						other = other.parent;
						otherRigidbody = other.GetComponent<Rigidbody> ();
					}
				}
			}
		}
		return otherRigidbody;
	}

	/// <summary>
	/// Result is the smaller of maxForce and maxForceToMassRatio times the mass. With maxForce 100
	/// and ratio 10, a mass of 5 gives 100 / 5 = 20, capped to 10, so 50. A mass of 20 gives 5, so
	/// 100.
	/// </summary>
	private float getRecoilForce(float objectMass) {
		float recoilForceToMassRatio = this.maxForce / objectMass;
		if (recoilForceToMassRatio > this.maxForceToMassRatio) {
			recoilForceToMassRatio = this.maxForceToMassRatio;
		}
		return recoilForceToMassRatio * objectMass;
	}

	private IEnumerator hideGlow (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		this.glowAnimator.Play ("Disappear");
	}

	private IEnumerator positionArrow (float waitTime, Transform arrow, Vector3 position) {
		yield return new WaitForSeconds (waitTime);
		arrow.position = position;
	}

	private IEnumerator disablePhysics (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		this.disablePhysics ();
	}

	private void disablePhysics() {
		Destroy (arrowRigidbody);
		Destroy (boxCollider);
	}

	private IEnumerator destroyScriptAndGlow (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		this.destroyScriptAndGlow ();
	}

	/// <summary>
	/// Removes the glow animator's object and this component.
	/// </summary>
	private void destroyScriptAndGlow() {
		Destroy(this.glowAnimator.gameObject);
		Destroy (this);
	}
}
