/*
 * Scales the hydra's outgoing damage by a single factor. Eighteen damage inflicters have their
 * damageMultiplier, and five bite hooks their damagePerSecond, multiplied in place.
 */
using UnityEngine;

public class HydraNewDamageOverride : MonoBehaviour, AnimDamageOverride
{
	/// <summary>
	/// Multiplies rather than sets, so calls compound: applying 2 twice leaves every value at four
	/// times its start. A multiplier of 1 changes nothing, and 0 zeroes the values for good, since
	/// no later multiplier can restore them.
	/// </summary>
	public void applyDamageMultiplier(float multiplier)
	{
		this.damageInflicter1.damageMultiplier *= multiplier;
		this.damageInflicter2.damageMultiplier *= multiplier;
		this.damageInflicter3.damageMultiplier *= multiplier;
		this.damageInflicter4.damageMultiplier *= multiplier;
		this.damageInflicter5.damageMultiplier *= multiplier;
		this.damageInflicter6.damageMultiplier *= multiplier;
		this.damageInflicter7.damageMultiplier *= multiplier;
		this.damageInflicter8.damageMultiplier *= multiplier;
		this.damageInflicter9.damageMultiplier *= multiplier;
		this.damageInflicter10.damageMultiplier *= multiplier;
		this.damageInflicter11.damageMultiplier *= multiplier;
		this.damageInflicter12.damageMultiplier *= multiplier;
		this.damageInflicter13.damageMultiplier *= multiplier;
		this.damageInflicter14.damageMultiplier *= multiplier;
		this.damageInflicter15.damageMultiplier *= multiplier;
		this.damageInflicter16.damageMultiplier *= multiplier;
		this.damageInflicter17.damageMultiplier *= multiplier;
		this.damageInflicter18.damageMultiplier *= multiplier;
		this.bite1.damagePerSecond *= multiplier;
		this.bite2.damagePerSecond *= multiplier;
		this.bite3.damagePerSecond *= multiplier;
		this.bite4.damagePerSecond *= multiplier;
		this.bite5.damagePerSecond *= multiplier;
	}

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

	public DamageInflicter damageInflicter15;

	public DamageInflicter damageInflicter16;

	public DamageInflicter damageInflicter17;

	public DamageInflicter damageInflicter18;

	/// <summary>
	/// The bite hooks are scaled through damagePerSecond instead of a multiplier field, but by the
	/// same factor as the inflicters.
	/// </summary>
	public ClawHook bite1;

	public ClawHook bite2;

	public ClawHook bite3;

	public ClawHook bite4;

	public ClawHook bite5;
}
