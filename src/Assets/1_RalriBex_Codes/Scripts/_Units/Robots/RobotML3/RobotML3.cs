/*
 * Sets up and drives a four-legged physics robot with three mounted weapons. At start it scales
 * masses and joint drives by the cube of the unit's scale. It then either adopts matching weapons
 * already attached with the "AdditionalWeapons" tag or attaches default ones. The aircraft
 * launcher and paralysis weapons are then linked to whichever artillery ended up in use. Per-step
 * overrides pick balancing, turning and running forces, each multiplied by the same cube factor,
 * and the leg animators are switched through one helper that skips replaying the current clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotML3 : BaseAnimal {

	/// <summary>
	/// Name of the clip last sent to both leg animators; it is compared before playing so a
	/// crossfade is not restarted on every call.
	/// </summary>
	string legsAnimation = "";

	public Transform mainRigidBodyStrengthCollider;

	public Animator backLegsAnimator;
	public Animator frontLegsAnimator;

	public RobotML3RigidBodyControl rigidBodyControl;
	public RobotML3JointAngleCopy jointAngleCopy;

	public float runSpeed;
	public float runForce;
	public float runBalanceForce;

	public float forwardBalancingForce;
	public float sidewaysBalancingForce;

	public float walkTurningForce;
	public float runTurningForce;

	public float walkTurningSpeed;
	public float runTurningSpeed;

	public float getUpForce;

	public float walkAnimSpeed;
	public float runAnimSpeed;

	public Transform artilleryPos;
	public Transform airLauncherPos;
	public Transform paralysisPos;

	public IDamageTakerProcessor airLauncherDamageProcess;
	public IDamageTakerProcessor paralysisDamageProcess;

	/// <summary>
	/// Cube of the unit scale, so a scale of 2 gives 8; masses, joint springs and the balancing,
	/// turning and running forces are all multiplied by this factor.
	/// </summary>
	float scale3D;

	AnimalStats artilleryHP;
	AnimalStats airLauncherHP;
	AnimalStats paralysisHP;

	ML3_ElectromagneticArtillery artillery;
	ML3_AircraftLauncher airLauncher;
	ML3_Paralysis paralysis;

	List<GameObject> lis;

	protected override void extraStartProcessing() {
		setAI ();

		scale3D = getPropsOverride ().getScale () * getPropsOverride ().getScale () * getPropsOverride ().getScale ();

		bool isAdditionalArtillery = false;
		bool isAdditionalAircraftLauncher = false;
		bool isAdditionalParalysis = false;

		lis = new List<GameObject>();

		ML3_ElectromagneticArtillery additionalArtillery = null;
		ML3_AircraftLauncher additionalAircraftLauncher = null;
		ML3_Paralysis additionalParalysis = null;
		// Only attachments tagged "AdditionalWeapons" are searched; if several hold the same
		// weapon type, the last one found wins.
		foreach (IAttachedWeapon item in rigidBodyControlScript.getAttachedWeapons().Keys) {
			if (item.gameObject.tag == "AdditionalWeapons") {
				ML3_ElectromagneticArtillery scr1 = item.transform.GetComponentInChildren<ML3_ElectromagneticArtillery> ();
				ML3_AircraftLauncher scr2 = item.transform.GetComponentInChildren<ML3_AircraftLauncher> ();
				ML3_Paralysis scr3 = item.transform.GetComponentInChildren<ML3_Paralysis> ();
				if (scr1) {
					additionalArtillery = scr1;
					isAdditionalArtillery = true;
				}
				if (scr2) {
					additionalAircraftLauncher = scr2;
					isAdditionalAircraftLauncher = true;
				}
				if (scr3) {
					additionalParalysis = scr3;
					isAdditionalParalysis = true;
				}
			}
		}

		if (additionalArtillery) {
			// The reference is looked up again in this robot's own hierarchy, which returns the
			// first matching component below it.
			additionalArtillery = GetComponentInChildren<ML3_ElectromagneticArtillery> ();
			additionalArtillery.DestoryDef ();
			additionalArtillery.SetAnimalState (damageProcessorScript);
			artilleryHP = additionalArtillery.animalStat;
			// The artillery's stat object is hidden and the artillery shares the robot's main
			// damage processor, whereas the launcher and paralysis weapons get separate processors
			// below.
			artilleryHP.gameObject.SetActive (false);
			if (additionalArtillery.damagePoint1 != null)
				animalInfo.addDamagePoint (additionalArtillery.damagePoint1);
			if (additionalArtillery.damagePoint2 != null)
				animalInfo.addDamagePoint (additionalArtillery.damagePoint2);
			if (additionalArtillery.damagePoint3 != null)
				animalInfo.addDamagePoint (additionalArtillery.damagePoint3);
			artillery = additionalArtillery;
		}

		if (additionalAircraftLauncher) {

			additionalAircraftLauncher = GetComponentInChildren<ML3_AircraftLauncher> ();
			additionalAircraftLauncher.DestoryDef ();
			airLauncherHP = additionalAircraftLauncher.animalStat;
			// The separate processor targets through the weapon's own enemy searcher; the
			// artillery link set next may still be null until a default artillery is attached
			// further down.
			airLauncherDamageProcess.enemySearcher = additionalAircraftLauncher.enemySearcherScript.gameObject;
			additionalAircraftLauncher.SetAnimalState (airLauncherDamageProcess);
			additionalAircraftLauncher.artillery = additionalArtillery;
		}

		if (additionalParalysis) {

			additionalParalysis = GetComponentInChildren<ML3_Paralysis> ();
			additionalParalysis.DestoryDef ();
			paralysisHP = additionalParalysis.animalStat;
			paralysisDamageProcess.enemySearcher = additionalParalysis.enemySearcherScript.gameObject;
			additionalParalysis.SetAnimalState (paralysisDamageProcess);
			additionalParalysis.artillery = additionalArtillery;
		}

		// Each body's mass is multiplied by scale3D, so with scale 2 a mass of 0.3 becomes 2.4.
		rigidBodyControl.backSpine.mass = rigidBodyControl.backSpine.mass * scale3D;
		rigidBodyControl.frontSpine.mass = rigidBodyControl.frontSpine.mass * scale3D;
		rigidBodyControl.backTibiaL.mass = rigidBodyControl.backTibiaL.mass * scale3D;
		rigidBodyControl.backFibulaL.mass = rigidBodyControl.backFibulaL.mass * scale3D;
		rigidBodyControl.backFootL.mass = rigidBodyControl.backFootL.mass * scale3D;
		rigidBodyControl.backTibiaR.mass = rigidBodyControl.backTibiaR.mass * scale3D;
		rigidBodyControl.backFibulaR.mass = rigidBodyControl.backFibulaR.mass * scale3D;
		rigidBodyControl.backFootR.mass = rigidBodyControl.backFootR.mass * scale3D;
		rigidBodyControl.frontTibiaL.mass = rigidBodyControl.frontTibiaL.mass * scale3D;
		rigidBodyControl.frontFibulaL.mass = rigidBodyControl.frontFibulaL.mass * scale3D;
		rigidBodyControl.frontFootL.mass = rigidBodyControl.frontFootL.mass * scale3D;
		rigidBodyControl.frontTibiaR.mass = rigidBodyControl.frontTibiaR.mass * scale3D;
		rigidBodyControl.frontFibulaR.mass = rigidBodyControl.frontFibulaR.mass * scale3D;
		rigidBodyControl.frontFootR.mass = rigidBodyControl.frontFootR.mass * scale3D;
		scaleJointStrength (jointAngleCopy.backTibiaL);
		scaleJointStrength (jointAngleCopy.backFibulaL);
		scaleJointStrength (jointAngleCopy.backFootL);
		scaleJointStrength (jointAngleCopy.backTibiaR);
		scaleJointStrength (jointAngleCopy.backFibulaR);
		scaleJointStrength (jointAngleCopy.backFootR);
		scaleJointStrength (jointAngleCopy.frontTibiaL);
		scaleJointStrength (jointAngleCopy.frontFibulaL);
		scaleJointStrength (jointAngleCopy.frontFootL);
		scaleJointStrength (jointAngleCopy.frontTibiaR);
		scaleJointStrength (jointAngleCopy.frontFibulaR);
		scaleJointStrength (jointAngleCopy.frontFootR);
		scaleJointStrength (jointAngleCopy.frontSpine);
		// When the unit is smaller than 1, the collider is enlarged so its X world scale returns
		// to 1: a lossy scale of 0.5 with a local scale of 1 gives a local scale of 2.
		if (mainRigidBodyStrengthCollider.lossyScale.x < 1f) {
			mainRigidBodyStrengthCollider.localScale = mainRigidBodyStrengthCollider.localScale / mainRigidBodyStrengthCollider.lossyScale.x;
		}

		if (!isAdditionalArtillery) {
			// The attach scale is the mount point's X scale times the robot's. The new weapon is
			// found with GetComponentInChildren, so this relies on no other artillery sitting
			// below the robot.
			rigidBodyControl.attachWeapon (4636, artilleryPos.localScale.x * transform.localScale.x, 1f, artilleryPos.position, artilleryPos.rotation, mainRigidBody);
			artillery = GetComponentInChildren<ML3_ElectromagneticArtillery> ();
			artillery.DestoryDef ();
			artillery.SetAnimalState (damageProcessorScript);
			artilleryHP = artillery.animalStat;
			artilleryHP.gameObject.SetActive (false);
			if(artillery.damagePoint1 != null) animalInfo.addDamagePoint(artillery.damagePoint1);
			if(artillery.damagePoint2 != null) animalInfo.addDamagePoint(artillery.damagePoint2);
			if(artillery.damagePoint3 != null) animalInfo.addDamagePoint(artillery.damagePoint3);
			// The default artillery is created after the additional launcher and paralysis were
			// linked, so they are repointed here; otherwise they would keep a null link.
			if (additionalAircraftLauncher) additionalAircraftLauncher.artillery = artillery;
			if (additionalParalysis) additionalParalysis.artillery = artillery;
		}

		if (!isAdditionalAircraftLauncher) {
			rigidBodyControl.attachWeapon (4637, airLauncherPos.localScale.x * transform.localScale.x, 1f, airLauncherPos.position, airLauncherPos.rotation, mainRigidBody);
			airLauncher = GetComponentInChildren<ML3_AircraftLauncher> ();
			airLauncher.DestoryDef ();
			airLauncherHP = airLauncher.animalStat;
			airLauncherDamageProcess.enemySearcher = airLauncher.enemySearcherScript.gameObject;
			airLauncher.SetAnimalState (airLauncherDamageProcess);
			airLauncher.artillery = artillery;
		}

		if (!isAdditionalParalysis) {
			rigidBodyControl.attachWeapon (4638, paralysisPos.localScale.x * transform.localScale.x, 1f, paralysisPos.position, paralysisPos.rotation, mainRigidBody);
			paralysis = GetComponentInChildren<ML3_Paralysis> ();
			paralysis.DestoryDef ();
			paralysisHP = paralysis.animalStat;
			paralysisDamageProcess.enemySearcher = paralysis.enemySearcherScript.gameObject;
			paralysis.SetAnimalState (paralysisDamageProcess);
			paralysis.artillery = artillery;
		}

	}

	protected override void extraFixedUpdateProcessing()
	{

	}

	/// <summary>
	/// subState 1 plays idle once and moves to 2, so the animation is not requested again each
	/// step. Finding an enemy resets subState and switches to fight mode.
	/// </summary>
	protected override void processIdleState()
	{
		if (subState == 1) {
			idle ();
			subState = 2;
		}

		if (enemySearcher.getClosestEnemy () != null) {
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	public override void idle()
	{
		activityMode = ActivityMode.IDLE;
		// The clip check keeps repeated idle calls from restarting the 0.3 s crossfade.
		if (legsAnimation != "LegsIdle") {
			legsAnimatorPlay ("LegsIdle", 0.3f, 1);
		}
	}

	public override void walk()
	{
		activityMode = ActivityMode.WALK;
		if (legsAnimation != "LegsWalk") {
			legsAnimatorPlay ("LegsWalk", 0.3f, walkAnimSpeed);
		}
	}

	public override void run()
	{ 
		activityMode = ActivityMode.RUN;
		if (legsAnimation != "LegsRun") {
			legsAnimatorPlay ("LegsRun", 0.3f, runAnimSpeed);
		}
	}

	protected override void processIdling() {
		// Balancing forces are applied only while the body is within the stability thresholds, but
		// checkBalance runs every step regardless.
		if (isSidewaysDirectionStable (0.3f) && isFrontDirectionStable (0.5f)) {
			balancing (forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 7f, 7f);
		}
		checkBalance (0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5f, 1.5f, 2f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable (0.3f) && isFrontDirectionStable (0.5f)) {
			balancing (forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 7f, 7f);
			direction (walkTurningForce * scale3D, walkTurningSpeed);
		}
		checkBalance (0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5f, 1.5f, 2f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable (0.3f) && isFrontDirectionStable (0.5f)) {
			balancing (forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 10f, 10f);
			direction (runTurningForce * scale3D, runTurningSpeed);
			// Run speed is multiplied by the linear scale, while the run forces use the cube.
			applyRunForces(runForce * scale3D, runBalanceForce * scale3D, runSpeed * getPropsOverride ().getScale ());
		}
		checkBalance (0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5f, 1.5f, 2f);
	}

	protected override void processAttacking() {
	}

	/// <summary>
	/// Both leg animators always receive the same clip, fade time and speed, which keeps the front
	/// and back legs on the same animation.
	/// </summary>
	void legsAnimatorPlay (string anim, float crossPhade, float speed) {
		legsAnimation = anim;
		backLegsAnimator.CrossFade (anim, crossPhade);
		backLegsAnimator.speed = speed;
		frontLegsAnimator.CrossFade (anim, crossPhade);
		frontLegsAnimator.speed = speed;
	}

	/// <summary>
	/// Builds new drives because JointDrive is a struct that must be assigned back. Spring and
	/// damper are scaled, so 500 at scale 2 becomes 4000, and the force cap is set to 10000000
	/// whatever it was before.
	/// </summary>
	void scaleJointStrength(ConfigurableJoint joint) {
		JointDrive positionDrive;
		positionDrive = new JointDrive ();
		positionDrive.positionSpring = joint.angularXDrive.positionSpring * scale3D;
		positionDrive.positionDamper = joint.angularXDrive.positionDamper * scale3D;
		positionDrive.maximumForce = 10000000;
		joint.angularXDrive = positionDrive;
		positionDrive = new JointDrive ();
		positionDrive.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
		positionDrive.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
		positionDrive.maximumForce = 10000000;
		joint.angularYZDrive = positionDrive;
	}

	/// <summary>
	/// Fixed values that do not depend on scale or on which weapons were attached.
	/// </summary>
	public override float getLimitCount () {
		return 1f;
	}
	public override float getPriceExtra ()
	{
		return 1200;
	}

}
