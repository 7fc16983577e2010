/*
 * Switches the stiffness of a wyvern's configurable joints between preset drive profiles. Awake
 * applies the normal presets, the break methods apply a limp one, partial recovery applies one
 * shared profile, and separate head and leg presets are used for attacking or flying. Awake fills
 * the presets, and the public methods then swap whole joint groups by writing one preset into both
 * angular drives of each joint through setJointStrength. An alive flag, cleared only by
 * breakAllLimbs, turns every later restore, attack and fly call into a no-op.
 * breakLimbsTemporarily leaves that flag set, so strength can be restored afterwards.
 */
using UnityEngine;

public class WyvernJointStrengthControl : MonoBehaviour, IJointStrengthControl {

	/// <summary>
	/// Supplies the ConfigurableJoint references that every method writes to. Awake already uses
	/// it, so it must be assigned before Awake runs.
	/// </summary>
	public WyvernJointAngleCopy joints;

	/// <summary>
	/// The presets are JointDrive structs, a value type, filled by initJointDrives.
	/// setJointStrength copies them into the joints, so a later change to one of these fields
	/// reaches a joint only when the preset is applied again.
	/// </summary>
	protected JointDrive tailNormalStrength;
	protected JointDrive legsNormalStrength;
	protected JointDrive legsFlyStrength;
	protected JointDrive legsAttackStrength;

	protected JointDrive frontSpineNormalStrength;
	protected JointDrive wingArmsNormalStrength;
	protected JointDrive wingsNormalStrength;

	protected JointDrive headNeckRootNormalStrength;
	protected JointDrive headNeckNormalStrength;
	protected JointDrive headNeckAttackStrength;

	protected JointDrive partialStrength;
	protected JointDrive deadStrength;

	/// <summary>
	/// Cleared by breakAllLimbs and never set back to true here, so death is permanent for this
	/// component.
	/// </summary>
	bool alive = true;

	/// <summary>
	/// initJointDrives must run first so the presets hold their configured values before they are
	/// copied into the joints. neck1 gets the root preset, which shares spring 4000 with the rest
	/// of the neck but has damper 50 instead of 800.
	/// </summary>
	void Awake() {
		initJointDrives ();

		setJointStrength (joints.tail1, tailNormalStrength);
		setJointStrength (joints.tail2, tailNormalStrength);
		setJointStrength (joints.tail3, tailNormalStrength);
		setJointStrength (joints.tail4, tailNormalStrength);
		setJointStrength (joints.tail5, tailNormalStrength);
		setJointStrength (joints.tibiaR, legsNormalStrength);
		setJointStrength (joints.fibulaR, legsNormalStrength);
		setJointStrength (joints.footR1, legsNormalStrength);
		setJointStrength (joints.footR2, legsNormalStrength);
		setJointStrength (joints.tibiaL, legsNormalStrength);
		setJointStrength (joints.fibulaL, legsNormalStrength);
		setJointStrength (joints.footL1, legsNormalStrength);
		setJointStrength (joints.footL2, legsNormalStrength);
		setJointStrength (joints.frontSpine, frontSpineNormalStrength);
		setJointStrength (joints.leftArm1, wingArmsNormalStrength);
		setJointStrength (joints.leftArm2, wingsNormalStrength);
		setJointStrength (joints.leftArm3, wingsNormalStrength);
		setJointStrength (joints.rightArm1, wingArmsNormalStrength);
		setJointStrength (joints.rightArm2, wingsNormalStrength);
		setJointStrength (joints.rightArm3, wingsNormalStrength);
		setJointStrength (joints.neck1, headNeckRootNormalStrength);
		setJointStrength (joints.neck2, headNeckNormalStrength);
		setJointStrength (joints.neck3, headNeckNormalStrength);
		setJointStrength (joints.head, headNeckNormalStrength);
	}

	/// <summary>
	/// Every preset uses the same maximumForce, so the presets differ only in spring and damper.
	/// The leg springs for normal, fly and attack are 100000, 1000 and 50, and the neck springs for
	/// normal and attack are 4000 and 50. partialStrength has spring and damper both 50000, and
	/// deadStrength has 5 and 5, the weakest of all.
	/// </summary>
	protected void initJointDrives() {

		tailNormalStrength.maximumForce = 1e+07f;
		tailNormalStrength.positionSpring = 1500;
		tailNormalStrength.positionDamper = 200;

		legsNormalStrength.maximumForce = 1e+07f;
		legsNormalStrength.positionSpring = 100000;
		legsNormalStrength.positionDamper = 5000;

		legsFlyStrength.maximumForce = 1e+07f;
		legsFlyStrength.positionSpring = 1000;
		legsFlyStrength.positionDamper = 100;

		legsAttackStrength.maximumForce = 1e+07f;
		legsAttackStrength.positionSpring = 50;
		legsAttackStrength.positionDamper = 5;

		frontSpineNormalStrength.maximumForce = 1e+07f;
		frontSpineNormalStrength.positionSpring = 50000;
		frontSpineNormalStrength.positionDamper = 10000;

		wingArmsNormalStrength.maximumForce = 1e+07f;
		wingArmsNormalStrength.positionSpring = 10000;
		wingArmsNormalStrength.positionDamper = 500;

		wingsNormalStrength.maximumForce = 1e+07f;
		wingsNormalStrength.positionSpring = 3000;
		wingsNormalStrength.positionDamper = 200;

		headNeckRootNormalStrength.maximumForce = 1e+07f;
		headNeckRootNormalStrength.positionSpring = 4000;
		headNeckRootNormalStrength.positionDamper = 50;

		headNeckNormalStrength.maximumForce = 1e+07f;
		headNeckNormalStrength.positionSpring = 4000;
		headNeckNormalStrength.positionDamper = 800;

		headNeckAttackStrength.maximumForce = 1e+07f;
		headNeckAttackStrength.positionSpring = 50;
		headNeckAttackStrength.positionDamper = 5;

		partialStrength.maximumForce = 1e+07f;
		partialStrength.positionSpring = 50000;
		partialStrength.positionDamper = 50000;

		deadStrength.maximumForce = 1e+07f;
		deadStrength.positionSpring = 5;
		deadStrength.positionDamper = 5;
	}

	/// <summary>
	/// Applies the limp preset to the same twenty-four joints Awake configured and clears alive.
	/// After this, the restore methods and the head and leg methods do nothing.
	/// </summary>
	public void breakAllLimbs() {
		alive = false;
		setJointStrength (joints.tail1, deadStrength);
		setJointStrength (joints.tail2, deadStrength);
		setJointStrength (joints.tail3, deadStrength);
		setJointStrength (joints.tail4, deadStrength);
		setJointStrength (joints.tail5, deadStrength);
		setJointStrength (joints.tibiaR, deadStrength);
		setJointStrength (joints.fibulaR, deadStrength);
		setJointStrength (joints.footR1, deadStrength);
		setJointStrength (joints.footR2, deadStrength);
		setJointStrength (joints.tibiaL, deadStrength);
		setJointStrength (joints.fibulaL, deadStrength);
		setJointStrength (joints.footL1, deadStrength);
		setJointStrength (joints.footL2, deadStrength);
		setJointStrength (joints.frontSpine, deadStrength);
		setJointStrength (joints.leftArm1, deadStrength);
		setJointStrength (joints.leftArm2, deadStrength);
		setJointStrength (joints.leftArm3, deadStrength);
		setJointStrength (joints.rightArm1, deadStrength);
		setJointStrength (joints.rightArm2, deadStrength);
		setJointStrength (joints.rightArm3, deadStrength);
		setJointStrength (joints.neck1, deadStrength);
		setJointStrength (joints.neck2, deadStrength);
		setJointStrength (joints.neck3, deadStrength);
		setJointStrength (joints.head, deadStrength);
	}
	
	/// <summary>
	/// Uses the same limp preset as breakAllLimbs but leaves alive set, so a later
	/// restoreLimbsStrength or restoreLimbsStrengthPartial can undo it.
	/// </summary>
	public void breakLimbsTemporarily() {
		setJointStrength (joints.tail1, deadStrength);
		setJointStrength (joints.tail2, deadStrength);
		setJointStrength (joints.tail3, deadStrength);
		setJointStrength (joints.tail4, deadStrength);
		setJointStrength (joints.tail5, deadStrength);
		setJointStrength (joints.tibiaR, deadStrength);
		setJointStrength (joints.fibulaR, deadStrength);
		setJointStrength (joints.footR1, deadStrength);
		setJointStrength (joints.footR2, deadStrength);
		setJointStrength (joints.tibiaL, deadStrength);
		setJointStrength (joints.fibulaL, deadStrength);
		setJointStrength (joints.footL1, deadStrength);
		setJointStrength (joints.footL2, deadStrength);
		setJointStrength (joints.frontSpine, deadStrength);
		setJointStrength (joints.leftArm1, deadStrength);
		setJointStrength (joints.leftArm2, deadStrength);
		setJointStrength (joints.leftArm3, deadStrength);
		setJointStrength (joints.rightArm1, deadStrength);
		setJointStrength (joints.rightArm2, deadStrength);
		setJointStrength (joints.rightArm3, deadStrength);
		setJointStrength (joints.neck1, deadStrength);
		setJointStrength (joints.neck2, deadStrength);
		setJointStrength (joints.neck3, deadStrength);
		setJointStrength (joints.head, deadStrength);
	}
	
	/// <summary>
	/// Reapplies exactly the presets Awake used, joint by joint, and does nothing once
	/// breakAllLimbs has run.
	/// </summary>
	public void restoreLimbsStrength() {
		if (alive) {
			setJointStrength (joints.tail1, tailNormalStrength);
			setJointStrength (joints.tail2, tailNormalStrength);
			setJointStrength (joints.tail3, tailNormalStrength);
			setJointStrength (joints.tail4, tailNormalStrength);
			setJointStrength (joints.tail5, tailNormalStrength);
			setJointStrength (joints.tibiaR, legsNormalStrength);
			setJointStrength (joints.fibulaR, legsNormalStrength);
			setJointStrength (joints.footR1, legsNormalStrength);
			setJointStrength (joints.footR2, legsNormalStrength);
			setJointStrength (joints.tibiaL, legsNormalStrength);
			setJointStrength (joints.fibulaL, legsNormalStrength);
			setJointStrength (joints.footL1, legsNormalStrength);
			setJointStrength (joints.footL2, legsNormalStrength);
			setJointStrength (joints.frontSpine, frontSpineNormalStrength);
			setJointStrength (joints.leftArm1, wingArmsNormalStrength);
			setJointStrength (joints.leftArm2, wingsNormalStrength);
			setJointStrength (joints.leftArm3, wingsNormalStrength);
			setJointStrength (joints.rightArm1, wingArmsNormalStrength);
			setJointStrength (joints.rightArm2, wingsNormalStrength);
			setJointStrength (joints.rightArm3, wingsNormalStrength);
			setJointStrength (joints.neck1, headNeckRootNormalStrength);
			setJointStrength (joints.neck2, headNeckNormalStrength);
			setJointStrength (joints.neck3, headNeckNormalStrength);
			setJointStrength (joints.head, headNeckNormalStrength);
		}
	}
	
	/// <summary>
	/// Puts one shared preset on every joint in place of the per-group presets. For example, the
	/// tail spring becomes 50000 instead of 1500, and the leg spring 50000 instead of 100000.
	/// </summary>
	public void restoreLimbsStrengthPartial() {
		if (alive) {
			setJointStrength (joints.tail1, partialStrength);
			setJointStrength (joints.tail2, partialStrength);
			setJointStrength (joints.tail3, partialStrength);
			setJointStrength (joints.tail4, partialStrength);
			setJointStrength (joints.tail5, partialStrength);
			setJointStrength (joints.tibiaR, partialStrength);
			setJointStrength (joints.fibulaR, partialStrength);
			setJointStrength (joints.footR1, partialStrength);
			setJointStrength (joints.footR2, partialStrength);
			setJointStrength (joints.tibiaL, partialStrength);
			setJointStrength (joints.fibulaL, partialStrength);
			setJointStrength (joints.footL1, partialStrength);
			setJointStrength (joints.footL2, partialStrength);
			setJointStrength (joints.frontSpine, partialStrength);
			setJointStrength (joints.leftArm1, partialStrength);
			setJointStrength (joints.leftArm2, partialStrength);
			setJointStrength (joints.leftArm3, partialStrength);
			setJointStrength (joints.rightArm1, partialStrength);
			setJointStrength (joints.rightArm2, partialStrength);
			setJointStrength (joints.rightArm3, partialStrength);
			setJointStrength (joints.neck1, partialStrength);
			setJointStrength (joints.neck2, partialStrength);
			setJointStrength (joints.neck3, partialStrength);
			setJointStrength (joints.head, partialStrength);
		}
	}
	
	/// <summary>
	/// Reads only neck1's angularYZDrive spring as a marker for the whole neck group and skips the
	/// writes when it already equals the attack spring. Example: after breakLimbsTemporarily,
	/// neck1's spring is 5, so the first call applies spring 50 to neck1, neck2, neck3 and head. A
	/// second call then sees 50 and does nothing.
	/// </summary>
	public void setAttackStrengthHead() {
		if ((joints.neck1.angularYZDrive.positionSpring != headNeckAttackStrength.positionSpring) && alive) {
			setJointStrength (joints.neck1, headNeckAttackStrength);
			setJointStrength (joints.neck2, headNeckAttackStrength);
			setJointStrength (joints.neck3, headNeckAttackStrength);
			setJointStrength (joints.head, headNeckAttackStrength);
		}
	}
	
	/// <summary>
	/// Compares neck1 against the root preset's spring, 4000, because neck1 is the joint that
	/// receives the root preset. Only the spring is compared, so any drive on neck1 with spring
	/// 4000 counts as already restored.
	/// </summary>
	public void restoreStrengthHead() {
		if ((joints.neck1.angularYZDrive.positionSpring != headNeckRootNormalStrength.positionSpring) && alive) {
			setJointStrength (joints.neck1, headNeckRootNormalStrength);
			setJointStrength (joints.neck2, headNeckNormalStrength);
			setJointStrength (joints.neck3, headNeckNormalStrength);
			setJointStrength (joints.head, headNeckNormalStrength);
		}
	}
	
	/// <summary>
	/// Uses tibiaR's spring as the marker for all eight leg joints. The leg attack spring, 50,
	/// equals the head attack spring, but each method checks a joint from its own group, so the two
	/// don't interfere.
	/// </summary>
	public void setAttackStrengthLegs() {
		if ((joints.tibiaR.angularYZDrive.positionSpring != legsAttackStrength.positionSpring) && alive) {
			setJointStrength (joints.tibiaR, legsAttackStrength);
			setJointStrength (joints.fibulaR, legsAttackStrength);
			setJointStrength (joints.footR1, legsAttackStrength);
			setJointStrength (joints.footR2, legsAttackStrength);
			setJointStrength (joints.tibiaL, legsAttackStrength);
			setJointStrength (joints.fibulaL, legsAttackStrength);
			setJointStrength (joints.footL1, legsAttackStrength);
			setJointStrength (joints.footL2, legsAttackStrength);
		}
	}
	
	/// <summary>
	/// Lowers the leg spring from 100000 to 1000 with damper 100. It is skipped if tibiaR already
	/// has spring 1000 or alive is cleared.
	/// </summary>
	public void setFlyStrengthLegs() {
		if ((joints.tibiaR.angularYZDrive.positionSpring != legsFlyStrength.positionSpring) && alive) {
			setJointStrength (joints.tibiaR, legsFlyStrength);
			setJointStrength (joints.fibulaR, legsFlyStrength);
			setJointStrength (joints.footR1, legsFlyStrength);
			setJointStrength (joints.footR2, legsFlyStrength);
			setJointStrength (joints.tibiaL, legsFlyStrength);
			setJointStrength (joints.fibulaL, legsFlyStrength);
			setJointStrength (joints.footL1, legsFlyStrength);
			setJointStrength (joints.footL2, legsFlyStrength);
		}
	}
	
	/// <summary>
	/// Returns the eight leg joints to the Awake preset. After restoreLimbsStrengthPartial,
	/// tibiaR's spring is 50000 rather than 100000, so this still applies.
	/// </summary>
	public void restoreStrengthLegs() {
		if ((joints.tibiaR.angularYZDrive.positionSpring != legsNormalStrength.positionSpring) && alive) {
			setJointStrength (joints.tibiaR, legsNormalStrength);
			setJointStrength (joints.fibulaR, legsNormalStrength);
			setJointStrength (joints.footR1, legsNormalStrength);
			setJointStrength (joints.footR2, legsNormalStrength);
			setJointStrength (joints.tibiaL, legsNormalStrength);
			setJointStrength (joints.fibulaL, legsNormalStrength);
			setJointStrength (joints.footL1, legsNormalStrength);
			setJointStrength (joints.footL2, legsNormalStrength);
		}
	}

	/// <summary>
	/// Writes the same drive to both angular drives, so X and YZ rotation always share one
	/// strength. The head and leg guards rely on this when they read only angularYZDrive.
	/// </summary>
	void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}
}
