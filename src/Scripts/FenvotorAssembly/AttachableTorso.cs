/*
 * Makes a one-bone torso segment into a weapon part fixed to an animal body. Start anchors the
 * joint to the parent body and scales the bone mass and joint drives by the cube of the x scale.
 * earlyInit registers the bone with the rigid-body control script. activateExtra links up to
 * sixteen hit zones and four damage points to the animal and destroys placeholders. deactivate
 * removes the hit zones, lightens the bone and always relaxes the joint, never detaching it, using
 * the drive built in Start.
 */
using System;
using UnityEngine;

public class AttachableTorso : IAttachedWeapon
{
	public ConfigurableJoint joint;
	public Rigidbody bone;
	public DamageTaker damageTaker1;
	public DamageTaker damageTaker2;
	public DamageTaker damageTaker3;
	public DamageTaker damageTaker4;
	public DamageTaker damageTaker5;
	public DamageTaker damageTaker6;
	public DamageTaker damageTaker7;
	public DamageTaker damageTaker8;
	public DamageTaker damageTaker9;
	public DamageTaker damageTaker10;
	public DamageTaker damageTaker11;
	public DamageTaker damageTaker12;
	public DamageTaker damageTaker13;
	public DamageTaker damageTaker14;
	public DamageTaker damageTaker15;
	public DamageTaker damageTaker16;
	public GameObject damagePoint1;
	public GameObject damagePoint2;
	public GameObject damagePoint3;
	public GameObject damagePoint4;
	public GameObject delRef;
	public GameObject delRef2;
	/// <summary>
	/// Cube of the x lossy scale, set in Start; for example, x = 1.5 gives 3.375.
	/// </summary>
	private float scale3D;
	/// <summary>
	/// Weak drive (spring 5, damper 1) that deactivate puts on the joint so the torso goes limp.
	/// </summary>
	private JointDrive driveDead;
	/// <summary>
	/// Value returned by getPrice, taken from the inspector rather than fixed at zero.
	/// </summary>
	public float price;

	private void Start()
	{
		// Ties the single joint to the body this part is attached to.
		joint.connectedBody = parentRigidBody;
		scale3D = base.transform.lossyScale.x * base.transform.lossyScale.x * base.transform.lossyScale.x;
		// Mass grows with volume: a mass of 4 on a torso scaled by 2 becomes 32.
		bone.mass = bone.mass * scale3D;
		driveDead = default(JointDrive);
		driveDead.maximumForce = 100000000f;
		driveDead.positionSpring = 5f;
		driveDead.positionDamper = 1f;
		// Must follow the scale3D assignment; called earlier, it would zero every spring and
		// damper.
		scaleJointStrength(joint);
	}

	protected override void process()
	{
	}

	public override float getDamageMultiplier()
	{
		return 1f;
	}

	protected override void activateExtra()
	{
		// Each slot may be null and is then skipped, so a prefab can use fewer than sixteen hit
		// zones.
		if (damageTaker1 != null)
		{
			// The hit zone gets its damage processor before it is switched on, so every hit it
			// takes has a receiver.
			damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker1.gameObject.SetActive(true);
		}
		if (damageTaker2 != null)
		{
			damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker2.gameObject.SetActive(true);
		}
		if (damageTaker3 != null)
		{
			damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker3.gameObject.SetActive(true);
		}
		if (damageTaker4 != null)
		{
			damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker4.gameObject.SetActive(true);
		}
		if (damageTaker5 != null)
		{
			damageTaker5.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker5.gameObject.SetActive(true);
		}
		if (damageTaker6 != null)
		{
			damageTaker6.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker6.gameObject.SetActive(true);
		}
		if (damageTaker7 != null)
		{
			damageTaker7.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker7.gameObject.SetActive(true);
		}
		if (damageTaker8 != null)
		{
			damageTaker8.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker8.gameObject.SetActive(true);
		}
		if (damageTaker9 != null)
		{
			damageTaker9.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker9.gameObject.SetActive(true);
		}
		if (damageTaker10 != null)
		{
			damageTaker10.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker10.gameObject.SetActive(true);
		}
		if (damageTaker11 != null)
		{
			damageTaker11.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker11.gameObject.SetActive(true);
		}
		if (damageTaker12 != null)
		{
			damageTaker12.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker12.gameObject.SetActive(true);
		}
		if (damageTaker13 != null)
		{
			damageTaker13.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker13.gameObject.SetActive(true);
		}
		if (damageTaker14 != null)
		{
			damageTaker14.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker14.gameObject.SetActive(true);
		}
		if (damageTaker15 != null)
		{
			damageTaker15.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker15.gameObject.SetActive(true);
		}
		if (damageTaker16 != null)
		{
			damageTaker16.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
			damageTaker16.gameObject.SetActive(true);
		}
		// Registers up to four damage points with the animal's info.
		if (damagePoint1 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint1);
		}
		if (damagePoint2 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint2);
		}
		if (damagePoint3 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint3);
		}
		if (damagePoint4 != null)
		{
			animalScript.animalInfo.addDamagePoint(damagePoint4);
		}
		// Both placeholder objects are removed once the part is live.
		if (delRef != null)
		{
			UnityEngine.Object.Destroy(delRef);
		}
		if (delRef2 != null)
		{
			UnityEngine.Object.Destroy(delRef2);
		}
	}

	public override void deactivate(bool detach)
	{
		// Unity defers Destroy until the end of the frame, so the cleanup below still runs.
		UnityEngine.Object.Destroy(this);
		if (damageTaker1 != null)
		{
			UnityEngine.Object.Destroy(damageTaker1.gameObject);
		}
		if (damageTaker2 != null)
		{
			UnityEngine.Object.Destroy(damageTaker2.gameObject);
		}
		if (damageTaker3 != null)
		{
			UnityEngine.Object.Destroy(damageTaker3.gameObject);
		}
		if (damageTaker4 != null)
		{
			UnityEngine.Object.Destroy(damageTaker4.gameObject);
		}
		if (damageTaker5 != null)
		{
			UnityEngine.Object.Destroy(damageTaker5.gameObject);
		}
		if (damageTaker6 != null)
		{
			UnityEngine.Object.Destroy(damageTaker6.gameObject);
		}
		if (damageTaker7 != null)
		{
			UnityEngine.Object.Destroy(damageTaker7.gameObject);
		}
		if (damageTaker8 != null)
		{
			UnityEngine.Object.Destroy(damageTaker8.gameObject);
		}
		if (damageTaker9 != null)
		{
			UnityEngine.Object.Destroy(damageTaker9.gameObject);
		}
		if (damageTaker10 != null)
		{
			UnityEngine.Object.Destroy(damageTaker10.gameObject);
		}
		if (damageTaker11 != null)
		{
			UnityEngine.Object.Destroy(damageTaker11.gameObject);
		}
		if (damageTaker12 != null)
		{
			UnityEngine.Object.Destroy(damageTaker12.gameObject);
		}
		if (damageTaker13 != null)
		{
			UnityEngine.Object.Destroy(damageTaker13.gameObject);
		}
		if (damageTaker14 != null)
		{
			UnityEngine.Object.Destroy(damageTaker14.gameObject);
		}
		if (damageTaker15 != null)
		{
			UnityEngine.Object.Destroy(damageTaker15.gameObject);
		}
		if (damageTaker16 != null)
		{
			UnityEngine.Object.Destroy(damageTaker16.gameObject);
		}
		// Divides the mass that Start scaled up: 32 becomes 1.6.
		bone.mass = bone.mass / 20f;
		// Overwrites the scaled drives from Start with the weak one; the joint stays connected
		// whatever value detach has.
		joint.angularXDrive = driveDead;
		joint.angularYZDrive = driveDead;
	}

	protected override void deactivateExtra()
	{
	}

	public override float getPrice()
	{
		return price;
	}

	/// <summary>
	/// Multiplies the spring and damper of both angular drives by scale3D and caps the force at
	/// 1e8; other drive fields return to their defaults. Example: damper 10 at scale3D 8 becomes
	/// 80.
	/// </summary>
	private void scaleJointStrength(ConfigurableJoint joint)
	{
		JointDrive angularXDrive = default(JointDrive);
		angularXDrive.positionSpring = joint.angularXDrive.positionSpring * scale3D;
		angularXDrive.positionDamper = joint.angularXDrive.positionDamper * scale3D;
		angularXDrive.maximumForce = 1E+08f;
		joint.angularXDrive = angularXDrive;
		JointDrive angularYZDrive = default(JointDrive);
		angularYZDrive.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
		angularYZDrive.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
		angularYZDrive.maximumForce = 1E+08f;
		joint.angularYZDrive = angularYZDrive;
	}

	/// <summary>
	/// Hands the bone to the animal's rigid-body control script.
	/// </summary>
	public override void earlyInit()
	{
		animalScript.rigidBodyControlScript.addRigidBody(bone);
	}

	/// <summary>
	/// Asks the rigid-body control script to put a part with a fixed prefab index, unit scale and
	/// mass, and zero position and default rotation values in this one's place.
	/// </summary>
	protected override void onDestroyImp()
	{
		const int torsoPrefabIndex = 4193;
		const float scale = 1f;
		const float mass = 1f;
		animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(torsoPrefabIndex, scale, mass, default(Vector3), default(Quaternion), 1));
	}
}
