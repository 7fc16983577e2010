/*
 * Sets the angular drive strength of the joints listed in a TerrorJointAngleCopy, switching whole
 * groups between normal, partial, weak and near-limp drives. Each group (legs, head and neck,
 * spine, tail) has a state flag that starts at 1 and is set to 2 by breakAllLimbs. Both restore
 * methods touch only groups still at 1, so after breakAllLimbs neither restores anything, while
 * breakLimbsTemporarily leaves the flags alone and can be undone. The drives are built in
 * initJointDrives during Awake and copied onto each joint by setJointStrength. The jaw joint is
 * never given a drive here.
 */
using UnityEngine;

public class TerrorJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
	public TerrorJointAngleCopy joints;

	/// <summary>
	/// 1 means normal and 2 means broken; the restore methods read these flags to skip broken
	/// groups.
	/// </summary>
	private int arsmState = 1;
	private int legsState = 1;
	private int spineState = 1;
	private int tailState = 1;
	private int headState = 1;

	/// <summary>
	/// JointDrive is a struct, so each assignment in setJointStrength copies these values; changing
	/// a field later has no effect on a joint until it is set again.
	/// </summary>
	protected JointDrive armsNormalStrength;
	protected JointDrive legsNormalStrength;
	protected JointDrive spineNormalStrength;
	protected JointDrive tailNormalStrength;
	protected JointDrive headNeckNormalStrength;
	protected JointDrive partialStrength;
	protected JointDrive tempBreakStrength;
	protected JointDrive deadStrength;

	private void Awake ()
	{
		// Must come first: until it runs every drive field is all zeros, so the calls below would
		// give the joints no spring. Every joint used here must be assigned in joints, since
		// setJointStrength writes through it.
		initJointDrives();
		setJointStrength (joints.tibiaL, legsNormalStrength);
		setJointStrength (joints.fibulaL, legsNormalStrength);
		setJointStrength (joints.footL, legsNormalStrength);

		setJointStrength (joints.tibiaR, legsNormalStrength);
		setJointStrength (joints.fibulaR, legsNormalStrength);
		setJointStrength (joints.footR, legsNormalStrength);

		setJointStrength (joints.neck1, headNeckNormalStrength);
		setJointStrength (joints.neck2, headNeckNormalStrength);
		setJointStrength (joints.neck3, headNeckNormalStrength);
		setJointStrength (joints.head, headNeckNormalStrength);
		
		setJointStrength (joints.frontSpine, spineNormalStrength);

		setJointStrength (joints.tail1, tailNormalStrength);
	}
	
	public void breakAllLimbs ()
	{
		arsmState = 2; //broken
		legsState = 2; //broken
		spineState = 2; //broken
		tailState = 2; //broken
		headState = 2; //broken
		
		setJointStrength (joints.tibiaL, deadStrength);
		setJointStrength (joints.fibulaL, deadStrength);
		setJointStrength (joints.footL, deadStrength);

		setJointStrength (joints.tibiaR, deadStrength);
		setJointStrength (joints.fibulaR, deadStrength);
		setJointStrength (joints.footR, deadStrength);

		setJointStrength (joints.neck1, deadStrength);
		setJointStrength (joints.neck2, deadStrength);
		setJointStrength (joints.neck3, deadStrength);
		setJointStrength (joints.head, deadStrength);
		
		setJointStrength (joints.frontSpine, deadStrength);
		setJointStrength (joints.tail1, deadStrength);
	}
	
	public void breakLimbsTemporarily ()
	{
		// The state flags are not changed, so either restore method can later bring each group
		// back.
		setJointStrength (joints.tibiaL, tempBreakStrength);
		setJointStrength (joints.fibulaL, tempBreakStrength);
		setJointStrength (joints.footL, tempBreakStrength);

		setJointStrength (joints.tibiaR, tempBreakStrength);
		setJointStrength (joints.fibulaR, tempBreakStrength);
		setJointStrength (joints.footR, tempBreakStrength);

		setJointStrength (joints.neck1, tempBreakStrength);
		setJointStrength (joints.neck2, tempBreakStrength);
		setJointStrength (joints.neck3, tempBreakStrength);
		setJointStrength (joints.head, tempBreakStrength);
		
		setJointStrength (joints.frontSpine, tempBreakStrength);
		setJointStrength (joints.tail1, tempBreakStrength);
	}
	
	public void restoreLimbsStrength ()
	{
		if (legsState == 1) {
			setJointStrength (joints.tibiaL, legsNormalStrength);
			setJointStrength (joints.fibulaL, legsNormalStrength);
			setJointStrength (joints.footL, legsNormalStrength);

			setJointStrength (joints.tibiaR, legsNormalStrength);
			setJointStrength (joints.fibulaR, legsNormalStrength);
			setJointStrength (joints.footR, legsNormalStrength);
		}
		
		if (headState == 1) {
			setJointStrength (joints.neck1, headNeckNormalStrength);
			setJointStrength (joints.neck2, headNeckNormalStrength);
			setJointStrength (joints.neck3, headNeckNormalStrength);
			setJointStrength (joints.head, headNeckNormalStrength);
		}
		
		if (spineState == 1) {
			setJointStrength (joints.frontSpine, spineNormalStrength);
		}
		
		if (tailState == 1) {
			setJointStrength (joints.tail1, tailNormalStrength);
		}
	}
	
	public void restoreLimbsStrengthPartial() {
		if (legsState == 1) {
			// Every group gets the same partialStrength whatever its normal drive, so legs drop
			// from a spring of 1,000,000 to 50,000 while their damper rises from 20,000 to 50,000.
			setJointStrength(joints.tibiaL, partialStrength);
			setJointStrength(joints.fibulaL, partialStrength);
			setJointStrength(joints.footL, partialStrength);

			setJointStrength(joints.tibiaR, partialStrength);
			setJointStrength(joints.fibulaR, partialStrength);
			setJointStrength(joints.footR, partialStrength);
		}
		
		if (headState == 1) {
			setJointStrength(joints.neck1, partialStrength);
			setJointStrength(joints.neck2, partialStrength);
			setJointStrength(joints.neck3, partialStrength);
			setJointStrength(joints.head, partialStrength);
		}
		
		if (spineState == 1) {
			setJointStrength(joints.frontSpine, partialStrength);
		}
		
		if (tailState == 1) {
			setJointStrength(joints.tail1, partialStrength);
		}
	}
	
	protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		// The same drive goes to both properties, so the joint resists rotation about X with the
		// same spring and damper as about Y and Z.
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}
		
	protected void initJointDrives()
	{
		// maximumForce is 10,000,000 in every drive, so the drives differ only in spring and
		// damper; the legs are stiffest, with ten times the spring of the spine, tail and head.
		legsNormalStrength.maximumForce = 10000000.0f;
		legsNormalStrength.positionSpring = 1000000.0f;
		legsNormalStrength.positionDamper = 20000.0f;
		
		//tibia and fibula must have the same damper, or there will be a torque difference which will result in unintentionally pushing the body from the ground
		
		spineNormalStrength.maximumForce = 10000000.0f;
		spineNormalStrength.positionSpring = 100000.0f;
		spineNormalStrength.positionDamper = 10000.0f;
		
		tailNormalStrength.maximumForce = 10000000.0f;
		tailNormalStrength.positionSpring = 100000.0f;
		tailNormalStrength.positionDamper = 10000.0f;
		
		headNeckNormalStrength.maximumForce = 10000000.0f;
		headNeckNormalStrength.positionSpring = 100000.0f;
		headNeckNormalStrength.positionDamper = 1000.0f;
		
		partialStrength.maximumForce = 10000000.0f;
		partialStrength.positionSpring = 50000.0f;
		partialStrength.positionDamper = 50000.0f;
		
		// The weak drives step down sharply: tempBreakStrength keeps a spring of 500, 1/200 of the
		// spine spring, and deadStrength only 20, leaving the joints close to limp.
		tempBreakStrength.maximumForce = 10000000.0f;
		tempBreakStrength.positionSpring = 500.0f;
		tempBreakStrength.positionDamper = 50.0f;
		
		deadStrength.maximumForce = 10000000.0f;
		deadStrength.positionSpring = 20.0f;
		deadStrength.positionDamper = 10.0f;
	}
}
