/*
 * Runs a jointed neck-and-head rig that reacts to the nearest enemy reported by an EnemySearcher.
 * Start scales the rigidbody masses and four joint-drive presets by the object's world scale. Each
 * call to process then picks a drive preset and an animator state. A biting head moves between
 * lunging at its target and shaking while its jaw pierces; a non-biting head only shakes when the
 * target is close. activateExtra hooks the inflicters, damage takers, damage points and jaw to the
 * owning animalScript, and deactivate undoes this, lightens the bones and lets the joints go limp.
 */
using UnityEngine;

public class QuadripedHead : IAttachedWeapon {

	public EnemySearcher enemySearcherScript;

	public QuadripedHeadAngleCopy quadripedHeadAngleCopy;

	public Animator headAnimator;

	public ConfigurableJoint jointNeck;
	public ConfigurableJoint jointNeck1;
	public ConfigurableJoint jointNeck2;
	public ConfigurableJoint jointNeck3;
	public ConfigurableJoint jointNeck4;

	public ConfigurableJoint jointHead;
	public ConfigurableJoint jointJaw;

	public Rigidbody neck;
	public Rigidbody neck1;
	public Rigidbody neck2;
	public Rigidbody neck3;
	public Rigidbody neck4;
	public Rigidbody head;
	public Rigidbody jaw;

	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	public AudioClip attackSound4;
	public AudioClip attackSound5;

	public DamageInflicter inflicter1;
	public DamageInflicter inflicter2;
	public DamageInflicter inflicter3;
	public DamageInflicter inflicter4;
	public DamageInflicter inflicter5;

	public DamageTaker damageTaker1;
	public DamageTaker damageTaker2;
	public DamageTaker damageTaker3;
	public DamageTaker damageTaker4;
	public DamageTaker damageTaker5;
	public DamageTaker damageTaker6;
	public DamageTaker damageTaker7;
	public DamageTaker damageTaker8;
	public DamageTaker damageTaker9;
	public DamageTaker damageTaker10;
	public DamageTaker damageTaker11;
	public DamageTaker damageTaker12;
	public DamageTaker damageTaker13;

	public GameObject damagePoint1;
	public GameObject damagePoint2;
	public GameObject damagePoint3;
	public GameObject damagePoint4;
	public GameObject damagePoint5;

	public GameObject delRef1;
	public GameObject delRef2;
	public GameObject delRef3;
	public GameObject delRef4;
	public GameObject delRef5;

	/// <summary>
	/// Returned unchanged by getPrice.
	/// </summary>
	public float price;

	/// <summary>
	/// Base drive for the neck and head joints outside an attack; Start multiplies both values by
	/// scale3D.
	/// </summary>
	public float positionSpring;
	public float positionDamper;

	/// <summary>
	/// Drive applied during a bite's pull window and during a close-range shake, also multiplied by
	/// scale3D in Start.
	/// </summary>
	public float positionSpringAttack;
	public float positionDamperAttack;

	/// <summary>
	/// Drive for the jaw joint, used by both the normal and the attack preset.
	/// </summary>
	public float jawSpring;
	public float jawDamper;



	/// <summary>
	/// When set, deactivate reparents the bone rigidbodies to the animal's transform and destroys
	/// their joints.
	/// </summary>
	public bool detachBones;

	public ClawHook jawBite;
	public BloodSplash bloodSplash;
	public bool bites;
	/// <summary>
	/// Size of the pull toward the target during a bite; multiplied by scale3D so it grows with the
	/// scaled masses.
	/// </summary>
	public float pullForce;
	/// <summary>
	/// Bite trigger distance in unscaled units, measured from neck1, or from neck when neck1 is
	/// absent; multiplied by scale1D.
	/// </summary>
	public float distanceToBite;
	public Transform headPullRef;

	/// <summary>
	/// scale1D is the world x scale and scale3D is its cube, the factor by which mass grows with
	/// volume. Only the x component is read.
	/// </summary>
	private float scale1D;
	private float scale3D;

	/// <summary>
	/// Presets for the joints' angular drives. JointDrive is a struct, so each assignment copies
	/// the values into the joint.
	/// </summary>
	private JointDrive driveNormal;
	private JointDrive driveAttack;
	private JointDrive driveDead;
	private JointDrive driveJaw;

	/// <summary>
	/// Absolute times on the Time.timeSinceLevelLoad clock: the earliest moment the next bite may
	/// start, and the end of the current bite's pull window.
	/// </summary>
	private float timeTillNextBite = 0f;
	private float timeToBiteUntil = 0f;

	/// <summary>
	/// nextTimeToSound spaces out this head's own sounds. The static nextTimeCanSound is shared by
	/// every QuadripedHead, so a sound from one head holds all the others quiet for 1 to 1.6 s.
	/// </summary>
	private float nextTimeToSound = 0f;
	private static float nextTimeCanSound = 0f;
	/// <summary>
	/// Connects the first neck joint to parentRigidBody, scales the masses, then builds the
	/// presets. Example: a lossyScale.x of 2 gives scale3D 8, so a neck of mass 3 becomes 24 and a
	/// positionSpring of 50 becomes 400, keeping the same ratio of spring to mass.
	/// </summary>
	void Start(){
		jointNeck.connectedBody = parentRigidBody;

		scale1D = transform.lossyScale.x;
		scale3D = transform.lossyScale.x*transform.lossyScale.x*transform.lossyScale.x;

		neck.mass = neck.mass * scale3D;
		head.mass = head.mass * scale3D;

		// neck and head are scaled without a check; the optional bones are scaled only when
		// assigned.
		if (neck1 != null) {
			neck1.mass = neck1.mass * scale3D;
		}
		if (neck2 != null) {
			neck2.mass = neck2.mass * scale3D;
		}
		if (neck3 != null) {
			neck3.mass = neck3.mass * scale3D;
		}
		if (neck4 != null) {
			neck4.mass = neck4.mass * scale3D;
		}
		if (jaw != null) {
			jaw.mass = jaw.mass * scale3D;
		}



		// Unlike the other three presets, the limp preset is not multiplied by scale3D.
		driveDead = new JointDrive ();
		driveDead.maximumForce = 10000000;
		driveDead.positionSpring = 5;
		driveDead.positionDamper = 1;

		driveNormal = new JointDrive ();
		driveNormal.maximumForce = 10000000;
		driveNormal.positionSpring = positionSpring * scale3D;
		driveNormal.positionDamper = positionDamper * scale3D;

		driveAttack = new JointDrive ();
		driveAttack.maximumForce = 10000000;
		driveAttack.positionSpring = positionSpringAttack * scale3D;
		driveAttack.positionDamper = positionDamperAttack * scale3D;

		driveJaw = new JointDrive ();
		driveJaw.maximumForce = 10000000;
		driveJaw.positionSpring = jawSpring * scale3D;
		driveJaw.positionDamper = jawDamper * scale3D;


		setJointStrengthNormal();
	}

	//State 1 = try to bite, 2 = holding jaw closed
	private int state = 1;
	/// <summary>
	/// Runs once per tick. With no enemy, or when a non-biting head's target is more than 4×scale1D
	/// away, the head returns to the normal preset and HeadIdle. state is 1 while a biting head is
	/// seeking a bite and 2 while its jaw is piercing.
	/// </summary>
	protected override void process(){
		if (enemySearcherScript.getClosestEnemy () != null) {
			playAttackSound ();
			if (bites) {
				// Reset to normal on every tick; bite() may then switch to the attack preset for
				// this tick while its 0.5 s pull window is open.
				setJointStrengthNormal();
				if (state == 1) {
					// Once the jaw has let go, the idle clip replaces HeadShake before the next
					// bite.
					if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadShake")) {
						headAnimator.Play("HeadIdle");
					}
					// Example: a distanceToBite of 1.5 at scale1D 2 means the target's damage
					// point must be within 3 units of neck1.
					if (Vector3.Distance (enemySearcherScript.getClosestDamagePointPosition (), (neck1 != null ? neck1.position : neck.position)) < distanceToBite*scale1D) {
						bite ();
					}
					// Checked in the same tick, so a bite that pierces at once goes straight to
					// state 2.
					if (jawBite.isPiercing ()) {
						state = 2;
					}
				} else if (state == 2) {
					if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadShake")) {
						headAnimator.Play("HeadShake");
					}
					// When the jaw stops piercing, this sets a 1.5 to 2 s cooldown, overwriting
					// the 2.5 to 3.5 s that bite() set when the bite began.
					if (!jawBite.isPiercing ()) {
						state = 1;
						timeTillNextBite = Time.timeSinceLevelLoad + Random.Range (1.5f, 2f);
					}
				}
			} else {
				// The 4-unit radius is scaled only by scale1D and is measured from the head, not
				// from the neck.
				if (Vector3.Distance (enemySearcherScript.getClosestDamagePointPosition (), head.position) < 4 * scale1D) {
					setJointStrengthAttack ();
					if (!headAnimator.GetCurrentAnimatorStateInfo (0).IsName ("HeadShake")) {
						headAnimator.Play ("HeadShake");
					}
				} else {
					setJointStrengthNormal ();
					if (!headAnimator.GetCurrentAnimatorStateInfo (0).IsName ("HeadIdle")) {
						headAnimator.Play ("HeadIdle");
					}
				}
			}
		} else {
			setJointStrengthNormal ();
			if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadIdle")) {
				headAnimator.Play ("HeadIdle");
			}
		}
	}

	/// <summary>
	/// Called on each tick the target is in reach. The first call after the cooldown starts a bite:
	/// it schedules the next one 2.5 to 3.5 s later, opens a 0.5 s pull window and plays HeadBite.
	/// Example: a bite at t=10 pulls until 10.5 and cannot restart before 12.5 to 13.5.
	/// </summary>
	private void bite(){
		if (Time.timeSinceLevelLoad > timeTillNextBite) {
			timeTillNextBite = Time.timeSinceLevelLoad + Random.Range (2.5f, 3.5f);
			timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
			headAnimator.Play("HeadBite");
		}
		if (timeToBiteUntil > Time.timeSinceLevelLoad) {
			setJointStrengthAttack();
			// The unit vector from headPullRef to the target, times pullForce and scale3D, is
			// applied at headPullRef, so the head is both pushed and turned toward the target.
			head.AddForceAtPosition (Vector3.Normalize(enemySearcherScript.getClosestDamagePointPosition () - headPullRef.position) * pullForce * scale3D, headPullRef.position);
		}
	}

	/// <summary>
	/// Wires each assigned component to the owning animalScript and enables it. Null slots are
	/// skipped, so a rig may fill any subset of the slots.
	/// </summary>
	protected override void activateExtra(){
		enemySearcherScript.setDetectionRange (animalScript.enemySearcher.getDetectionRange ());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive (true);

		if (inflicter1 != null) {
			inflicter1.animalScriptObject = animalScript.gameObject;
			// Multiplies the inflicter's existing multiplier by the weapon's own, so each
			// inflicter keeps its strength relative to the others.
			inflicter1.damageMultiplier = inflicter1.damageMultiplier * damageMultiplier;
			inflicter1.enabled = true;
		}

		if (inflicter2 != null) {
			inflicter2.animalScriptObject = animalScript.gameObject;
			inflicter2.damageMultiplier = inflicter2.damageMultiplier * damageMultiplier;
			inflicter2.enabled = true;
		}

		if (inflicter3 != null) {
			inflicter3.animalScriptObject = animalScript.gameObject;
			inflicter3.damageMultiplier = inflicter3.damageMultiplier * damageMultiplier;
			inflicter3.enabled = true;
		}

		if (inflicter4 != null) {
			inflicter4.animalScriptObject = animalScript.gameObject;
			inflicter4.damageMultiplier = inflicter4.damageMultiplier * damageMultiplier;
			inflicter4.enabled = true;
		}

		if (inflicter5 != null) {
			inflicter5.animalScriptObject = animalScript.gameObject;
			inflicter5.damageMultiplier = inflicter5.damageMultiplier * damageMultiplier;
			inflicter5.enabled = true;
		}


		if (damageTaker1 != null) {
			// The processor reference is set before SetActive, so it is already in place when the
			// object becomes active.
			damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker1.gameObject.SetActive (true);
		}

		if (damageTaker2 != null) {
			damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker2.gameObject.SetActive (true);
		}

		if (damageTaker3 != null) {
			damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker3.gameObject.SetActive (true);
		}

		if (damageTaker4 != null) {
			damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker4.gameObject.SetActive (true);
		}

		if (damageTaker5 != null) {
			damageTaker5.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker5.gameObject.SetActive (true);
		}

		if (damageTaker6 != null) {
			damageTaker6.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker6.gameObject.SetActive (true);
		}

		if (damageTaker7 != null) {
			damageTaker7.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker7.gameObject.SetActive (true);
		}

		if (damageTaker8 != null) {
			damageTaker8.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker8.gameObject.SetActive (true);
		}

		if (damageTaker9 != null) {
			damageTaker9.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker9.gameObject.SetActive (true);
		}

		if (damageTaker10 != null) {
			damageTaker10.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker10.gameObject.SetActive (true);
		}

		if (damageTaker11 != null) {
			damageTaker11.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker11.gameObject.SetActive (true);
		}

		if (damageTaker12 != null) {
			damageTaker12.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker12.gameObject.SetActive (true);
		}

		if (damageTaker13 != null) {
			damageTaker13.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker13.gameObject.SetActive (true);
		}



		if (damagePoint1 != null) {
			// Registers extra damage points on the animal's info.
			animalScript.animalInfo.addDamagePoint (damagePoint1);
		}

		if (damagePoint2 != null) {
			animalScript.animalInfo.addDamagePoint (damagePoint2);
		}

		if (damagePoint3 != null) {
			animalScript.animalInfo.addDamagePoint (damagePoint3);
		}

		if (damagePoint4 != null) {
			animalScript.animalInfo.addDamagePoint (damagePoint4);
		}

		if (damagePoint5 != null) {
			animalScript.animalInfo.addDamagePoint (damagePoint5);
		}




		if (delRef1 != null) {
			// The delRef objects are destroyed outright on activation.
			Destroy (delRef1);
		}
		if (delRef2 != null) {
			Destroy (delRef2);
		}
		if (delRef3 != null) {
			Destroy (delRef3);
		}
		if (delRef4 != null) {
			Destroy (delRef4);
		}
		if (delRef5 != null) {
			Destroy (delRef5);
		}

		if (jawBite != null) {
			// The jaw's damage per second is scaled by the same multiplier; bloodSplash is wired
			// only when jawBite is assigned.
			jawBite.damagePerSecond = jawBite.damagePerSecond * damageMultiplier;
			jawBite.animalScriptObject = animalScript.gameObject;
			jawBite.gameObject.SetActive (true);
			bloodSplash.animal = animalScript.transform;
		}
	}

	/// <summary>
	/// Tears the weapon down. Unity defers Destroy to the end of the frame, so the rest of the
	/// method still runs after Destroy(this). Inflicters lose their tag and component, damage-taker
	/// objects are removed whole, masses drop to a twentieth and the neck and head joints go to the
	/// limp preset.
	/// </summary>
	public override void deactivate (bool detach){
		Destroy (this);
		Destroy (enemySearcherScript);
		Destroy (quadripedHeadAngleCopy);

		if (inflicter1 != null) {
			// The tag is cleared because the GameObject survives once the component is removed.
			inflicter1.transform.tag = "Untagged";
			Destroy (inflicter1);
		}

		if (inflicter2 != null) {
			inflicter2.transform.tag = "Untagged";
			Destroy (inflicter2);
		}

		if (inflicter3 != null) {
			inflicter3.transform.tag = "Untagged";
			Destroy (inflicter3);
		}

		if (inflicter4 != null) {
			inflicter4.transform.tag = "Untagged";
			Destroy (inflicter4);
		}

		if (inflicter5 != null) {
			inflicter5.transform.tag = "Untagged";
			Destroy (inflicter5);
		}



		if (damageTaker1 != null) {
			Destroy (damageTaker1.gameObject);
		}

		if (damageTaker2 != null) {
			Destroy (damageTaker2.gameObject);
		}

		if (damageTaker3 != null) {
			Destroy (damageTaker3.gameObject);
		}

		if (damageTaker4 != null) {
			Destroy (damageTaker4.gameObject);
		}

		if (damageTaker5 != null) {
			Destroy (damageTaker5.gameObject);
		}

		if (damageTaker6 != null) {
			Destroy (damageTaker6.gameObject);
		}

		if (damageTaker7 != null) {
			Destroy (damageTaker7.gameObject);
		}

		if (damageTaker8 != null) {
			Destroy (damageTaker8.gameObject);
		}

		if (damageTaker9 != null) {
			Destroy (damageTaker9.gameObject);
		}

		if (damageTaker10 != null) {
			Destroy (damageTaker10.gameObject);
		}

		if (damageTaker11 != null) {
			Destroy (damageTaker11.gameObject);
		}

		if (damageTaker12 != null) {
			Destroy (damageTaker12.gameObject);
		}

		if (damageTaker13 != null) {
			Destroy (damageTaker13.gameObject);
		}



		// Example: a neck whose mass is 24 after Start's scaling becomes 1.2.
		neck.mass = neck.mass / 20;
		head.mass = head.mass / 20;

		if (neck1 != null) {
			neck1.mass = neck1.mass / 20;
		}
		if (neck2 != null) {
			neck2.mass = neck2.mass / 20;
		}
		if (neck3 != null) {
			neck3.mass = neck3.mass / 20;
		}
		if (neck4 != null) {
			neck4.mass = neck4.mass / 20;
		}
		if (jaw != null) {
			jaw.mass = jaw.mass / 20;
		}

		setJointStrengthDead ();

		// Each optional joint is destroyed only when its matching rigidbody is assigned.
		if (detachBones) {
			neck.transform.parent = animalScript.transform;
			head.transform.parent = animalScript.transform;

			Destroy (jointNeck);
			Destroy (jointHead);

			if (neck1 != null) {
				Destroy (jointNeck1);
				neck1.transform.parent = animalScript.transform;
			}
			if (neck2 != null) {
				Destroy (jointNeck2);
				neck2.transform.parent = animalScript.transform;
			}
			if (neck3 != null) {
				Destroy (jointNeck3);
				neck3.transform.parent = animalScript.transform;
			}
			if (neck4 != null) {
				Destroy (jointNeck4);
				neck4.transform.parent = animalScript.transform;
			}
			if (jaw != null) {
				Destroy (jointJaw);
				jaw.transform.parent = animalScript.transform;
			}
		}

		// The jaw's whole GameObject is removed.
		if (jawBite != null) {
			Destroy (jawBite.gameObject);
		}
	}

	protected override void deactivateExtra(){
		
	}

	/// <summary>
	/// Plays one of five attack clips at the head, at most once every 3 to 4 s for each head and,
	/// through the shared static, at most once every 1 to 1.6 s across all heads. Example: head A
	/// sounds at t=5; head B cannot sound before 6 to 6.6, and A cannot sound again before 8 to 9.
	/// </summary>
	private void playAttackSound(){
		if (Time.timeSinceLevelLoad > nextTimeToSound && Time.timeSinceLevelLoad > nextTimeCanSound) {
			nextTimeToSound = Time.timeSinceLevelLoad + Random.Range (3f, 4f);
			nextTimeCanSound = Time.timeSinceLevelLoad + Random.Range (1f, 1.6f);
			Util.playOneOfFiveSounds (attackSound1, attackSound2, attackSound3, attackSound4, attackSound5, head.position, 1f, 0.8f);
		}
	}





	public override float getPrice(){
		return price;
	}

	/// <summary>
	/// The jaw keeps driveJaw both here and in the normal preset, so switching presets changes only
	/// the neck and head drives.
	/// </summary>
	private void setJointStrengthAttack(){
		jointNeck.angularXDrive = driveAttack;
		jointNeck.angularYZDrive = driveAttack;

		jointHead.angularXDrive = driveAttack;
		jointHead.angularYZDrive = driveAttack;

		if (jointNeck1 != null) {
			jointNeck1.angularXDrive = driveAttack;
			jointNeck1.angularYZDrive = driveAttack;
		}
		if (jointNeck2 != null) {
			jointNeck2.angularXDrive = driveAttack;
			jointNeck2.angularYZDrive = driveAttack;
		}
		if (jointNeck3 != null) {
			jointNeck3.angularXDrive = driveAttack;
			jointNeck3.angularYZDrive = driveAttack;
		}
		if (jointNeck4 != null) {
			jointNeck4.angularXDrive = driveAttack;
			jointNeck4.angularYZDrive = driveAttack;
		}

		if (jointJaw != null) {
			jointJaw.angularXDrive = driveJaw;
			jointJaw.angularYZDrive = driveJaw;
		}
	}

	private void setJointStrengthNormal(){
		jointNeck.angularXDrive = driveNormal;
		jointNeck.angularYZDrive = driveNormal;

		jointHead.angularXDrive = driveNormal;
		jointHead.angularYZDrive = driveNormal;

		if (jointNeck1 != null) {
			jointNeck1.angularXDrive = driveNormal;
			jointNeck1.angularYZDrive = driveNormal;
		}
		if (jointNeck2 != null) {
			jointNeck2.angularXDrive = driveNormal;
			jointNeck2.angularYZDrive = driveNormal;
		} 
		if (jointNeck3 != null) {
			jointNeck3.angularXDrive = driveNormal;
			jointNeck3.angularYZDrive = driveNormal;
		}
		if (jointNeck4 != null) {
			jointNeck4.angularXDrive = driveNormal;
			jointNeck4.angularYZDrive = driveNormal;
		}

		if (jointJaw != null) {
			jointJaw.angularXDrive = driveJaw;
			jointJaw.angularYZDrive = driveJaw;
		}
	}

	/// <summary>
	/// The jaw joint is not set here, so it keeps driveJaw after deactivation.
	/// </summary>
	private void setJointStrengthDead(){
		jointNeck.angularXDrive = driveDead;
		jointNeck.angularYZDrive = driveDead;

		jointHead.angularXDrive = driveDead;
		jointHead.angularYZDrive = driveDead;

		if (jointNeck1 != null) {
			jointNeck1.angularXDrive = driveDead;
			jointNeck1.angularYZDrive = driveDead;
		}
		if (jointNeck2 != null) {
			jointNeck2.angularXDrive = driveDead;
			jointNeck2.angularYZDrive = driveDead;
		}
		if (jointNeck3 != null) {
			jointNeck3.angularXDrive = driveDead;
			jointNeck3.angularYZDrive = driveDead;
		}
		if (jointNeck4 != null) {
			jointNeck4.angularXDrive = driveDead;
			jointNeck4.angularYZDrive = driveDead;
		}
	}

	/// <summary>
	/// Only neck and head are registered with the animal's rigidbody controller; the optional neck
	/// bones and the jaw are not.
	/// </summary>
	public override void earlyInit(){
		animalScript.rigidBodyControlScript.addRigidBody (neck);
		animalScript.rigidBodyControlScript.addRigidBody (head);
	}

	/// <summary>
	/// Swaps this weapon in the animal's rigidbody controller for one described by a new
	/// AttachedWeaponInfo, then resets damageMultiplier to 1.
	/// </summary>
	protected override void onDestroyImp(){
		animalScript.rigidBodyControlScript.replaceWeapon (this, new AttachedWeaponInfo(4194, 1, 1, new Vector3 (), new Quaternion (), 1));
		damageMultiplier = 1;
	}
}
