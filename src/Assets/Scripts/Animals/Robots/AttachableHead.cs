/*
 * A robot animal's head piece that does no attacking. At start it joins its bone to the parent
 * body and scales mass and joint drives to its world size. Activation wires its two damage takers
 * and its damage point to the owner. Deactivation destroys the takers and leaves the head slack.
 */
using UnityEngine;

public class AttachableHead : IAttachedWeapon
{
	public ConfigurableJoint joint;
	public Rigidbody bone;
	public DamageTaker damageTaker1;
	public DamageTaker damageTaker2;
	public GameObject damagePoint;
	public GameObject delRef;
	private float scale3D;
	private JointDrive driveDead;
	private void Start()
	{
		joint.connectedBody = parentRigidBody;
		// Cube of the x world scale, since mass grows with volume; a lossy x scale of 2 gives 8,
		// so a bone of mass 10 becomes 80.
		scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
		bone.mass = bone.mass * scale3D;

		// A weak spring and damper, used after deactivation so the head hangs loosely instead of
		// holding its pose.
		driveDead = default(JointDrive);
		driveDead.maximumForce = 100000000f;
		driveDead.positionSpring = 5f;
		driveDead.positionDamper = 1f;

		scaleJointStrength(joint);
	}

	protected override void process()
	{
	
	}

	public override float getDamageMultiplier()
	{
		return 1;
	}

	protected override void activateExtra()
	{
		damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker1.gameObject.SetActive(true);

		damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker2.gameObject.SetActive(true);

		animalScript.animalInfo.addDamagePoint(damagePoint);
		Destroy(delRef);
	}

	public override void deactivate(bool detach)
	{
		// Unity defers Destroy to the end of the frame, so the rest of this method still runs.
		Destroy(this);
		Destroy(damageTaker1.gameObject);
		Destroy(damageTaker2.gameObject);
		bone.mass = bone.mass / 20;
		joint.angularXDrive = driveDead;
		joint.angularYZDrive = driveDead;
	}

	protected override void deactivateExtra()
	{
		
	}

	public override float getPrice()
	{
		return 0;
	}

	private void scaleJointStrength(ConfigurableJoint joint)
	{
		JointDrive angularXDrive = default(JointDrive);
		angularXDrive.positionSpring = joint.angularXDrive.positionSpring * scale3D;
		angularXDrive.positionDamper = joint.angularXDrive.positionDamper * scale3D;
		angularXDrive.maximumForce = 100000000f;
		joint.angularXDrive = angularXDrive;
		JointDrive angularYZDrive = default(JointDrive);
		angularYZDrive.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
		angularYZDrive.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
		angularYZDrive.maximumForce = 100000000f;
		joint.angularYZDrive = angularYZDrive;
	}

	public override void earlyInit()
	{
		animalScript.rigidBodyControlScript.addRigidBody(bone);
	}

	protected override void onDestroyImp()
	{
		animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193));
	}
}
