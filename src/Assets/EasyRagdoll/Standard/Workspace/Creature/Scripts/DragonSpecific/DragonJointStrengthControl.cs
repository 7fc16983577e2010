/*
 * Sets how stiffly the dragon's ragdoll joints follow their targets, by writing JointDrive presets
 * into ConfigurableJoints reached through a DragonAngleCopy. Awake builds nine presets and then
 * applies the normal set: normal ones per body region, weaker grab and fire presets for the legs
 * and neck, and a nearly limp dead preset. The set methods switch the legs or neck between
 * presets, and breakLimbsTemporarily makes every listed joint limp. breakAllLimbs does the same
 * and also clears alive, after which restoreLimbsStrength and restoreLimbsStrengthPartial change
 * nothing. Awake must run before any of these, since until then the presets hold default
 * JointDrive values.
 */
using UnityEngine;

public class DragonJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
	/// <summary>
	/// JointDrive is a struct, so each preset is filled in place and copied into a joint when
	/// applied; editing a preset later changes no joint until it is applied again. Every preset
	/// uses the same maximumForce of 1e7, and only spring and damper differ. For example, the legs
	/// use a spring of 200000 normally and 20000 when grabbing, a tenth as stiff.
	/// </summary>
	private void Awake()
	{
		this.tailNormalStrength.maximumForce = 1E+07f;
		this.tailNormalStrength.positionSpring = 20000f;
		this.tailNormalStrength.positionDamper = 2000f;
		this.legsNormalStrength.maximumForce = 1E+07f;
		this.legsNormalStrength.positionSpring = 200000f;
		this.legsNormalStrength.positionDamper = 50000f;
		this.spineNormalStrength.maximumForce = 1E+07f;
		this.spineNormalStrength.positionSpring = 200000f;
		this.spineNormalStrength.positionDamper = 50000f;
		this.wingsNormalStrength.maximumForce = 1E+07f;
		this.wingsNormalStrength.positionSpring = 200000f;
		this.wingsNormalStrength.positionDamper = 2000f;
		this.neckNormalStrength.maximumForce = 1E+07f;
		this.neckNormalStrength.positionSpring = 50000f;
		this.neckNormalStrength.positionDamper = 5000f;
		this.legsGrabStrength.maximumForce = 1E+07f;
		this.legsGrabStrength.positionSpring = 20000f;
		this.legsGrabStrength.positionDamper = 5000f;
		this.neckGrabStrength.maximumForce = 1E+07f;
		this.neckGrabStrength.positionSpring = 1000f;
		this.neckGrabStrength.positionDamper = 500f;
		this.neckFireStrength.maximumForce = 1E+07f;
		this.neckFireStrength.positionSpring = 1000f;
		this.neckFireStrength.positionDamper = 50f;
		// With a spring of 10 and a damper of 5 the joints barely resist, so the body falls as a
		// loose ragdoll.
		this.deadStrength.maximumForce = 1E+07f;
		this.deadStrength.positionSpring = 10f;
		this.deadStrength.positionDamper = 5f;
		// alive is still true from its field initializer here, so the normal presets are applied.
		this.restoreLimbsStrength();
	}

	/// <summary>
	/// Applies the normal presets to the 25 listed joints: tail 6, legs 8, the front spine, wings
	/// 6, neck 3 and the head. It returns without change once breakAllLimbs has run.
	/// </summary>
	public void restoreLimbsStrength()
	{
		if (!this.alive)
		{
			return;
		}
		this.setJointStrength(this.joints.tail1, this.tailNormalStrength);
		this.setJointStrength(this.joints.tail2, this.tailNormalStrength);
		this.setJointStrength(this.joints.tail3, this.tailNormalStrength);
		this.setJointStrength(this.joints.tail4, this.tailNormalStrength);
		this.setJointStrength(this.joints.tail5, this.tailNormalStrength);
		this.setJointStrength(this.joints.tail6, this.tailNormalStrength);
		this.setJointStrength(this.joints.tibiaL, this.legsNormalStrength);
		this.setJointStrength(this.joints.fibulaL, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot1L, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot2L, this.legsNormalStrength);
		this.setJointStrength(this.joints.tibiaR, this.legsNormalStrength);
		this.setJointStrength(this.joints.fibulaR, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot1R, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot2R, this.legsNormalStrength);
		this.setJointStrength(this.joints.frontSpine, this.spineNormalStrength);
		this.setJointStrength(this.joints.wingL1, this.wingsNormalStrength);
		this.setJointStrength(this.joints.wingL2, this.wingsNormalStrength);
		this.setJointStrength(this.joints.wingL3, this.wingsNormalStrength);
		this.setJointStrength(this.joints.wingR1, this.wingsNormalStrength);
		this.setJointStrength(this.joints.wingR2, this.wingsNormalStrength);
		this.setJointStrength(this.joints.wingR3, this.wingsNormalStrength);
		this.setJointStrength(this.joints.neck1, this.neckNormalStrength);
		this.setJointStrength(this.joints.neck2, this.neckNormalStrength);
		this.setJointStrength(this.joints.neck3, this.neckNormalStrength);
		this.setJointStrength(this.joints.head, this.neckNormalStrength);
	}

	/// <summary>
	/// Death is one-way, because nothing in this class sets alive back to true.
	/// </summary>
	public void breakAllLimbs()
	{
		this.alive = false;
		this.breakLimbsTemporarily();
	}

	/// <summary>
	/// Sets the same 25 joints to deadStrength without touching alive, so a later
	/// restoreLimbsStrength stiffens them again while the dragon lives.
	/// </summary>
	public void breakLimbsTemporarily()
	{
		this.setJointStrength(this.joints.tail1, this.deadStrength);
		this.setJointStrength(this.joints.tail2, this.deadStrength);
		this.setJointStrength(this.joints.tail3, this.deadStrength);
		this.setJointStrength(this.joints.tail4, this.deadStrength);
		this.setJointStrength(this.joints.tail5, this.deadStrength);
		this.setJointStrength(this.joints.tail6, this.deadStrength);
		this.setJointStrength(this.joints.tibiaL, this.deadStrength);
		this.setJointStrength(this.joints.fibulaL, this.deadStrength);
		this.setJointStrength(this.joints.foot1L, this.deadStrength);
		this.setJointStrength(this.joints.foot2L, this.deadStrength);
		this.setJointStrength(this.joints.tibiaR, this.deadStrength);
		this.setJointStrength(this.joints.fibulaR, this.deadStrength);
		this.setJointStrength(this.joints.foot1R, this.deadStrength);
		this.setJointStrength(this.joints.foot2R, this.deadStrength);
		this.setJointStrength(this.joints.frontSpine, this.deadStrength);
		this.setJointStrength(this.joints.wingL1, this.deadStrength);
		this.setJointStrength(this.joints.wingL2, this.deadStrength);
		this.setJointStrength(this.joints.wingL3, this.deadStrength);
		this.setJointStrength(this.joints.wingR1, this.deadStrength);
		this.setJointStrength(this.joints.wingR2, this.deadStrength);
		this.setJointStrength(this.joints.wingR3, this.deadStrength);
		this.setJointStrength(this.joints.neck1, this.deadStrength);
		this.setJointStrength(this.joints.neck2, this.deadStrength);
		this.setJointStrength(this.joints.neck3, this.deadStrength);
		this.setJointStrength(this.joints.head, this.deadStrength);
	}

	/// <summary>
	/// Delegates to restoreLimbsStrength, so it restores every listed joint and likewise does
	/// nothing after death.
	/// </summary>
	public void restoreLimbsStrengthPartial()
	{
		this.restoreLimbsStrength();
	}

	/// <summary>
	/// Like the other leg and neck setters, this one does not check alive, so it writes its preset
	/// even after breakAllLimbs.
	/// </summary>
	public void setLegsGrabStrength()
	{
		this.setJointStrength(this.joints.tibiaL, this.legsGrabStrength);
		this.setJointStrength(this.joints.fibulaL, this.legsGrabStrength);
		this.setJointStrength(this.joints.foot1L, this.legsGrabStrength);
		this.setJointStrength(this.joints.foot2L, this.legsGrabStrength);
		this.setJointStrength(this.joints.tibiaR, this.legsGrabStrength);
		this.setJointStrength(this.joints.fibulaR, this.legsGrabStrength);
		this.setJointStrength(this.joints.foot1R, this.legsGrabStrength);
		this.setJointStrength(this.joints.foot2R, this.legsGrabStrength);
	}

	public void setLegsNormalStrength()
	{
		this.setJointStrength(this.joints.tibiaL, this.legsNormalStrength);
		this.setJointStrength(this.joints.fibulaL, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot1L, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot2L, this.legsNormalStrength);
		this.setJointStrength(this.joints.tibiaR, this.legsNormalStrength);
		this.setJointStrength(this.joints.fibulaR, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot1R, this.legsNormalStrength);
		this.setJointStrength(this.joints.foot2R, this.legsNormalStrength);
	}

	public void setNeckFireStrength()
	{
		this.setJointStrength(this.joints.neck1, this.neckFireStrength);
		this.setJointStrength(this.joints.neck2, this.neckFireStrength);
		this.setJointStrength(this.joints.neck3, this.neckFireStrength);
		this.setJointStrength(this.joints.head, this.neckFireStrength);
	}

	/// <summary>
	/// Biting uses neckGrabStrength (spring 1000, damper 500). Fire uses the same spring with a
	/// damper of 50, so the neck swings more freely while breathing fire.
	/// </summary>
	public void setNeckBiteStrength()
	{
		this.setJointStrength(this.joints.neck1, this.neckGrabStrength);
		this.setJointStrength(this.joints.neck2, this.neckGrabStrength);
		this.setJointStrength(this.joints.neck3, this.neckGrabStrength);
		this.setJointStrength(this.joints.head, this.neckGrabStrength);
	}

	public void setNeckNormalStrength()
	{
		this.setJointStrength(this.joints.neck1, this.neckNormalStrength);
		this.setJointStrength(this.joints.neck2, this.neckNormalStrength);
		this.setJointStrength(this.joints.neck3, this.neckNormalStrength);
		this.setJointStrength(this.joints.head, this.neckNormalStrength);
	}

	/// <summary>
	/// Writes the same drive to the twist axis and to the swing axes, so each preset acts equally
	/// on all rotation axes.
	/// </summary>
	protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
	{
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}

	/// <summary>
	/// Only breakAllLimbs sets this to false; it gates restoreLimbsStrength.
	/// </summary>
	private bool alive = true;

	/// <summary>
	/// Source of every ConfigurableJoint reference that the preset methods read.
	/// </summary>
	public DragonAngleCopy joints;

	private JointDrive tailNormalStrength;

	private JointDrive legsNormalStrength;

	private JointDrive spineNormalStrength;

	private JointDrive wingsNormalStrength;

	private JointDrive neckNormalStrength;

	private JointDrive legsGrabStrength;

	private JointDrive neckGrabStrength;

	private JointDrive neckFireStrength;

	private JointDrive deadStrength;
}
