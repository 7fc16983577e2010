/*
 * Switches the orca's spine and tail joints between three spring drives: a soft normal drive, a
 * stiff swim drive set on each fight call while an enemy exists, and a very weak dead drive used
 * on death. Awake builds the drives once, and they are copied onto joints held by the angle copy
 * component.
 */
using UnityEngine;

public class OrcaJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
	public OrcaAngleCopy joints;

	private JointDrive tailNormalStrength;

	private JointDrive tailSwimStrength;

	private JointDrive deadStrength;

	/// <summary>
	/// The swim spring of 500000 is 25 times the normal 20000, so the tail tracks its animation
	/// tightly. The dead spring of 200 is a hundredth of normal. All three share a maximum force of
	/// 10000000.
	/// </summary>
	private void Awake()
	{
		tailNormalStrength.maximumForce = 10000000f;
		tailNormalStrength.positionSpring = 20000f;
		tailNormalStrength.positionDamper = 2000f;
		tailSwimStrength.maximumForce = 10000000f;
		tailSwimStrength.positionSpring = 500000f;
		tailSwimStrength.positionDamper = 5000f;
		deadStrength.maximumForce = 10000000f;
		deadStrength.positionSpring = 200f;
		deadStrength.positionDamper = 50f;
	}

	public void breakAllLimbs()
	{
		setJointStrength(joints.tailFinLeft, deadStrength);
		setJointStrength(joints.tailFinRight, deadStrength);
		setJointStrength(joints.tail1, deadStrength);
		setJointStrength(joints.tail2, deadStrength);
		setJointStrength(joints.backSpine, deadStrength);
		setJointStrength(joints.head, deadStrength);
		setJointStrength(joints.leftFin, deadStrength);
		setJointStrength(joints.rightFin, deadStrength);
	}

	public void breakLimbsTemporarily()
	{
	}

	public void restoreLimbsStrength()
	{
	}

	public void restoreLimbsStrengthPartial()
	{
	}

	public void tailNormalJointStrength()
	{
		setJointStrength(joints.tail1, tailNormalStrength);
		setJointStrength(joints.tail2, tailNormalStrength);
		setJointStrength(joints.backSpine, tailNormalStrength);
	}

	public void tailSwimJointStrength()
	{
		setJointStrength(joints.tail1, tailSwimStrength);
		setJointStrength(joints.tail2, tailSwimStrength);
		setJointStrength(joints.backSpine, tailSwimStrength);
	}

	/// <summary>
	/// JointDrive is a struct, so each joint gets its own copy; the same drive goes on both the X
	/// and the Y/Z angular axes.
	/// </summary>
	protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}
}
