/*
 * A passive two-segment head for a robot animal, with no per-frame behavior; it only holds its
 * pose through scaled joint drives. Start attaches the neck joint to the parent body, scales neck
 * and head mass by the cube of the x world scale and applies the normal drive. activateExtra
 * routes its five damage takers to the owner's damage processor, registers two damage points and
 * destroys the delRef objects. deactivate destroys the takers, cuts mass to a twentieth and swaps
 * in the weak drive so the head goes limp.
 */
using UnityEngine;

public class KozarogHead : IAttachedWeapon
{
	public ConfigurableJoint jointNeck;
	public ConfigurableJoint jointHead;
	public Rigidbody neck;
	public Rigidbody head;
	public DamageTaker damageTaker1;
	public DamageTaker damageTaker2;
	public DamageTaker damageTaker3;
	public DamageTaker damageTaker4;
	public DamageTaker damageTaker5;
	public GameObject damagePoint1;
	public GameObject damagePoint2;
	public GameObject delRef1;
	public GameObject delRef2;
	private float scale3D;
	private JointDrive driveNormal;
	private JointDrive driveDead;
	private void Start()
	{
		jointNeck.connectedBody = parentRigidBody;

		// At an x world scale of 2 this is 8, so masses and drive strength grow eightfold.
		scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
		neck.mass = neck.mass * scale3D;
		head.mass = head.mass * scale3D;

		driveDead = default(JointDrive);
		driveDead.maximumForce = 1000000000f;
		driveDead.positionSpring = 5f;
		driveDead.positionDamper = 1f;

		driveNormal = default(JointDrive);
		// Spring 1000 and damper 50 at scale 1, growing with mass so the pose holds at any size.
		driveNormal.maximumForce = 1000000000f;
		driveNormal.positionSpring = 1000 * scale3D;
		driveNormal.positionDamper = 50 * scale3D;

		setJointStrengthNormal();
	}

	protected override void process()
	{

	}

	protected override void activateExtra()
	{
		damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker1.gameObject.SetActive(true);

		damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker2.gameObject.SetActive(true);

		damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker3.gameObject.SetActive(true);

		damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker4.gameObject.SetActive(true);

		damageTaker5.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
		damageTaker5.gameObject.SetActive(true);

		animalScript.animalInfo.addDamagePoint(damagePoint1);
		animalScript.animalInfo.addDamagePoint(damagePoint2);

		Destroy(delRef1);
		Destroy(delRef2);
	}

	public override void deactivate(bool detach)
	{
		// Unity defers Destroy until the end of the frame, so the cleanup below still runs.
		Destroy(this);

		Destroy(damageTaker1.gameObject);
		Destroy(damageTaker2.gameObject);
		Destroy(damageTaker3.gameObject);
		Destroy(damageTaker4.gameObject);
		Destroy(damageTaker5.gameObject);

		neck.mass = neck.mass / 20;
		head.mass = head.mass / 20;

		setJointStrengthDead();
	}

	protected override void deactivateExtra()
	{
	}

	public override float getDamageMultiplier()
	{
		return 1f;
	}

	public override float getPrice()
	{
		return 0;
	}

	private void setJointStrengthNormal()
	{
		jointNeck.angularXDrive = driveNormal;
		jointNeck.angularYZDrive = driveNormal;

		jointHead.angularXDrive = driveNormal;
		jointHead.angularYZDrive = driveNormal;
	}

	private void setJointStrengthDead()
	{
		jointNeck.angularXDrive = driveDead;
		jointNeck.angularYZDrive = driveDead;

		jointHead.angularXDrive = driveDead;
		jointHead.angularYZDrive = driveDead;
	}

	public override void earlyInit()
	{
		animalScript.rigidBodyControlScript.addRigidBody(neck);
		animalScript.rigidBodyControlScript.addRigidBody(head);
	}

	protected override void onDestroyImp()
	{
		animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4194));
	}
}
