/*
 * Switches the 21 configurable joints of a theropod ragdoll between drive presets: normal
 * per-region drives, a uniform partial drive, a temporary break and a dead state. A subclass
 * supplies all preset values in initJointDrives. Awake calls that first and then applies the
 * normal presets. breakAllLimbs clears isAlive for good, after which both restore methods do
 * nothing. setJointStrength is the single place where a preset is written, and it writes the same
 * drive to each joint's angular X and YZ drives.
 */
using UnityEngine;

public abstract class TheropodJointStrengthControl2 : MonoBehaviour, IJointStrengthControl
{
	/// <summary>
	/// Source of every ConfigurableJoint reference. Each of the 21 joints used here must be
	/// assigned, since setJointStrength does not check for null.
	/// </summary>
	public TheropodJointAngleCopy joints;
	/// <summary>
	/// Cleared by breakAllLimbs and never set back to true, so a dead animal cannot regain strength
	/// through restoreLimbsStrength or restoreLimbsStrengthPartial.
	/// </summary>
	bool isAlive = true;

	/// <summary>
	/// Nine presets in total: six normal regions plus partial, temporary-break and dead. They keep
	/// their default values until initJointDrives assigns them.
	/// </summary>
	protected JointDrive tailNormalStrength;
	protected JointDrive legsNormalStrength;
	protected JointDrive feetNormalStrength;
	protected JointDrive spineNormalStrength;
	protected JointDrive armsNormalStrength;
	protected JointDrive headNeckNormalStrength;
	protected JointDrive partialStrength;
	protected JointDrive tempBreakStrength;
	protected JointDrive deadStrength;

	/// <summary>
	/// Must assign every drive field. Any field left unassigned remains a default JointDrive with
	/// zero spring, damper and max force, and Awake applies it straight away.
	/// </summary>
	protected abstract void initJointDrives();

	/// <summary>
	/// Order matters here, because the drives must exist before restoreLimbsStrength copies them
	/// onto the joints. Doing this in Awake sets the pose before any Start runs.
	/// </summary>
	void Awake()
	{
		initJointDrives();
		restoreLimbsStrength();
	}

	/// <summary>
	/// isAlive is cleared before applying deadStrength, so later restore calls cannot stiffen the
	/// body again.
	/// </summary>
	public void breakAllLimbs()
	{
		isAlive = false;
		setJointStrength(joints.tibiaL, deadStrength);
		setJointStrength(joints.fibulaL, deadStrength);
		setJointStrength(joints.footL, deadStrength);
		setJointStrength(joints.footL2, deadStrength);
		setJointStrength(joints.tibiaR, deadStrength);
		setJointStrength(joints.fibulaR, deadStrength);
		setJointStrength(joints.footR, deadStrength);
		setJointStrength(joints.footR2, deadStrength);
		setJointStrength(joints.upperArmL, deadStrength);
		setJointStrength(joints.lowerArmL, deadStrength);
		setJointStrength(joints.upperArmR, deadStrength);
		setJointStrength(joints.lowerArmR, deadStrength);
		setJointStrength(joints.neck, deadStrength);
		setJointStrength(joints.neck2, deadStrength);
		setJointStrength(joints.head, deadStrength);
		setJointStrength(joints.frontSpine, deadStrength);
		setJointStrength(joints.tail1, deadStrength);
		setJointStrength(joints.tail2, deadStrength);
		setJointStrength(joints.tail3, deadStrength);
		setJointStrength(joints.tail4, deadStrength);
		setJointStrength(joints.tail5, deadStrength);

	}

	/// <summary>
	/// Applies tempBreakStrength to all 21 joints regardless of isAlive. Strength comes back only
	/// through one of the restore methods.
	/// </summary>
	public void breakLimbsTemporarily()
	{
		setJointStrength(joints.tibiaL, tempBreakStrength);
		setJointStrength(joints.fibulaL, tempBreakStrength);
		setJointStrength(joints.footL, tempBreakStrength);
		setJointStrength(joints.footL2, tempBreakStrength);
		setJointStrength(joints.tibiaR, tempBreakStrength);
		setJointStrength(joints.fibulaR, tempBreakStrength);
		setJointStrength(joints.footR, tempBreakStrength);
		setJointStrength(joints.footR2, tempBreakStrength);
		setJointStrength(joints.upperArmL, tempBreakStrength);
		setJointStrength(joints.lowerArmL, tempBreakStrength);
		setJointStrength(joints.upperArmR, tempBreakStrength);
		setJointStrength(joints.lowerArmR, tempBreakStrength);
		setJointStrength(joints.neck, tempBreakStrength);
		setJointStrength(joints.neck2, tempBreakStrength);
		setJointStrength(joints.head, tempBreakStrength);
		setJointStrength(joints.frontSpine, tempBreakStrength);
		setJointStrength(joints.tail1, tempBreakStrength);
		setJointStrength(joints.tail2, tempBreakStrength);
		setJointStrength(joints.tail3, tempBreakStrength);
		setJointStrength(joints.tail4, tempBreakStrength);
		setJointStrength(joints.tail5, tempBreakStrength);

	}

	/// <summary>
	/// Leg joints get legsNormalStrength, except footL2 and footR2, which use feetNormalStrength.
	/// Arms, head and neck, front spine and tail each get their own regional preset.
	/// </summary>
	public void restoreLimbsStrength()
	{
		if (isAlive)
		{
			setJointStrength(joints.tibiaL, legsNormalStrength);
			setJointStrength(joints.fibulaL, legsNormalStrength);
			setJointStrength(joints.footL, legsNormalStrength);
			setJointStrength(joints.footL2, feetNormalStrength);
			setJointStrength(joints.tibiaR, legsNormalStrength);
			setJointStrength(joints.fibulaR, legsNormalStrength);
			setJointStrength(joints.footR, legsNormalStrength);
			setJointStrength(joints.footR2, feetNormalStrength);
			setJointStrength(joints.upperArmL, armsNormalStrength);
			setJointStrength(joints.lowerArmL, armsNormalStrength);
			setJointStrength(joints.upperArmR, armsNormalStrength);
			setJointStrength(joints.lowerArmR, armsNormalStrength);
			setJointStrength(joints.neck, headNeckNormalStrength);
			setJointStrength(joints.neck2, headNeckNormalStrength);
			setJointStrength(joints.head, headNeckNormalStrength);
			setJointStrength(joints.frontSpine, spineNormalStrength);
			setJointStrength(joints.tail1, tailNormalStrength);
			setJointStrength(joints.tail2, tailNormalStrength);
			setJointStrength(joints.tail3, tailNormalStrength);
			setJointStrength(joints.tail4, tailNormalStrength);
			setJointStrength(joints.tail5, tailNormalStrength);

		}
	}

	/// <summary>
	/// Same alive guard as the full restore, but every joint gets the single partialStrength drive
	/// with no regional differences.
	/// </summary>
	public void restoreLimbsStrengthPartial()
	{
		if (isAlive)
		{
			setJointStrength(joints.tibiaL, partialStrength);
			setJointStrength(joints.fibulaL, partialStrength);
			setJointStrength(joints.footL, partialStrength);
			setJointStrength(joints.footL2, partialStrength);
			setJointStrength(joints.tibiaR, partialStrength);
			setJointStrength(joints.fibulaR, partialStrength);
			setJointStrength(joints.footR, partialStrength);
			setJointStrength(joints.footR2, partialStrength);
			setJointStrength(joints.upperArmL, partialStrength);
			setJointStrength(joints.lowerArmL, partialStrength);
			setJointStrength(joints.upperArmR, partialStrength);
			setJointStrength(joints.lowerArmR, partialStrength);
			setJointStrength(joints.neck, partialStrength);
			setJointStrength(joints.neck2, partialStrength);
			setJointStrength(joints.head, partialStrength);
			setJointStrength(joints.frontSpine, partialStrength);
			setJointStrength(joints.tail1, partialStrength);
			setJointStrength(joints.tail2, partialStrength);
			setJointStrength(joints.tail3, partialStrength);
			setJointStrength(joints.tail4, partialStrength);
			setJointStrength(joints.tail5, partialStrength);

		}
	}

	/// <summary>
	/// Assigning the same drive to both angular X and YZ makes twist and swing respond alike.
	/// JointDrive is a struct, so the joint receives the values, not a shared reference.
	/// </summary>
	protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;

	}
}
