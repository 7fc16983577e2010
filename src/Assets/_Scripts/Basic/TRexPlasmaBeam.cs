/*
 * Drives a physically simulated neck, head and jaw that hunt the closest enemy, bite it, crush
 * small seized prey or shake large prey, and fire a timed raycast plasma beam. Start scales masses
 * and joint drives by the object's scale, activateExtra wires the helper components to the owning
 * animal, and deactivate tears them down and lets the joints go limp. Each call to process moves
 * two independent state machines: state drives head behaviour and beamState drives the beam.
 * Timers are absolute Time.timeSinceLevelLoad stamps, and the static PlasmaBeam.activeBeamSounds
 * counter is shared by every beam to cap how many beam loops play at once.
 */
using UnityEngine;

public class TRexPlasmaBeam : IAttachedWeapon {
	public EnemySearcher enemySearcherScript;
	public TheropodHeadAngleCopy theropodHeadAngleCopy;
	public GameObject crunchBloodExplosionPrefab;
	public AudioClip crushSound;
	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	public AudioClip attackSound4;
	public AudioClip attackSound5;
	public Transform headTwistPos;
	public Transform headPullPos1;
	public Transform headPullPos2;
	public Transform headPullRef;
	public Animator headAnimator;
	public ConfigurableJoint jointNeck1;
	public ConfigurableJoint jointNeck2;
	public ConfigurableJoint jointHead;
	public ConfigurableJoint jointJaw;
	public Rigidbody neck1;
	public Rigidbody neck2;
	public Rigidbody head;
	public Rigidbody jaw;
	public DamageInflicter inflicter1;
	public DamageInflicter inflicter2;
	public DamageInflicter inflicter3;
	public DamageInflicter inflicter4;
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
	public GameObject damagePoint1;
	public GameObject damagePoint2;
	public GameObject damagePoint3;
	public BloodSplash bloodSplash;

	//REMOVING
	public GameObject delRef1;
	public GameObject delRef2;
	public GameObject delRef3;
	public GameObject delRef4;
	public float positionSpring;
	public float positionDamper;
	public float twistForce;
	public float pullToLookForce;
	public float pullToBiteForce;
	/// <summary>
	/// Bite range in unscaled units; process multiplies it by scale1D before comparing.
	/// </summary>
	public float distanceToBite;
	/// <summary>
	/// Used twice in the crush test: prey mass must be under neck2.mass times this factor, and prey
	/// initial health must be under jaw damage per second times this factor.
	/// </summary>
	public float multipleForCrush;
	public float price;
	public ClawHook jawBite;

	//private
	private float scale1D;
	/// <summary>
	/// Cube of the scale, because mass grows with volume. A scale of 1.5 gives 3.375, which
	/// multiplies masses, spring and damper values and every applied force.
	/// </summary>
	private float scale3D;
	private JointDrive driveNormal;
	private JointDrive driveJaw;
	private JointDrive driveDead;

	public LayerMask hitLayer;
	public AudioClip beamStartSound;
	public AudioSourceWrapper beamSound;
	public ParticleSystem beamSmoke;
	public Transform beamInitDir;
	public Transform beamTargetDir;
	public Transform beamStart;
	public Transform beamEnd;
	public Transform beam;
	public GameObject beamMesh;
	public PlasmaBeamEffect plasmaBeamEffectScript;

	/// <summary>
	/// Absolute time before which no new shot may start. Activation sets it, a new shot sets it,
	/// and stopBeam sets it again.
	/// </summary>
	private float nextTimeToShoot;
	private float timeToShootFor;
	/// <summary>
	/// Keeps shootBeam and stopBeam from toggling mesh, smoke and sound twice.
	/// </summary>
	private bool isShootingBeam;
	private RaycastHit hit;
	private float distace;
	private float timeInState;
	private float nextTimeToSound;
	/// <summary>
	/// Static, so every instance shares it and attack roars from all of them are spaced at least 1
	/// to 1.6 seconds apart.
	/// </summary>
	static private float nextTimeCanSound;
	private float timeTillNextBite;
	/// <summary>
	/// End of the 0.5 second window in which bite keeps pushing the head.
	/// </summary>
	private float timeToBiteUntil;

	/// <summary>
	/// beamState 1 means idle and 2 means firing. state 1 tracks, bites and shoots, 2 crushes and 3
	/// shakes prey too big to crush. attackState is the sub-step inside states 2 and 3.
	/// </summary>
	private int beamState = 1;
	private int state = 1;
	private int attackState = 1;
	/// <summary>
	/// Last crossfaded animation, so playHeadAnimation does not restart a clip that is already
	/// playing.
	/// </summary>
	private string headAnimation = "";

	private void Start () {
		// parentRigidBody comes from the base class and anchors the first neck joint to the
		// carrying body.
		jointNeck1.connectedBody = parentRigidBody;
		scale1D = this.transform.lossyScale.x;
		scale3D = this.transform.lossyScale.x * this.transform.lossyScale.x * this.transform.lossyScale.x;

		//Scale masses
		neck1.mass = neck1.mass * scale3D;
		neck2.mass = neck2.mass * scale3D;
		head.mass = head.mass * scale3D;
		jaw.mass = jaw.mass * scale3D;

		//Joint Setup
		driveDead = new JointDrive ();
		// All three drives share this force cap; only spring and damper differ.
		driveDead.maximumForce = 10f * 1000000f;
		driveDead.positionSpring = 5f;
		driveDead.positionDamper = 1f;

		driveNormal = new JointDrive ();
		driveNormal.maximumForce = 10f * 1000000f;
		driveNormal.positionSpring = this.positionSpring * scale3D;
		driveNormal.positionDamper = this.positionDamper * scale3D;

		driveJaw = new JointDrive ();
		driveJaw.maximumForce = 10f * 1000000f;
		// The jaw gets twice the normal spring and a quarter of the normal damper.
		driveJaw.positionSpring = this.positionSpring * scale3D*2f;
		driveJaw.positionDamper = (this.positionDamper * scale3D)/4;

		setJointStrengthNormal();
	}

	protected override void process() {
		//Client &&  Unit activated
		if (enemySearcherScript.getClosestEnemy () != null) {
			playAttackSound ();

			if (state == 1) {
				// Leaves the beam pose or the shake pose once the beam is idle or the shake is
				// over.
				if (beamState == 1 && headAnimation == "HeadShootBeam") {
					playHeadAnimation ("HeadIdle", 0.4f);
				} else if (headAnimation == "HeadShake") {
					playHeadAnimation ("HeadIdle", 0.4f);
				}

				//PULL TO LOOK
				Vector3 toLook = Vector3.Normalize(getTargetPoint () - headPullRef.position) * pullToLookForce * scale3D;
				head.AddForceAtPosition (
					toLook,
					(headPullPos1.position + headPullPos2.position) / 2f);
				neck1.AddForceAtPosition (
					-toLook,
					neck1.position);
				
				// Measured to the closest damage point, not to the aim point getTargetPoint
				// returns.
				distace = Vector3.Distance (enemySearcherScript.getClosestDamagePointPosition (), headPullRef.position);
				//TWIST HEAD
				rotateTowardsEnemy ();
				//START SHOOTING
				if (distace < 45 && Time.timeSinceLevelLoad > nextTimeToShoot) {
					// stopBeam later overwrites this. A shot at 10 s lasting 1.8 s stops at 11.8
					// s, and stopBeam then sets the next shot to 11.8 + 2.4 to 3 s.
					nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand (5f, 6f);
					timeToShootFor = Util.rand (1.5f, 2f);
					playHeadAnimation ("HeadShootBeam", 0.1f);
					shootBeam ();
					beamState = 2;
				} else if (distace < distanceToBite * scale1D && beamState == 1) {
					//BITE
					bite ();
				}

				// A grip found here always leaves state 1. Both branches reset the timer and
				// sub-step so the next state starts clean.
				if (jawBite.isPiercing ()) {
					//CRUSH
					if (jawBite.getPiercedAnimalMass () < neck2.mass * multipleForCrush
						&& jawBite.getPiercedAnimalScript ().damageProcessorScript.getActualInitHealth () < jawBite.damagePerSecond * multipleForCrush) {
						timeInState = 0f;
						attackState = 1;
						state=2;
					}
					//Cant CRUSH
					else {
						timeInState = 0f;
						attackState = 1;
						state=3;
					}
				}
			}
			// *********************** CRUSH *****************************
			else if (state == 2) {
				timeInState += Time.deltaTime;

				if (jawBite.isPiercing ()) {
					// Sub-steps run in order: the crush animation starts, a 0.6 s pause ends with
					// the crush sound, and the head is twisted until 0.75 s, when the prey is
					// killed.
					if (attackState == 1) {
						//Play animation crush
						playHeadAnimation ("HeadCrush", 0.2f);
						attackState = 2;
					} else if (attackState == 2) {
						//DELAY
						if (timeInState > 0.6f) {
							AudioManager.addAudioJob (new AudioJob (crushSound, headPullRef.position, 0.5f, 0.8f));
							attackState = 3;
						}
					} else if (attackState == 3) {
						//TWIST TO SIDE
						head.AddForceAtPosition (
							headTwistPos.forward * twistForce * scale3D,
							headTwistPos.position);
						//KILL ANIMAL and SPAWN BLOOD
						if (timeInState > 0.75f) {
							if (GameSettings.isGoreOn ()) {
								GameObject temp = (GameObject)Instantiate (
									crunchBloodExplosionPrefab, 
									jawBite.getPiercedRigidBody ().position, Quaternion.identity);
								temp.GetComponent<BloodSingleExplosion> ().bloodType = jawBite.getPiercedAnimalScript ().getDamageProcessor ().getBloodType ();
								// The blood effect is parented to the owning animal's transform.
								temp.transform.parent = animalScript.transform;
							}
							// State returns to 1, and attackState is reset when a new grip is
							// found.
							jawBite.getPiercedAnimalScript ().kill ();
							state = 1;
						}
					}
				}
				//Lost the grip, back to normal
				else {
					// Losing the grip at any sub-step abandons the crush without killing.
					state = 1;
				}
			}
			// *********************** CANT PICK UP ANIMAL *****************************
			else if (state == 3) {
				// While the grip holds, the head shakes and then fires whenever the cooldown
				// allows. The state stays 3 until the grip is lost.
				if (jawBite.isPiercing ()) {
					if (attackState == 1) {
						playHeadAnimation ("HeadShake", 0.2f);
						attackState=2;
					}
					//Do something else
					else if (attackState == 2
						&& Time.timeSinceLevelLoad > nextTimeToShoot) {
						//And then SHOOT SHOOT SHOOT!!!
						nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand (5f, 6f);
						timeToShootFor = Util.rand (1.5f, 2f);
						shootBeam ();
						beamState = 2;
					}
				}
				//What could he do when he cant shock his prey?
				else {
					state = 1;
				}
			}
		} 
		//Client == null => ALL OK?  PEACE!
		else {
			// The idle pose is skipped while a beam is still firing, so the beam pose is kept
			// until it ends.
			if (beamState == 1) {
				playHeadAnimation ("HeadIdle", 0.4f);
			}
		}

		//DO SOMETHING WITH THE BEAM
		if (beamState == 1) {
			//Do nothing
		} 
		//Shooting beam
		else if (beamState == 2) {
			// Called on every pass while firing. The loop restarts if it ended, as long as fewer
			// than three beam sounds are counted.
			playBeamSound ();

			// The beam length is capped at 100 units. It ends at the first hitLayer hit, or at
			// full length when nothing is hit.
			if (Physics.Raycast (beamStart.position, beamStart.forward, out hit, 100, 
					(int)hitLayer)) {
				beamEnd.position = hit.point;
			} else {
				beamEnd.position = beamStart.position + beamStart.forward * 100f;
			}

			//Count down
			timeToShootFor -= Time.deltaTime;
			// Losing the enemy cuts the remaining time to 0.7 s, so 1.2 s left becomes 0.7 s;
			// shorter remaining times are left alone.
			if (enemySearcherScript.getClosestEnemy () == null && timeToShootFor > 0.71f) {
				timeToShootFor = 0.7f;
			}
				
			//STOP SHOOTING
			if (timeToShootFor < 0f) {
				stopBeam ();
				beamState = 1;
			}
		}
	}

	/// <summary>
	/// Ignores repeated requests for the current clip, so per-pass calls do not restart the
	/// crossfade.
	/// </summary>
	private void playHeadAnimation(string animation, float phade) {
		if (headAnimation != animation) {
			headAnimation = animation;
			headAnimator.CrossFade(animation, phade);
		}
	}

	private void playAttackSound() {
		// Two timers gate the roar: a per-instance 3 to 4 s gap, and the shared static 1 to 1.6 s
		// gap across all instances.
		if (Time.timeSinceLevelLoad > nextTimeToSound && Time.timeSinceLevelLoad > nextTimeCanSound) {
			nextTimeToSound = Time.timeSinceLevelLoad + Random.Range (3f, 4f);
			nextTimeCanSound = Time.timeSinceLevelLoad + Random.Range (1f, 1.6f);

			Util.playOneOfFiveSounds (
				attackSound1, attackSound2, attackSound3, attackSound4, attackSound5,
				head.position, 0.5f, 0.8f);
		}
	}

	/// <summary>
	/// Called on every pass while in range. A new bite starts at most every 1.3 to 1.5 s, and force
	/// is applied for 0.5 s after each start, but only while bite keeps being called.
	/// </summary>
	private void bite() {
		if (Time.timeSinceLevelLoad > timeTillNextBite) {
			timeTillNextBite = Time.timeSinceLevelLoad + Random.Range (1.3f, 1.5f);
			timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
			playHeadAnimation ("HeadBite", 0.1f);
		}

		//Add bite force
		if (timeToBiteUntil > Time.timeSinceLevelLoad) {
			// Aims at the closest damage point, using a counter-force on neck1 as in the look
			// pull.
			Vector3 toDamage = Vector3.Normalize(enemySearcherScript.getClosestDamagePointPosition () - headPullRef.position) * 
				pullToBiteForce * scale3D;
			head.AddForceAtPosition (
				toDamage,
				(headPullPos1.position + headPullPos2.position) / 2f);
			neck1.AddForceAtPosition (
				-toDamage,
				neck1.position);
		}
	}

	/// <summary>
	/// Runs when the weapon is attached. The detection range is copied from the owner's searcher,
	/// and every helper gets the owner's object before it is enabled.
	/// </summary>
	protected override void activateExtra () {
		enemySearcherScript.setDetectionRange (animalScript.enemySearcher.getDetectionRange ());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive (true);

		//INFLICTERS ACTIVATION
		if (inflicter1 != null) {
			inflicter1.animalScriptObject = animalScript.gameObject;
			// Multiplies the inflicter's current value by this weapon's multiplier.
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
		//DAMAGE TAKERS ACTIVATION
		if (damageTaker1 != null) {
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

		//DAMAGE POINTS ACTIVATION
		animalScript.animalInfo.addDamagePoint (damagePoint1);
		animalScript.animalInfo.addDamagePoint (damagePoint2);
		animalScript.animalInfo.addDamagePoint (damagePoint3);

		//REMOVING
		Destroy (delRef1);
		Destroy (delRef2);
		Destroy (delRef3);
		Destroy (delRef4);

		//CLIPPER
		jawBite.damagePerSecond = jawBite.damagePerSecond * damageMultiplier;
		jawBite.animalScriptObject = animalScript.gameObject;
		jawBite.gameObject.SetActive (true);

		bloodSplash.animal = animalScript.transform;

		// The first shot can come 0 to 0.5 s after activation.
		nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand (0f, 0.5f);

		//REset the sound counter!!!!
		PlasmaBeam.activeBeamSounds = 0;
	}

	/// <summary>
	/// Unity's Destroy is deferred to the end of the frame, so destroying this component first
	/// still lets the rest of the method run.
	/// </summary>
	public override void deactivate(bool detach) {
		//Destroy scripts first
		Destroy (this);

		Destroy (enemySearcherScript);
		Destroy (jawBite);
		Destroy (theropodHeadAngleCopy);
		Destroy (beamMesh);

		//INFLICTERS
		if (inflicter1 != null) {
			// Each inflicter's tag is cleared before the component is removed; its GameObject
			// stays.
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
		//DAMAGE TAKERS
		if (damageTaker1 != null) {
			// Damage takers are removed along with their whole GameObject.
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
		//RETURN THE MASS
		neck1.mass = neck1.mass / 20f;
		neck2.mass = neck2.mass / 20f;
		head.mass = head.mass / 20f;
		jaw.mass = jaw.mass / 20f;
		//FLEKSI
		setJointStrengthDead ();
		//STOP THE BEAM
		stopBeam ();
	}

	protected override void deactivateExtra () {

	}

	public override float getPrice () {
		return price;
	}

	// ------------------------------------------------ SET JOINT STRENGTH NORMAL
	private void setJointStrengthNormal() {
		jointNeck1.angularXDrive = driveNormal;
		jointNeck1.angularYZDrive = driveNormal;
		jointNeck2.angularXDrive = driveNormal;
		jointNeck2.angularYZDrive = driveNormal;
		jointHead.angularXDrive = driveNormal;
		jointHead.angularYZDrive = driveNormal;
		jointJaw.angularXDrive = driveJaw;
		jointJaw.angularYZDrive = driveJaw;
	}

	// ------------------------------------------------ SET JOINT STRENGTH DEAD
	private void setJointStrengthDead() {
		jointNeck1.angularXDrive = driveDead;
		jointNeck1.angularYZDrive = driveDead;
		jointNeck2.angularXDrive = driveDead;
		jointNeck2.angularYZDrive = driveDead;
		jointHead.angularXDrive = driveDead;
		jointHead.angularYZDrive = driveDead;
		jointJaw.angularXDrive = driveDead;
		jointJaw.angularYZDrive = driveDead;
	}

	public override void earlyInit() {
		// Registers the four chain bodies with the owner's rigid body control before activation.
		animalScript.rigidBodyControlScript.addRigidBody (neck1);
		animalScript.rigidBodyControlScript.addRigidBody (neck2);
		animalScript.rigidBodyControlScript.addRigidBody (head);
		animalScript.rigidBodyControlScript.addRigidBody (jaw);
	}

	protected override void onDestroyImp() {
		// Replaces this weapon with a PLASMA_BEAM entry and resets damageMultiplier to 1.
		animalScript.rigidBodyControlScript.replaceWeapon (
			this, 
			new AttachedWeaponInfo (WeaponType.PLASMA_BEAM, 1, 1, new Vector3 (), new Quaternion (), 1));
		damageMultiplier = 1f;
	}

	/// <summary>
	/// Enemies under 60 mass are aimed at their midpoint, and larger ones at their closest damage
	/// point. There must be a closest enemy.
	/// </summary>
	private Vector3 getTargetPoint() {
		//Attack midpoint if enemy is small
		if (enemySearcherScript.getClosestEnemy ().getAnimalScript ().getAnimalMass () < 60f) {
			return enemySearcherScript.getClosestEnemyMidPointPosition ();
		} 
		//Attack damage points of large enemies
		else {
			return enemySearcherScript.getClosestDamagePointPosition ();
		}
	}

	private void playBeamSound() {
		// Counts up only when a sound actually starts, and stops at three concurrent loops.
		if (!beamSound.isPlaying () && PlasmaBeam.activeBeamSounds < 3) {
			//Less sounds at the same time!
			PlasmaBeam.activeBeamSounds++;
			beamSound.play ();
		}
	}

	private void stopBeamSound() {
		// Counts down only if the sound is still playing.
		if (beamSound.isPlaying ()) {
			//Less sounds at the same time!
			PlasmaBeam.activeBeamSounds--;
			beamSound.stop ();
		}
	}

	private void shootBeam() {
		// Mesh, effect script, smoke and looping sound are switched on together, and the one-shot
		// start sound is played as well.
		if (!isShootingBeam) {
			isShootingBeam = true;
			beamMesh.SetActive (true);
			plasmaBeamEffectScript.enabled = true;
			beamSmoke.Play ();
			//Play sound
			playBeamSound();
			Util.playSound (beamStartSound,
				transform.position, 1f, 0.8f, "PlasmaBeamStartSound", 0.1f);
		}
	}

	private void stopBeam() {
		if (isShootingBeam) {
			isShootingBeam = false;
			beamMesh.SetActive (false);
			plasmaBeamEffectScript.enabled = false;
			beamSmoke.Stop ();
			//Stop sound
			stopBeamSound();
			//And rechage
			nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand (2.4f, 3f);
		}
	}

	/// <summary>
	/// Runs only in state 1. The aim is clamped to within 0.2 rad of beamInitDir, so a target 0.5
	/// rad off still yields 0.2 rad. The beam then turns toward that aim at 2 rad per second.
	/// </summary>
	private void rotateTowardsEnemy() {
		//Calculate turn of the beam initiation spot
		Vector3 tempVector = Vector3.RotateTowards (
			beamInitDir.forward, 
			(getTargetPoint () - beamInitDir.position), 
			0.2f, 
			0f);
		beamTargetDir.rotation = Quaternion.LookRotation (tempVector);
		//And calculate turning of the beam
		tempVector = Vector3.RotateTowards (
			beam.forward,
			beamTargetDir.forward,
			2f * Time.deltaTime,
			0f);
		beam.rotation = Quaternion.LookRotation (tempVector);
	}
}
