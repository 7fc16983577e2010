/*
 * Sets the spring and damper drives on the leg, neck and front spine joints to make the body
 * stiff, partly stiff or limp. Six drive presets are built in Awake. Small state integers record
 * which parts are permanently broken or stiffened, so the temporary limpness from
 * breakLimbsTemporarily can be undone without reviving broken parts. The balance code limps the
 * body first, then restores partial strength, then full strength.
 */
using UnityEngine;

public class ElephantMAJointStrengthControl1 : MonoBehaviour, IJointStrengthControl
{
	public ConfigurableJoint frontTibiaR;

	public ConfigurableJoint frontFibulaR;

	public ConfigurableJoint frontTibiaL;

	public ConfigurableJoint frontFibulaL;

	public ConfigurableJoint backTibiaR;

	public ConfigurableJoint backFibulaR;

	public ConfigurableJoint backTibiaL;

	public ConfigurableJoint backFibulaL;

	public ConfigurableJoint frontHooveR;

	public ConfigurableJoint frontHooveL;

	public ConfigurableJoint backHooveR;

	public ConfigurableJoint backHooveL;

	public ConfigurableJoint neck;

	public ConfigurableJoint frontSpine;

	private JointDrive limbsTopStrength;

	private JointDrive limbsPartialStrength;

	private JointDrive spineTopStrength;

	private JointDrive neckTopStrength;

	private JointDrive neckAttackStrength;

	private JointDrive deadStrength;

	/// <summary>
	/// For each part, state 1 is normal. State 2 means broken for legs and stiffened for the neck,
	/// and state 3 means broken for the spine and neck.
	/// </summary>
	private int frontLegsState = 1;

	private int hindLegsState = 1;

	private int spineState = 1;

	private int neckState = 1;

	/// <summary>
	/// JointDrive is a struct, so each preset is this component's own copy. All of them share a
	/// 1E+07 force cap and differ only in spring and damper.
	/// </summary>
	private void Awake()
	{
		limbsTopStrength.maximumForce = 1E+07f;
		limbsTopStrength.positionSpring = 300000f;
		limbsTopStrength.positionDamper = 2000f;

		limbsPartialStrength.maximumForce = 1E+07f;
		limbsPartialStrength.positionSpring = 300000f;
		limbsPartialStrength.positionDamper = 50000f;

		spineTopStrength.maximumForce = 1E+07f;
		spineTopStrength.positionSpring = 100000f;
		spineTopStrength.positionDamper = 10000f;

		neckTopStrength.maximumForce = 1E+07f;
		neckTopStrength.positionSpring = 10000f;
		neckTopStrength.positionDamper = 500f;

		neckAttackStrength.maximumForce = 1E+07f;
		neckAttackStrength.positionSpring = 50000f;
		neckAttackStrength.positionDamper = 1000f;

		// Spring and damper far below the other presets (20 and 5, against at least 10000 and
		// 500).
		deadStrength.maximumForce = 1E+07f;
		deadStrength.positionSpring = 20f;
		deadStrength.positionDamper = 5f;

		setJointStrength(frontTibiaR, limbsTopStrength);
		setJointStrength(frontFibulaR, limbsTopStrength);
		setJointStrength(frontTibiaL, limbsTopStrength);
		setJointStrength(frontFibulaL, limbsTopStrength);
		setJointStrength(backTibiaR, limbsTopStrength);
		setJointStrength(backFibulaR, limbsTopStrength);
		setJointStrength(backTibiaL, limbsTopStrength);
		setJointStrength(backFibulaL, limbsTopStrength);
		setJointStrength(neck, neckTopStrength);
		setJointStrength(frontSpine, spineTopStrength);
	}

	public void breakNeckSpine()
	{
		spineState = 3;
		neckState = 3;
		setJointStrength(neck, deadStrength);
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
	/// Makes every driven joint limp but leaves the state integers alone, so the restore methods
	/// later know what to bring back.
	/// </summary>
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
		setJointStrength(frontSpine, deadStrength);
	}

	/// <summary>
	/// A broken neck in state 3 stays limp; a stiffened neck is returned to normal.
	/// </summary>
	public void restoreNeckStrength()
	{
		if (neckState == 1 || neckState == 2) {
			neckState = 1;
			setJointStrength(neck, neckTopStrength);
		}
	}

	/// <summary>
	/// Works only from normal, so a broken neck isn't stiffened and a repeated call does nothing.
	/// </summary>
	public void stiffenNeckStrength()
	{
		if (neckState == 1) {
			neckState = 2;
			setJointStrength(neck, neckAttackStrength);
		}
	}

	/// <summary>
	/// Does nothing once the spine is broken.
	/// </summary>
	public void restoreSpineStrength()
	{
		if (spineState == 1) {
			setJointStrength(frontSpine, spineTopStrength);
		}
	}

	/// <summary>
	/// Rebuilds the drives from the states: normal legs get top strength, broken legs stay limp,
	/// and a stiffened neck keeps its attack drive.
	/// </summary>
	public void restoreLimbsStrength()
	{
		if (spineState == 1) {
			setJointStrength(frontSpine, spineTopStrength);
		}
		if (neckState == 1) {
			setJointStrength(neck, neckTopStrength);
		}
		else if (neckState == 2) {
			setJointStrength(neck, neckAttackStrength);
		}
		if (frontLegsState == 1) {
			setJointStrength(frontTibiaR, limbsTopStrength);
			setJointStrength(frontFibulaR, limbsTopStrength);
			setJointStrength(frontTibiaL, limbsTopStrength);
			setJointStrength(frontFibulaL, limbsTopStrength);
		}
		if (hindLegsState == 1) {
			setJointStrength(backTibiaR, limbsTopStrength);
			setJointStrength(backFibulaR, limbsTopStrength);
			setJointStrength(backTibiaL, limbsTopStrength);
			setJointStrength(backFibulaL, limbsTopStrength);
		}
	}

	/// <summary>
	/// Same as restoreLimbsStrength, except that legs get a damper of 50000 instead of 2000, so
	/// they are heavily damped while getting up.
	/// </summary>
	public void restoreLimbsStrengthPartial()
	{
		if (spineState == 1) {
			setJointStrength(frontSpine, spineTopStrength);
		}
		if (neckState == 1) {
			setJointStrength(neck, neckTopStrength);
		}
		else if (neckState == 2) {
			setJointStrength(neck, neckAttackStrength);
		}
		if (frontLegsState == 1) {
			setJointStrength(frontTibiaR, limbsPartialStrength);
			setJointStrength(frontFibulaR, limbsPartialStrength);
			setJointStrength(frontTibiaL, limbsPartialStrength);
			setJointStrength(frontFibulaL, limbsPartialStrength);
		}
		if (hindLegsState == 1) {
			setJointStrength(backTibiaR, limbsPartialStrength);
			setJointStrength(backFibulaR, limbsPartialStrength);
			setJointStrength(backTibiaL, limbsPartialStrength);
			setJointStrength(backFibulaL, limbsPartialStrength);
		}
	}

	private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		// Both angular drives get the same spring, damper and force cap.
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}

	/// <summary>
	/// Sets every part's state to broken, so no restore method brings these joints back.
	/// </summary>
	public void breakAllLimbs()
	{
		breakNeckSpine();
		breakFrontLegs();
		breakHindLegs();
	}
}
