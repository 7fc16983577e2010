/*
 * Makes the physical hydra follow a posed reference skeleton. Every physics step, each driven
 * ConfigurableJoint's targetRotation is set from the local rotation of its matching reference
 * transform, converted by the base class's getRotation. Twelve leg joints are driven (tibia,
 * fibula and hoove on each side, front and back), plus twenty-five neck, head and jaw joints, five
 * per head, so the joints' drives aim at the reference pose. The assignments are independent of
 * one another, so their order does not matter.
 */
using UnityEngine;

public class HydraNewAngleCopy : AnimJointAngleCopy
{
	/// <summary>
	/// Runs in FixedUpdate, so the targets change at the physics rate, in step with the forces
	/// acting on the joints. Each pair must match by name; pairing a joint with the wrong reference
	/// would drive it toward another bone's rotation. A missing reference or joint throws at that
	/// assignment and skips every later assignment for that step.
	/// </summary>
	private void FixedUpdate()
	{
		this.backTibiaL.targetRotation = base.getRotation(this.backTibiaLRef.localRotation);
		this.backFibulaL.targetRotation = base.getRotation(this.backFibulaLRef.localRotation);
		this.backHooveL.targetRotation = base.getRotation(this.backHooveLRef.localRotation);
		this.backTibiaR.targetRotation = base.getRotation(this.backTibiaRRef.localRotation);
		this.backFibulaR.targetRotation = base.getRotation(this.backFibulaRRef.localRotation);
		this.backHooveR.targetRotation = base.getRotation(this.backHooveRRef.localRotation);
		this.frontTibiaL.targetRotation = base.getRotation(this.frontTibiaLRef.localRotation);
		this.frontFibulaL.targetRotation = base.getRotation(this.frontFibulaLRef.localRotation);
		this.frontHooveL.targetRotation = base.getRotation(this.frontHooveLRef.localRotation);
		this.frontTibiaR.targetRotation = base.getRotation(this.frontTibiaRRef.localRotation);
		this.frontFibulaR.targetRotation = base.getRotation(this.frontFibulaRRef.localRotation);
		this.frontHooveR.targetRotation = base.getRotation(this.frontHooveRRef.localRotation);
		// Each head's chain runs from neck1 through neck3 to head and jaw, repeated for left2,
		// left1, middle, right1 and right2.
		this.left2Neck1.targetRotation = base.getRotation(this.left2Neck1Ref.localRotation);
		this.left2Neck2.targetRotation = base.getRotation(this.left2Neck2Ref.localRotation);
		this.left2Neck3.targetRotation = base.getRotation(this.left2Neck3Ref.localRotation);
		this.left2Head.targetRotation = base.getRotation(this.left2HeadRef.localRotation);
		this.left2Jaw.targetRotation = base.getRotation(this.left2JawRef.localRotation);
		this.left1Neck1.targetRotation = base.getRotation(this.left1Neck1Ref.localRotation);
		this.left1Neck2.targetRotation = base.getRotation(this.left1Neck2Ref.localRotation);
		this.left1Neck3.targetRotation = base.getRotation(this.left1Neck3Ref.localRotation);
		this.left1Head.targetRotation = base.getRotation(this.left1HeadRef.localRotation);
		this.left1Jaw.targetRotation = base.getRotation(this.left1JawRef.localRotation);
		this.middleNeck1.targetRotation = base.getRotation(this.middleNeck1Ref.localRotation);
		this.middleNeck2.targetRotation = base.getRotation(this.middleNeck2Ref.localRotation);
		this.middleNeck3.targetRotation = base.getRotation(this.middleNeck3Ref.localRotation);
		this.middleHead.targetRotation = base.getRotation(this.middleHeadRef.localRotation);
		this.middleJaw.targetRotation = base.getRotation(this.middleJawRef.localRotation);
		this.right1Neck1.targetRotation = base.getRotation(this.right1Neck1Ref.localRotation);
		this.right1Neck2.targetRotation = base.getRotation(this.right1Neck2Ref.localRotation);
		this.right1Neck3.targetRotation = base.getRotation(this.right1Neck3Ref.localRotation);
		this.right1Head.targetRotation = base.getRotation(this.right1HeadRef.localRotation);
		this.right1Jaw.targetRotation = base.getRotation(this.right1JawRef.localRotation);
		this.right2Neck1.targetRotation = base.getRotation(this.right2Neck1Ref.localRotation);
		this.right2Neck2.targetRotation = base.getRotation(this.right2Neck2Ref.localRotation);
		this.right2Neck3.targetRotation = base.getRotation(this.right2Neck3Ref.localRotation);
		this.right2Head.targetRotation = base.getRotation(this.right2HeadRef.localRotation);
		this.right2Jaw.targetRotation = base.getRotation(this.right2JawRef.localRotation);
	}

	/// <summary>
	/// Source transforms for the pose. Only their localRotation is read, so their position, and any
	/// rotation of their parents, has no effect on the targets.
	/// </summary>
	public Transform backTibiaLRef;

	public Transform backFibulaLRef;

	public Transform backHooveLRef;

	public Transform backTibiaRRef;

	public Transform backFibulaRRef;

	public Transform backHooveRRef;

	public Transform frontTibiaLRef;

	public Transform frontFibulaLRef;

	public Transform frontHooveLRef;

	public Transform frontTibiaRRef;

	public Transform frontFibulaRRef;

	public Transform frontHooveRRef;

	public Transform left2Neck1Ref;

	public Transform left2Neck2Ref;

	public Transform left2Neck3Ref;

	public Transform left2HeadRef;

	public Transform left2JawRef;

	public Transform left1Neck1Ref;

	public Transform left1Neck2Ref;

	public Transform left1Neck3Ref;

	public Transform left1HeadRef;

	public Transform left1JawRef;

	public Transform middleNeck1Ref;

	public Transform middleNeck2Ref;

	public Transform middleNeck3Ref;

	public Transform middleHeadRef;

	public Transform middleJawRef;

	public Transform right1Neck1Ref;

	public Transform right1Neck2Ref;

	public Transform right1Neck3Ref;

	public Transform right1HeadRef;

	public Transform right1JawRef;

	public Transform right2Neck1Ref;

	public Transform right2Neck2Ref;

	public Transform right2Neck3Ref;

	public Transform right2HeadRef;

	public Transform right2JawRef;

	/// <summary>
	/// Joints driven by the pose. Each written joint has a reference field of the same name with a
	/// Ref suffix above.
	/// </summary>
	public ConfigurableJoint frontSpine;

	public ConfigurableJoint backTibiaL;

	public ConfigurableJoint backFibulaL;

	public ConfigurableJoint backHooveL;

	public ConfigurableJoint backTibiaR;

	public ConfigurableJoint backFibulaR;

	public ConfigurableJoint backHooveR;

	public ConfigurableJoint frontTibiaL;

	public ConfigurableJoint frontFibulaL;

	public ConfigurableJoint frontHooveL;

	public ConfigurableJoint frontTibiaR;

	public ConfigurableJoint frontFibulaR;

	public ConfigurableJoint frontHooveR;

	public ConfigurableJoint left2Neck1;

	public ConfigurableJoint left2Neck2;

	public ConfigurableJoint left2Neck3;

	public ConfigurableJoint left2Head;

	public ConfigurableJoint left2Jaw;

	public ConfigurableJoint left1Neck1;

	public ConfigurableJoint left1Neck2;

	public ConfigurableJoint left1Neck3;

	public ConfigurableJoint left1Head;

	public ConfigurableJoint left1Jaw;

	public ConfigurableJoint middleNeck1;

	public ConfigurableJoint middleNeck2;

	public ConfigurableJoint middleNeck3;

	public ConfigurableJoint middleHead;

	public ConfigurableJoint middleJaw;

	public ConfigurableJoint right1Neck1;

	public ConfigurableJoint right1Neck2;

	public ConfigurableJoint right1Neck3;

	public ConfigurableJoint right1Head;

	public ConfigurableJoint right1Jaw;

	public ConfigurableJoint right2Neck1;

	public ConfigurableJoint right2Neck2;

	public ConfigurableJoint right2Neck3;

	public ConfigurableJoint right2Head;

	public ConfigurableJoint right2Jaw;
}
