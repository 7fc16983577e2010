/*
 * Sets how stiffly a Carnotaurus's ConfigurableJoint rotation drives hold their pose, from firm
 * through softened to limp. Awake fills in the drive presets and applies the normal set. Callers
 * then switch among the presets: one whole-body method each for the temporary break, the full
 * restore, the partial restore and death, plus two head-and-neck methods. Every whole-body method
 * touches the same 17 joints. breakAllLimbs clears isAlive, after which both restore methods do
 * nothing.
 */
using UnityEngine;

public class CarnotaurusJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
	/// <summary>
	/// Supplies all 17 ConfigurableJoint references and must be assigned before Awake, which reads
	/// it immediately.
	/// </summary>
	public TheropodJointAngleCopy joints;
	// the strength of limbs must be controlled carefully. Set it too small, and limbs will be separated after a collision
	// with a moving object.
	protected JointDrive legsNormalStrength;
	/// <summary>
	/// feetNormalStrength covers only footL2 and footR2, and spineNormalStrength covers only
	/// frontSpine. footL and footR use the legs preset.
	/// </summary>
	protected JointDrive feetNormalStrength;
	protected JointDrive spineNormalStrength;
	protected JointDrive tailNormalStrength;
	protected JointDrive headNeckNormalStrength;
	/// <summary>
	/// Has the same 20000 spring as the spine and tail presets but a 15000 damper, so joints on it
	/// strongly resist fast motion while still returning to pose.
	/// </summary>
	protected JointDrive partialStrength;
	protected JointDrive tempBreakStrength;
	protected JointDrive deadStrength;
	protected JointDrive headNeckAttackStrength;
	/// <summary>
	/// Starts true and is set false only by breakAllLimbs. Nothing here sets it back.
	/// </summary>
	private bool isAlive = true;

	/// <summary>
	/// initJointDrives must run first. JointDrive is a struct whose fields default to zero, and a
	/// drive with zero force and spring holds nothing.
	/// </summary>
	void Awake(){
		initJointDrives ();
		setJointStrength (joints.tibiaL, legsNormalStrength);
		setJointStrength (joints.fibulaL, legsNormalStrength);
		setJointStrength (joints.footL, legsNormalStrength);
		setJointStrength (joints.footL2, feetNormalStrength);
		setJointStrength (joints.tibiaR, legsNormalStrength);
		setJointStrength (joints.fibulaR, legsNormalStrength);
		setJointStrength (joints.footR, legsNormalStrength);
		setJointStrength (joints.footR2, feetNormalStrength);
		setJointStrength (joints.neck, headNeckNormalStrength);
		setJointStrength (joints.neck2, headNeckNormalStrength);
		setJointStrength (joints.head, headNeckNormalStrength);
		setJointStrength (joints.frontSpine, spineNormalStrength);
		setJointStrength (joints.tail1, tailNormalStrength);
		setJointStrength (joints.tail2, tailNormalStrength);
		setJointStrength (joints.tail3, tailNormalStrength);
		setJointStrength (joints.tail4, tailNormalStrength);
		setJointStrength (joints.tail5, tailNormalStrength);
	}

	/// <summary>
	/// Every preset shares a maximumForce of 10,000,000, so only spring and damper differ. Springs
	/// from stiffest to weakest: legs 100000, feet and head attack 50000, spine, tail and partial
	/// 20000, head and neck 5000, temporary break 300, dead 20.
	/// </summary>
	protected void initJointDrives(){
		legsNormalStrength.maximumForce = 10000000;
		legsNormalStrength.positionSpring = 100000;
		legsNormalStrength.positionDamper = 1200;
		feetNormalStrength.maximumForce = 10000000;
		feetNormalStrength.positionSpring = 50000;
		feetNormalStrength.positionDamper = 1000;
		spineNormalStrength.maximumForce = 10000000;
		spineNormalStrength.positionSpring = 20000;
		spineNormalStrength.positionDamper = 1000;
		tailNormalStrength.maximumForce = 10000000;
		tailNormalStrength.positionSpring = 20000;
		tailNormalStrength.positionDamper = 1000;
		headNeckNormalStrength.maximumForce = 10000000;
		headNeckNormalStrength.positionSpring = 5000;
		headNeckNormalStrength.positionDamper = 1000;
		partialStrength.maximumForce = 10000000;
		partialStrength.positionSpring = 20000;
		partialStrength.positionDamper = 15000;
		tempBreakStrength.maximumForce = 10000000;
		tempBreakStrength.positionSpring = 300;
		tempBreakStrength.positionDamper = 50;
		deadStrength.maximumForce = 10000000;
		deadStrength.positionSpring = 20;
		deadStrength.positionDamper = 10;
		headNeckAttackStrength.maximumForce = 10000000;
		headNeckAttackStrength.positionSpring = 50000;
		headNeckAttackStrength.positionDamper = 2000;
	}

	public void breakAllLimbs ()
	{
		isAlive = false;
		setJointStrength (joints.tibiaL, deadStrength);
		setJointStrength (joints.fibulaL, deadStrength);
		setJointStrength (joints.footL, deadStrength);
		setJointStrength (joints.footL2, deadStrength);
		setJointStrength (joints.tibiaR, deadStrength);
		setJointStrength (joints.fibulaR, deadStrength);
		setJointStrength (joints.footR, deadStrength);
		setJointStrength (joints.footR2, deadStrength);
		setJointStrength (joints.neck, deadStrength);
		setJointStrength (joints.neck2, deadStrength);
		setJointStrength (joints.head, deadStrength);
		setJointStrength (joints.frontSpine, deadStrength);
		setJointStrength (joints.tail1, deadStrength);
		setJointStrength (joints.tail2, deadStrength);
		setJointStrength (joints.tail3, deadStrength);
		setJointStrength (joints.tail4, deadStrength);
		setJointStrength (joints.tail5, deadStrength);
	}

	/// <summary>
	/// Drops all 17 joints to spring 300, damper 50, whether or not isAlive is set. They stay that
	/// way until a restore or head setter is called.
	/// </summary>
	public void breakLimbsTemporarily ()
	{
		setJointStrength (joints.tibiaL, tempBreakStrength);
		setJointStrength (joints.fibulaL, tempBreakStrength);
		setJointStrength (joints.footL, tempBreakStrength);
		setJointStrength (joints.footL2, tempBreakStrength);
		setJointStrength (joints.tibiaR, tempBreakStrength);
		setJointStrength (joints.fibulaR, tempBreakStrength);
		setJointStrength (joints.footR, tempBreakStrength);
		setJointStrength (joints.footR2, tempBreakStrength);
		setJointStrength (joints.neck, tempBreakStrength);
		setJointStrength (joints.neck2, tempBreakStrength);
		setJointStrength (joints.head, tempBreakStrength);
		setJointStrength (joints.frontSpine, tempBreakStrength);
		setJointStrength (joints.tail1, tempBreakStrength);
		setJointStrength (joints.tail2, tempBreakStrength);
		setJointStrength (joints.tail3, tempBreakStrength);
		setJointStrength (joints.tail4, tempBreakStrength);
		setJointStrength (joints.tail5, tempBreakStrength);
	}

	/// <summary>
	/// Reapplies exactly the presets Awake used, so a temporary break followed by this call leaves
	/// the joints as they started.
	/// </summary>
	public void restoreLimbsStrength ()
	{
		if (isAlive) {
			setJointStrength (joints.tibiaL, legsNormalStrength);
			setJointStrength (joints.fibulaL, legsNormalStrength);
			setJointStrength (joints.footL, legsNormalStrength);
			setJointStrength (joints.footL2, feetNormalStrength);
			setJointStrength (joints.tibiaR, legsNormalStrength);
			setJointStrength (joints.fibulaR, legsNormalStrength);
			setJointStrength (joints.footR, legsNormalStrength);
			setJointStrength (joints.footR2, feetNormalStrength);
			setJointStrength (joints.neck, headNeckNormalStrength);
			setJointStrength (joints.neck2, headNeckNormalStrength);
			setJointStrength (joints.head, headNeckNormalStrength);
			setJointStrength (joints.frontSpine, spineNormalStrength);
			setJointStrength (joints.tail1, tailNormalStrength);
			setJointStrength (joints.tail2, tailNormalStrength);
			setJointStrength (joints.tail3, tailNormalStrength);
			setJointStrength (joints.tail4, tailNormalStrength);
			setJointStrength (joints.tail5, tailNormalStrength);
		}
	}

	/// <summary>
	/// Puts every joint, feet and head included, on the single partialStrength preset rather than
	/// on the per-region ones.
	/// </summary>
	public void restoreLimbsStrengthPartial ()
	{
		if (isAlive) {
			setJointStrength (joints.tibiaL, partialStrength);
			setJointStrength (joints.fibulaL, partialStrength);
			setJointStrength (joints.footL, partialStrength);
			setJointStrength (joints.footL2, partialStrength);
			setJointStrength (joints.tibiaR, partialStrength);
			setJointStrength (joints.fibulaR, partialStrength);
			setJointStrength (joints.footR, partialStrength);
			setJointStrength (joints.footR2, partialStrength);
			setJointStrength (joints.neck, partialStrength);
			setJointStrength (joints.neck2, partialStrength);
			setJointStrength (joints.head, partialStrength);
			setJointStrength (joints.frontSpine, partialStrength);
			setJointStrength (joints.tail1, partialStrength);
			setJointStrength (joints.tail2, partialStrength);
			setJointStrength (joints.tail3, partialStrength);
			setJointStrength (joints.tail4, partialStrength);
			setJointStrength (joints.tail5, partialStrength);
		}
	}

	public void setHeadNormalStrength ()
	{
		setJointStrength (joints.neck, headNeckNormalStrength);
		setJointStrength (joints.neck2, headNeckNormalStrength);
		setJointStrength (joints.head, headNeckNormalStrength);
	}

	/// <summary>
	/// The attack preset's spring of 50000 is ten times the normal head-and-neck 5000. Neither head
	/// setter checks isAlive.
	/// </summary>
	public void setHeadAttackStrength ()
	{
		setJointStrength (joints.neck, headNeckAttackStrength);
		setJointStrength (joints.neck2, headNeckAttackStrength);
		setJointStrength (joints.head, headNeckAttackStrength);
	}

	/// <summary>
	/// Applies the same drive to angularXDrive and angularYZDrive. Unity uses these only when the
	/// joint's rotationDriveMode is X and YZ, not Slerp. JointDrive is a struct, so the joint keeps
	/// its own copy, and a later edit to a preset field has no effect until this method runs again.
	/// </summary>
	protected void setJointStrength (ConfigurableJoint joint, JointDrive drive)
	{
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}
}
