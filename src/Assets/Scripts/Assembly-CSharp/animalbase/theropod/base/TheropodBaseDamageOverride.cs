/*
 * Scales the damage of up to ten attached DamageInflicter objects by one factor, skipping unset
 * slots.
 */
using UnityEngine;

public class TheropodBaseDamageOverride : MonoBehaviour, AnimDamageOverride {

	public DamageInflicter damageInflicter1;
	public DamageInflicter damageInflicter2;
	public DamageInflicter damageInflicter3;
	public DamageInflicter damageInflicter4;
	public DamageInflicter damageInflicter5;
	public DamageInflicter damageInflicter6;
	public DamageInflicter damageInflicter7;
	public DamageInflicter damageInflicter8;
	public DamageInflicter damageInflicter9;
	public DamageInflicter damageInflicter10;

	/// <summary>
	/// Multiplies rather than sets, so repeated calls compound; calls with 1.5 then 2 leave each
	/// multiplier three times its starting value.
	/// </summary>
	public void applyDamageMultiplier(float multiplier){
		if (damageInflicter1 != null){
			damageInflicter1.damageMultiplier = damageInflicter1.damageMultiplier * multiplier;
		}
		if (damageInflicter2 != null){
			damageInflicter2.damageMultiplier = damageInflicter2.damageMultiplier * multiplier;
		}
		if (damageInflicter3 != null){
			damageInflicter3.damageMultiplier = damageInflicter3.damageMultiplier * multiplier;
		}
		if (damageInflicter4 != null){
			damageInflicter4.damageMultiplier = damageInflicter4.damageMultiplier * multiplier;
		}
		if (damageInflicter5 != null){
			damageInflicter5.damageMultiplier = damageInflicter5.damageMultiplier * multiplier;
		}
		if (damageInflicter6 != null){
			damageInflicter6.damageMultiplier = damageInflicter6.damageMultiplier * multiplier;
		}
		if (damageInflicter7 != null){
			damageInflicter7.damageMultiplier = damageInflicter7.damageMultiplier * multiplier;
		}
		if (damageInflicter8 != null){
			damageInflicter8.damageMultiplier = damageInflicter8.damageMultiplier * multiplier;
		}
		if (damageInflicter9 != null){
			damageInflicter9.damageMultiplier = damageInflicter9.damageMultiplier * multiplier;
		}
		if (damageInflicter10 != null){
			damageInflicter10.damageMultiplier = damageInflicter10.damageMultiplier * multiplier;
		}
	}
}
