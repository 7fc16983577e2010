/*
 * Scales all of the hydra's attack damage by one factor: applyDamageMultiplier multiplies the
 * damageMultiplier of each of the 21 melee DamageInflicter references and the damagePerSecond of
 * the three ClawHook bite references. It keeps no state of its own and resets nothing, so each
 * call changes the values those components already hold, and repeated calls compound.
 */
using UnityEngine;

/// <summary>
/// Every inflicter and bite hook is a separate inspector field, so adding a new damage source means
/// declaring a field here and adding a matching line to applyDamageMultiplier.
/// </summary>
public class HydraDamageOverride : MonoBehaviour, AnimDamageOverride
{
    //bite
    public ClawHook leftBite;
    public ClawHook rightBite;
    public ClawHook centerBite;

    //melee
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
    public DamageInflicter damageInflicter19;
    public DamageInflicter damageInflicter20;
    public DamageInflicter damageInflicter21;

    /// <summary>
    /// Uses *= rather than assignment, so the factor stacks: a damageMultiplier of 2 becomes 1
    /// after a call with 0.5, and 0.5 after a second call with 0.5. Melee inflicters are scaled
    /// first, then the three bites.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
        //melee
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
        damageInflicter15.damageMultiplier *= multiplier;
        damageInflicter16.damageMultiplier *= multiplier;
        damageInflicter17.damageMultiplier *= multiplier;
        damageInflicter18.damageMultiplier *= multiplier;
        damageInflicter19.damageMultiplier *= multiplier;
        damageInflicter20.damageMultiplier *= multiplier;
        damageInflicter21.damageMultiplier *= multiplier;

	    // Bites deal damage per second rather than per hit, so it is damagePerSecond that gets
	    // scaled here, not a multiplier field.
	    leftBite.damagePerSecond *= multiplier;
        rightBite.damagePerSecond *= multiplier;
        centerBite.damagePerSecond *= multiplier;
    }
}
