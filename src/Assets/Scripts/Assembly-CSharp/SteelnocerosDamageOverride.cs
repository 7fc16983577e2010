/*
 * Applies one damage multiplier to all fourteen damage inflicters and all four spike hit scripts
 * through the AnimDamageOverride interface. Each value is multiplied, not replaced. Calling
 * applyDamageMultiplier twice with 2 therefore leaves every inflicter multiplier and every spike's
 * hitDamage at four times their earlier values.
 */
using UnityEngine;

public class SteelnocerosDamageOverride : MonoBehaviour, AnimDamageOverride {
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
	public DamageInflicter damageInflicter11;
	public DamageInflicter damageInflicter12;
	public DamageInflicter damageInflicter13;
	public DamageInflicter damageInflicter14;
	public SteelRhinoSpikeHit spike1;
	public SteelRhinoSpikeHit spike2;
	public SteelRhinoSpikeHit spike3;
	public SteelRhinoSpikeHit spike4;

	public void applyDamageMultiplier(float multiplier){
		damageInflicter1.damageMultiplier *= multiplier;
		damageInflicter2.damageMultiplier *= multiplier;
		damageInflicter3.damageMultiplier *= multiplier;
		damageInflicter4.damageMultiplier *= multiplier;
		damageInflicter5.damageMultiplier *= multiplier;
		damageInflicter6.damageMultiplier *= multiplier;
		damageInflicter7.damageMultiplier *= multiplier;
		damageInflicter8.damageMultiplier *= multiplier;
		damageInflicter9.damageMultiplier *= multiplier;
		damageInflicter10.damageMultiplier *= multiplier;
		damageInflicter11.damageMultiplier *= multiplier;
		damageInflicter12.damageMultiplier *= multiplier;
		damageInflicter13.damageMultiplier *= multiplier;
		damageInflicter14.damageMultiplier *= multiplier;
		// The spikes keep their own hitDamage rather than an inflicter multiplier, so they are
		// scaled through overrideHitDamage instead.
		spike1.overrideHitDamage(multiplier);
		spike2.overrideHitDamage(multiplier);
		spike3.overrideHitDamage(multiplier);
		spike4.overrideHitDamage(multiplier);
	}
}
