/*
 * Drives a physics-simulated head mounted on an animal. While the enemy searcher reports a target,
 * process pulls the head toward it with forces and starts timed bites when it is close. Once the
 * jaw pierces prey, a small state machine either crushes and kills small prey or shakes larger
 * prey. Start scales masses and joint drives by the mount's size. earlyInit, activateExtra and
 * deactivate hook the bones, damage dealers, damage takers and jaw into the owning animal, and
 * later tear them down and leave the neck limp.
 */
using UnityEngine;

public class TheropodHead : IAttachedWeapon

{
	public EnemySearcher enemySearcherScript;
	public TheropodHeadAngleCopy theropodHeadAngleCopy;
	public GameObject crunchBloodExplosionPrefab;
	public AudioClip crushSound;
	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	public AudioClip attackSound4;
	public AudioClip attackSound5;
	public AudioClip biteAttackSound1;
	public AudioClip biteAttackSound2;
	public AudioClip biteAttackSound3;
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
	public ClawHook jawBite;
	public bool detachBones;
	public GameObject delRef1;
	public GameObject delRef2;
	public GameObject delRef3;
	public GameObject delRef4;
	public float positionSpring;
	public float positionDamper;
	public float twistForce;
	public float pullToLookForce;
	public float pullToBiteForce;
	public float distanceToBite;
	public float multipleForCrush;
	public float price;
	/// <summary>
	/// Main state: 1 tracks and bites, 2 crushes pierced prey, 3 shakes pierced prey. attackState
	/// counts sub-steps inside states 2 and 3 and is reset to 1 on each entry.
	/// </summary>
	private int state = 1;
	private int attackState = 1;
	/// <summary>
	/// scale1D scales distances. scale3D, the cube of the x scale, scales masses and forces, so a
	/// scale of 2 gives 8 times the mass and 8 times the drive strength.
	/// </summary>
	private float scale1D;
	private float scale3D;
	private JointDrive driveNormal;
	private JointDrive driveJaw;
	private JointDrive driveDead;
	/// <summary>
	/// Seconds spent in state 2. It times the crush sound at 0.6 s and the kill at 0.75 s, and is
	/// reset on entering states 2 and 3.
	/// </summary>
	private float timeInState = 0F;
	private float nextTimeToSound = 0F;
	/// <summary>
	/// Static, so this cooldown is shared by every TheropodHead and keeps several heads from
	/// starting attack sounds close together.
	/// </summary>
	private static float nextTimeCanSound = 0F;
	/// <summary>
	/// timeTillNextBite gates when a new bite may start. timeToBiteUntil ends the lunge force 0.5 s
	/// after each bite starts.
	/// </summary>
	private float timeTillNextBite = 0F;
	private float timeToBiteUntil = 0F;

	void Start()
	{
		// Ties the neck's root joint to the body this weapon is mounted on.
		jointNeck1.connectedBody = parentRigidBody;
		scale1D = transform.lossyScale.x;
		scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
		neck1.mass *= scale3D;
		neck2.mass *= scale3D;
		head.mass *= scale3D;
		jaw.mass *= scale3D;
		// Every drive uses a huge force cap, so the spring and damper alone set joint stiffness.
		// The dead drive is fixed and unscaled so the neck goes limp after deactivate.
		driveDead = new JointDrive ();
		driveDead.maximumForce = 1000000000;
		driveDead.positionSpring = 5;
		driveDead.positionDamper = 1;
		driveNormal = new JointDrive ();
		driveNormal.maximumForce = 1000000000;
		driveNormal.positionSpring = positionSpring * scale3D;
		driveNormal.positionDamper = positionDamper * scale3D;
		// The jaw gets twice the spring and a quarter of the damper. With positionSpring 100,
		// positionDamper 10 and scale 2, the neck drive is 800/80 and the jaw drive 1600/20.
		driveJaw = new JointDrive ();
		driveJaw.maximumForce = 1000000000;
		driveJaw.positionSpring = positionSpring * scale3D * 2;
		driveJaw.positionDamper = positionDamper * scale3D / 4;
		setJointStrengthNormal ();

	}

	protected override void process()
	{

		// With no target the whole state machine is skipped and the head is returned to its idle
		// animation.
		if (enemySearcherScript.getClosestEnemy () != null)
		{
			playAttackSound ();
		if (state == 1)
		{
			// A leftover shake animation from state 3 is cut back to idle once the head is
			// tracking again.
			if (headAnimator.GetCurrentAnimatorStateInfo (0).IsName ("HeadShake")) {
				headAnimator.Play ("HeadIdle");
			}

			// The direction is normalised, so pull strength depends only on pullToLookForce and
			// scale, not on distance. The equal and opposite force on neck1 bends the neck toward
			// the target while adding no net force to the body.
			Vector3 pull = Vector3.Normalize (enemySearcherScript.getClosestDamagePointPosition () - headPullRef.position) * pullToLookForce * scale3D;
			head.AddForceAtPosition (pull, headPullPos1.position);
			neck1.AddForceAtPosition (-pull, neck1.position);

			// bite runs every tick while in range; it decides itself when a new bite starts.
			if (Vector3.Distance (enemySearcherScript.getClosestDamagePointPosition (), headPullRef.position) < distanceToBite * scale1D) {
				bite ();
			}

			if (jawBite.isPiercing ())
			{
				// Only small, weak prey is crushed. With neck2.mass 10, multipleForCrush 3 and
				// damagePerSecond 20, prey under 30 mass with initial health under 60 is crushed;
				// failing either test leads to a shake.
				if(jawBite.getPiercedAnimalMass() < neck2.mass * multipleForCrush &&
					jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < jawBite.damagePerSecond * multipleForCrush)
				{
					timeInState = 0;
					attackState = 1;
					state = 2;
					return;
				}
				else
				{
					timeInState = 0;
					attackState = 1;
					state = 3;
					return;
				}
			}
		} 
		else if (state == 2)
		{
			// attackState steps from 1 to 3: start the crush animation, play the crush sound after
			// 0.6 s, then twist the head each tick until the kill at 0.75 s. Losing the grip at
			// any point returns to state 1.
			timeInState += Time.deltaTime;
			if (jawBite.isPiercing ()) {
				if (attackState == 1) {
					headAnimator.CrossFade ("HeadCrush",0.1f);
					attackState = 2;
					return;
				}
				else if (attackState == 2) {
					if (timeInState > 0.6f) {
						AudioManager.addAudioJob (new AudioJob (crushSound, headPullRef.position, 0.5f, 0.8f));
						attackState = 3;
						return;
					}
				}
				else if (attackState == 3) {
					head.AddForceAtPosition (headTwistPos.forward * twistForce * scale3D, headTwistPos.position);
					if (timeInState > 0.75f) {
						// The blood burst is only spawned with gore on; it takes the prey's blood
						// type and is parented to the attacking animal. The kill happens either
						// way.
						if (GameSettings.isGoreOn ()) {
							GameObject explosion = Instantiate (crunchBloodExplosionPrefab, jawBite.getPiercedRigidBody ().position, Quaternion.identity) as GameObject;
							explosion.GetComponent<BloodSingleExplosion> ().bloodType = 
								jawBite.getPiercedAnimalScript ().getDamageProcessor ().getBloodType ();
							explosion.transform.parent = animalScript.transform;
						}
						jawBite.getPiercedAnimalScript ().kill ();
						state = 1;
						return;
					}
				}
			}
			else
			{
				state = 1;
				return;
			}
		} 
		else if (state == 3)
		{
			// The shake animation is started only once. After that the state just waits until the
			// jaw lets go, then returns to tracking.
			if (jawBite.isPiercing ()) {
				if (attackState == 1) {
					headAnimator.CrossFade ("HeadShake",0.1f);
					attackState = 2;
					return;
				}
			}
			else
			{
				state = 1;
				return;
			}
		}
		}
		else if(!headAnimator.GetCurrentAnimatorStateInfo (0).IsName ("HeadIdle"))
		{
			// Plays only when the head is not already idle, so the idle animation is not restarted
			// every tick.
			headAnimator.Play ("HeadIdle");
		}
	}

	void playAttackSound()
	{
		// A sound needs both this head's 3 to 4 s cooldown and the shared 1 to 1.6 s cooldown to
		// have passed; each play resets both.
		if (Time.timeSinceLevelLoad > nextTimeToSound && Time.timeSinceLevelLoad > nextTimeCanSound) {
			nextTimeToSound = Time.timeSinceLevelLoad + Random.Range (3f, 4f);
			nextTimeCanSound = Time.timeSinceLevelLoad + Random.Range (1f, 1.6f);
			Util.playOneOfFiveSounds (attackSound1, attackSound2, attackSound3, attackSound4, attackSound5, head.position, 0.5f, 0.8f);
		}
	}

	void bite()
	{
		// A new bite starts at most every 1.3 to 1.5 s. It plays the bite animation and, if the
		// first bite clip is set, one of three bite sounds.
		if (Time.timeSinceLevelLoad > timeTillNextBite) {
			timeTillNextBite = Time.timeSinceLevelLoad + Random.Range (1.3f, 1.5f);
			timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
			if (biteAttackSound1 != null)
				Util.playOneOfThreeSounds (biteAttackSound1, biteAttackSound2, biteAttackSound3, head.position, 0.5f, 0.8f);

			headAnimator.Play ("HeadBite");

		}

		// For 0.5 s after a bite starts, the head lunges with pullToBiteForce. The force is
		// applied midway between the two pull points and balanced by an opposite force on neck1.
		if (timeToBiteUntil > Time.timeSinceLevelLoad) {
			Vector3 pull = Vector3.Normalize (enemySearcherScript.getClosestDamagePointPosition () - headPullRef.position) * pullToBiteForce * scale3D;
			head.AddForceAtPosition (pull, (headPullPos1.position + headPullPos2.position) / 2);
			neck1.AddForceAtPosition (-pull, neck1.position);
		}

	}

	/// <summary>
	/// Links the part to the owning animal. The searcher takes the animal's detection range. Each
	/// present inflicter is tied to the animal and scaled by damageMultiplier. Each present taker
	/// reports to the animal's damage processor. The three damage points become targetable, and the
	/// delRef objects are destroyed.
	/// </summary>
	protected override void activateExtra()
	{
		enemySearcherScript.setDetectionRange (animalScript.enemySearcher.getDetectionRange ());
		enemySearcherScript.animalScriptObject = animalScript.gameObject;
		enemySearcherScript.gameObject.SetActive (true);
		if (inflicter1 != null) {
			inflicter1.animalScriptObject = animalScript.gameObject;
			inflicter1.damageMultiplier *= damageMultiplier;
			inflicter1.enabled = true;
		}
		if (inflicter2 != null) {
			inflicter2.animalScriptObject = animalScript.gameObject;
			inflicter2.damageMultiplier *= damageMultiplier;
			inflicter2.enabled = true;
		}
		if (inflicter3 != null) {
			inflicter3.animalScriptObject = animalScript.gameObject;
			inflicter3.damageMultiplier *= damageMultiplier;
			inflicter3.enabled = true;
		}
		if (inflicter4 != null) {
			inflicter4.animalScriptObject = animalScript.gameObject;
			inflicter4.damageMultiplier *= damageMultiplier;
			inflicter4.enabled = true;
		}
		if (damageTaker1 != null)
			damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker2 != null)
			damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker3 != null)
			damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker4 != null)
			damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker5 != null)
			damageTaker5.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker6 != null)
			damageTaker6.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker7 != null)
			damageTaker7.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker8 != null)
			damageTaker8.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker9 != null)
			damageTaker9.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker10 != null)
			damageTaker10.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		if (damageTaker1 != null)
			damageTaker1.gameObject.SetActive (true);
		if (damageTaker2 != null)
			damageTaker2.gameObject.SetActive (true);
		if (damageTaker3 != null)
			damageTaker3.gameObject.SetActive (true);
		if (damageTaker4 != null)
			damageTaker4.gameObject.SetActive (true);
		if (damageTaker5 != null)
			damageTaker5.gameObject.SetActive (true);
		if (damageTaker6 != null)
			damageTaker6.gameObject.SetActive (true);
		if (damageTaker7 != null)
			damageTaker7.gameObject.SetActive (true);
		if (damageTaker8 != null)
			damageTaker8.gameObject.SetActive (true);
		if (damageTaker9 != null)
			damageTaker9.gameObject.SetActive (true);
		if (damageTaker10 != null)
			damageTaker10.gameObject.SetActive (true);

		animalScript.animalInfo.addDamagePoint (damagePoint1);
		animalScript.animalInfo.addDamagePoint (damagePoint2);
		animalScript.animalInfo.addDamagePoint (damagePoint3);

		if (delRef1 != null)
			Destroy (delRef1);
		if (delRef2 != null)
			Destroy (delRef2);
		if (delRef3 != null)
			Destroy (delRef3);
		if (delRef4 != null)
			Destroy (delRef4);

		// The jaw's bite damage takes the same multiplier before the jaw is switched on.
		jawBite.damagePerSecond *= damageMultiplier;
		jawBite.animalScriptObject = animalScript.gameObject;
		jawBite.gameObject.SetActive (true);

		bloodSplash.animal = animalScript.transform;
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the rest of this method still runs after
	/// this component is destroyed. Inflicters lose their tag as well as their component, taker
	/// objects are removed entirely, masses drop to a twentieth, and all joints switch to the limp
	/// dead drive.
	/// </summary>
	public override void deactivate(bool detach)
	{
		
		Destroy (this);
		Destroy (enemySearcherScript);
		Destroy (jawBite);
		Destroy (theropodHeadAngleCopy);

		if (inflicter1 != null)
		{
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

		if (damageTaker1 != null)
			Destroy (damageTaker1.gameObject);
		if (damageTaker2 != null)
			Destroy (damageTaker2.gameObject);
		if (damageTaker3 != null)
			Destroy (damageTaker3.gameObject);
		if (damageTaker4 != null)
			Destroy (damageTaker4.gameObject);
		if (damageTaker5 != null)
			Destroy (damageTaker5.gameObject);
		if (damageTaker6 != null)
			Destroy (damageTaker6.gameObject);
		if (damageTaker7 != null)
			Destroy (damageTaker7.gameObject);
		if (damageTaker8 != null)
			Destroy (damageTaker8.gameObject);
		if (damageTaker9 != null)
			Destroy (damageTaker9.gameObject);
		if (damageTaker10 != null)
			Destroy (damageTaker10.gameObject);

		neck1.mass /= 20;
		neck2.mass /= 20;
		head.mass /= 20;
		jaw.mass /= 20;

		setJointStrengthDead ();
		// With detachBones, the bones are reparented to the animal and the two neck joints and the
		// head joint are removed so they fall free. jointJaw is kept, holding the jaw to the head.
		if (detachBones) {
			neck1.transform.parent = animalScript.transform;
			neck2.transform.parent = animalScript.transform;
			head.transform.parent = animalScript.transform;
			jaw.transform.parent = animalScript.transform;
			Destroy (jointNeck1);
			Destroy (jointNeck2);
			Destroy (jointHead);
		}

	}

	protected override void deactivateExtra()
	{
	}

	public override float getPrice()
	{
		return price;
	}

	/// <summary>
	/// Neck and head joints share one drive; only the jaw uses the stiffer, less damped jaw drive.
	/// </summary>
	void setJointStrengthNormal()
	{
		jointNeck1.angularXDrive = driveNormal;
		jointNeck1.angularYZDrive = driveNormal;
		jointNeck2.angularXDrive = driveNormal;
		jointNeck2.angularYZDrive = driveNormal;
		jointHead.angularXDrive = driveNormal;
		jointHead.angularYZDrive = driveNormal;
		jointJaw.angularXDrive = driveJaw;
		jointJaw.angularYZDrive = driveJaw;
	}

	void setJointStrengthDead()
	{
		jointNeck1.angularXDrive = driveDead;
		jointNeck1.angularYZDrive = driveDead;
		jointNeck2.angularXDrive = driveDead;
		jointNeck2.angularYZDrive = driveDead;
		jointHead.angularXDrive = driveDead;
		jointHead.angularYZDrive = driveDead;
		jointJaw.angularXDrive = driveDead;
		jointJaw.angularYZDrive = driveDead;
	}

	/// <summary>
	/// Registers the four bones with the animal's rigidbody controller.
	/// </summary>
	public override void earlyInit()
	{
		animalScript.rigidBodyControlScript.addRigidBody (neck1);
		animalScript.rigidBodyControlScript.addRigidBody (neck2);
		animalScript.rigidBodyControlScript.addRigidBody (head);
		animalScript.rigidBodyControlScript.addRigidBody (jaw);
	}

	/// <summary>
	/// Has the controller put a replacement weapon info in this slot, and resets the multiplier to
	/// 1.
	/// </summary>
	protected override void onDestroyImp()
	{

		animalScript.rigidBodyControlScript.replaceWeapon (this, new AttachedWeaponInfo (4243, 1, 1)); 
		damageMultiplier = 1;
	}
}
