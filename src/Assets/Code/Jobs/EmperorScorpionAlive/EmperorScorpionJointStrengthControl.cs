/*
 * Gives the scorpion's tail, sting, arm and leg joints one of three spring and damper presets,
 * which Awake fills in. Awake then applies the stiff tail preset, so the tail and sting hold their
 * pose from the start. setTailStingStrength swaps the tail chain to a soft preset and
 * setTailNormalStrength restores the stiff one. breakAllLimbs puts all seventeen joints on the
 * weakest preset. setJointStrength does every write, putting the same drive on both angular axes.
 */
using UnityEngine;

using UnityEngine;

public class EmperorScorpionJointStrengthControl : MonoBehaviour, IJointStrengthControl
{

	public ConfigurableJoint tail1;
	public ConfigurableJoint tail2;
	public ConfigurableJoint tail3;
	public ConfigurableJoint tail4;
	public ConfigurableJoint tail5;
	public ConfigurableJoint tail6;
	public ConfigurableJoint sting;
	public ConfigurableJoint armR;
	public ConfigurableJoint armL;
	public ConfigurableJoint legR1;
	public ConfigurableJoint legL1;
	public ConfigurableJoint legR2;
	public ConfigurableJoint legL2;
	public ConfigurableJoint legR3;
	public ConfigurableJoint legL3;
	public ConfigurableJoint legR4;
	public ConfigurableJoint legL4;

	/// <summary>
	/// JointDrive is a struct, so these presets have zero spring and damper until Awake assigns
	/// them.
	/// </summary>
	private JointDrive deadStrength;
	private JointDrive tailStingStrength;
	private JointDrive tailNormalStrength;



	private void Awake()
	{

		// Spring 10 and damper 1 let the joints sag freely against gravity. maximumForce is large,
		// so only the spring and damper limit the drive.
		deadStrength.maximumForce = 10000000.0f;
		deadStrength.positionSpring = 10.0f;
		deadStrength.positionDamper = 1.0f;

		tailStingStrength.maximumForce = 10000000.0f;
		// Spring 50 is 2000 times softer than the normal preset's 100000, so the tail and sting
		// bend easily while this preset is on.
		tailStingStrength.positionSpring = 50;
		tailStingStrength.positionDamper = 5;

		tailNormalStrength.maximumForce = 10000000.0f;
		tailNormalStrength.positionSpring = 100000;
		tailNormalStrength.positionDamper = 5000;
		// Runs after all three presets are filled in; calling it earlier would push zeroed drives
		// onto the tail.
		setTailNormalStrength();
	}

	public void breakAllLimbs()
	{
		// Covers all 8 legs, both arms, the six tail segments and the sting.
		setJointStrength(legR1, deadStrength);
		setJointStrength(legR2, deadStrength);
		setJointStrength(legR3, deadStrength);
		setJointStrength(legR4, deadStrength);

		setJointStrength(legL1, deadStrength);
		setJointStrength(legL2, deadStrength);
		setJointStrength(legL3, deadStrength);
		setJointStrength(legL4, deadStrength);

		setJointStrength(armR, deadStrength);
		setJointStrength(armL, deadStrength);

		setJointStrength(tail1, deadStrength);
		setJointStrength(tail2, deadStrength);
		setJointStrength(tail3, deadStrength);
		setJointStrength(tail4, deadStrength);
		setJointStrength(tail5, deadStrength);
		setJointStrength(tail6, deadStrength);
		setJointStrength(sting, deadStrength);
	}

	public void setTailStingStrength()
	{
		setJointStrength(tail1, tailStingStrength);
		setJointStrength(tail2, tailStingStrength);
		setJointStrength(tail3, tailStingStrength);
		setJointStrength(tail4, tailStingStrength);
		setJointStrength(tail5, tailStingStrength);
		setJointStrength(tail6, tailStingStrength);
		setJointStrength(sting, tailStingStrength);
	}

	public void setTailNormalStrength()
	{
		setJointStrength(tail1, tailNormalStrength);
		setJointStrength(tail2, tailNormalStrength);
		setJointStrength(tail3, tailNormalStrength);
		setJointStrength(tail4, tailNormalStrength);
		setJointStrength(tail5, tailNormalStrength);
		setJointStrength(tail6, tailNormalStrength);
		setJointStrength(sting, tailNormalStrength);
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

	/// <summary>
	/// Because JointDrive is a struct, each joint gets its own copy. Writing both angularXDrive and
	/// angularYZDrive makes twist and swing use the same spring and damper.
	/// </summary>
	protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}
}
