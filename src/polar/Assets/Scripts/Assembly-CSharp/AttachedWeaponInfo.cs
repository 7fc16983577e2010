/*
 * Holds the settings for one weapon attached to an animal: the prefab index, scale, damage
 * multiplier, local position and rotation, and the index of the parent rigidbody. All of them are
 * read-write properties.
 */
using UnityEngine;

public class AttachedWeaponInfo {

	private int weaponPrefabIndex;
	private float scale;
	private float damageMultiplier;
	private Vector3 localPosition;
	private Quaternion localRotation;
	private int parentRigidBodyIndex;

	/// <summary>
	/// The short form places the weapon at the origin with parent index 1. Its rotation is new
	/// Quaternion(), which is all zeros rather than Quaternion.identity.
	/// </summary>
	public AttachedWeaponInfo(int weaponPrefabIndex, float scale = 1f, float damageMultiplier = 1f)
		: this(weaponPrefabIndex, scale, damageMultiplier, Vector3.zero, new Quaternion(), 1) { }

	public AttachedWeaponInfo(int weaponPrefabIndex, float scale, float damageMultiplier, Vector3 localPosition, Quaternion localRotation, int parentRigidBodyIndex){
		this.weaponPrefabIndex = weaponPrefabIndex;
		this.scale = scale;
		this.damageMultiplier = damageMultiplier;
		this.localPosition = localPosition;
		this.localRotation = localRotation;
		this.parentRigidBodyIndex = parentRigidBodyIndex;
	}

	public int WeaponPrefabIndex{
		get { return weaponPrefabIndex; }
		set { weaponPrefabIndex = value; }
	}

	public float Scale{
		get { return scale; }
		set { scale = value; }
	}
	
	public float DamageMultiplier{
		get { return damageMultiplier; }
		set { damageMultiplier = value; }
	}

	public Vector3 LocalPosition{
		get { return localPosition; }
		set { localPosition = value; }
	}
	
	public Quaternion LocalRotation{
		get { return localRotation; }
		set { localRotation = value; }
	}

	public int ParentRigidBodyIndex{
		get { return parentRigidBodyIndex; }
		set { parentRigidBodyIndex = value; }
	}
}
