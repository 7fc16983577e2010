using UnityEngine;

public class PolarBearJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
	public ConfigurableJoint frontTibiaR;

	public ConfigurableJoint frontFibulaR;

	public ConfigurableJoint frontTibiaL;

	public ConfigurableJoint frontFibulaL;

	public ConfigurableJoint backTibiaR;

	public ConfigurableJoint backFibulaR;

	public ConfigurableJoint backTibiaL;

	public ConfigurableJoint backFibulaL;

	public ConfigurableJoint neck;

	public ConfigurableJoint head;

	public ConfigurableJoint frontSpine;

	/// <summary>
	/// JointDrive is a struct, so each joint gets its own copy; changing a preset later affects no
	/// joint until it is applied again.
	/// </summary>
	private JointDrive limbsTopStrength;

	private JointDrive spineTopStrength;

	private JointDrive neckTopStrength;

	private JointDrive headTopStrength;

	private JointDrive neckAttackStrength;

	private JointDrive headAttackStrength;

	private JointDrive partialStrength;

	private JointDrive deadStrength;

	/// <summary>
	/// Legs: 1 intact, 2 broken. Neck and head: 1 normal, 2 stiffened for attack, 3 broken. Spine:
	/// 1 intact, 3 broken.
	/// </summary>
	private int frontLegsState = 1;

	private int hindLegsState = 1;

	private int spineState = 1;

	private int neckState = 1;

	private int headState = 1;

	private void Awake()
	{
		limbsTopStrength.maximumForce = 1E+07f;
		limbsTopStrength.positionSpring = 50000f;
		limbsTopStrength.positionDamper = 500f;
		spineTopStrength.maximumForce = 1E+07f;
		spineTopStrength.positionSpring = 15000f;
		spineTopStrength.positionDamper = 100f;
		neckTopStrength.maximumForce = 1E+07f;
		neckTopStrength.positionSpring = 1000f;
		neckTopStrength.positionDamper = 50f;
		headTopStrength.maximumForce = 1E+07f;
		headTopStrength.positionSpring = 1000f;
		headTopStrength.positionDamper = 50f;
		neckAttackStrength.maximumForce = 1E+07f;
		neckAttackStrength.positionSpring = 20000f;
		neckAttackStrength.positionDamper = 50f;
		headAttackStrength.maximumForce = 1E+07f;
		headAttackStrength.positionSpring = 20000f;
		headAttackStrength.positionDamper = 50f;
		limbsTopStrength.maximumForce = 1E+07f;
		limbsTopStrength.positionSpring = 50000f;
		limbsTopStrength.positionDamper = 500f;
		partialStrength.maximumForce = 1E+07f;
		partialStrength.positionSpring = 20000f;
		// The damper here equals the spring, so the partial preset is heavily damped.
		partialStrength.positionDamper = 20000f;
		deadStrength.maximumForce = 1E+07f;
		// Spring 5 and damper 1 leave a joint almost limp.
		deadStrength.positionSpring = 5f;
		deadStrength.positionDamper = 1f;
		setJointStrength(frontTibiaR, limbsTopStrength);
		setJointStrength(frontFibulaR, limbsTopStrength);
		setJointStrength(frontTibiaL, limbsTopStrength);
		setJointStrength(frontFibulaL, limbsTopStrength);
		setJointStrength(backTibiaR, limbsTopStrength);
		setJointStrength(backFibulaR, limbsTopStrength);
		setJointStrength(backTibiaL, limbsTopStrength);
		setJointStrength(backFibulaL, limbsTopStrength);
		setJointStrength(neck, neckTopStrength);
		setJointStrength(head, headTopStrength);
		setJointStrength(frontSpine, spineTopStrength);
	}

	public void breakHeadNeckSpine()
	{
		// State 3 is never restored by any restore method, so this break lasts.
		spineState = 3;
		neckState = 3;
		headState = 3;
		setJointStrength(neck, deadStrength);
		setJointStrength(head, deadStrength);
		setJointStrength(frontSpine, deadStrength);
	}

	public void breakFrontLegs()
	{
		frontLegsState = 2;
		setJointStrength(frontTibiaR, deadStrength);
		setJointStrength(frontFibulaR, deadStrength);
		setJointStrength(frontTibiaL, deadStrength);
		setJointStrength(frontFibulaL, deadStrength);
	}

	public void breakHindLegs()
	{
		hindLegsState = 2;
		setJointStrength(backTibiaR, deadStrength);
		setJointStrength(backFibulaR, deadStrength);
		setJointStrength(backTibiaL, deadStrength);
		setJointStrength(backFibulaL, deadStrength);
	}

	/// <summary>
	/// Leaves every state unchanged, so restoreLimbsStrength brings these joints back.
	/// </summary>
	public void breakSomeLimbsTemporarily()
	{
		setJointStrength(frontTibiaR, deadStrength);
		setJointStrength(frontFibulaR, deadStrength);
		setJointStrength(frontTibiaL, deadStrength);
		setJointStrength(frontFibulaL, deadStrength);
		setJointStrength(frontSpine, deadStrength);
	}

	public void breakLimbsTemporarily()
	{
		setJointStrength(frontTibiaR, deadStrength);
		setJointStrength(frontFibulaR, deadStrength);
		setJointStrength(frontTibiaL, deadStrength);
		setJointStrength(frontFibulaL, deadStrength);
		setJointStrength(backTibiaR, deadStrength);
		setJointStrength(backFibulaR, deadStrength);
		setJointStrength(backTibiaL, deadStrength);
		setJointStrength(backFibulaL, deadStrength);
		setJointStrength(neck, deadStrength);
		setJointStrength(head, deadStrength);
		setJointStrength(frontSpine, deadStrength);
	}

	public void restoreNeckAndHeadStrength()
	{
		// A stiffened state 2 drops back to normal top strength, while a broken state 3 is
		// skipped.
		if (neckState == 1 || neckState == 2)
		{
			neckState = 1;
			setJointStrength(neck, neckTopStrength);
		}
		if (headState == 1 || headState == 2)
		{
			headState = 1;
			setJointStrength(head, headTopStrength);
		}
	}

	public void stiffenNeckAndHeadStrength()
	{
		// Only stiffens from state 1, so a broken neck or head stays limp.
		if (neckState == 1)
		{
			neckState = 2;
			setJointStrength(neck, neckAttackStrength);
		}
		if (headState == 1)
		{
			headState = 2;
			setJointStrength(head, headAttackStrength);
		}
	}

	public void restoreSpineStrength()
	{
		// The spine only uses states 1 and 3, so only an unbroken spine is restored.
		if (spineState == 1)
		{
			setJointStrength(frontSpine, spineTopStrength);
		}
	}

	public void restoreLimbsStrength()
	{
		// Restores the spine, neck and head first, then each leg group still marked intact.
		restoreSpineStrength();
		restoreNeckAndHeadStrength();
		if (frontLegsState == 1)
		{
			setJointStrength(frontTibiaR, limbsTopStrength);
			setJointStrength(frontFibulaR, limbsTopStrength);
			setJointStrength(frontTibiaL, limbsTopStrength);
			setJointStrength(frontFibulaL, limbsTopStrength);
		}
		if (hindLegsState == 1)
		{
			setJointStrength(backTibiaR, limbsTopStrength);
			setJointStrength(backFibulaR, limbsTopStrength);
			setJointStrength(backTibiaL, limbsTopStrength);
			setJointStrength(backFibulaL, limbsTopStrength);
		}
	}

	private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		// The same drive goes to both the X and YZ angular drives, the pair a ConfigurableJoint
		// uses when its rotation drive mode is X and YZ.
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}

	public void breakAllLimbs()
	{
		breakHeadNeckSpine();
		breakFrontLegs();
		breakHindLegs();
	}

	/// <summary>
	/// The neck and head are not touched here, and the intact groups get the heavily damped partial
	/// drive instead of full strength.
	/// </summary>
	public void restoreLimbsStrengthPartial()
	{
		if (spineState == 1)
		{
			setJointStrength(frontSpine, partialStrength);
		}
		if (frontLegsState == 1)
		{
			setJointStrength(frontTibiaR, partialStrength);
			setJointStrength(frontFibulaR, partialStrength);
			setJointStrength(frontTibiaL, partialStrength);
			setJointStrength(frontFibulaL, partialStrength);
		}
		if (hindLegsState == 1)
		{
			setJointStrength(backTibiaR, partialStrength);
			setJointStrength(backFibulaR, partialStrength);
			setJointStrength(backTibiaL, partialStrength);
			setJointStrength(backFibulaL, partialStrength);
		}
	}
}
