/*
 * Scales the Komodo dragon's damage output by one factor: its eleven damage inflicters, its venom
 * top-up rate and its jaw bite's damage per second.
 */
using UnityEngine;

public class KomodoDragonDamageOverride : MonoBehaviour, AnimDamageOverride
{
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


	public IVenomInjector venomInjector;

	public ClawHook jawBite;

    /// <summary>
    /// Multiplies rather than sets, so repeated calls compound: 1.5 then 1.5 gives 2.25 times the
    /// original. A multiplier of 0 zeroes everything, and no later call can undo it.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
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

		venomInjector.venomTopUpRate *= multiplier;
		jawBite.damagePerSecond *= multiplier;
    }
}
