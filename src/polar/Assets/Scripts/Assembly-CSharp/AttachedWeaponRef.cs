/*
 * Lets a GameObject carry a reference to its attached weapon, read through getWeapon.
 */
using UnityEngine;

public class AttachedWeaponRef : MonoBehaviour {

	public IAttachedWeapon weapon;
	
	public IAttachedWeapon getWeapon(){
		return weapon;
	}
	
}
