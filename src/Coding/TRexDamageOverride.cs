/*
 * Scales every damage source on the creature by one factor: the fourteen damage inflicters, the
 * jaw clamp's per-second damage, and the creature script's own multiplier through
 * setDamageMultiplier. The factor multiplies in, so it compounds: calling twice with 1.5 leaves
 * each inflicter at 2.25 times its earlier value.
 */
using UnityEngine;

public class TRexDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public ClawHook jawBite;
    public TRex trex;
    public DamageInflicter damageInflicter1, damageInflicter2, damageInflicter3,
    damageInflicter4, damageInflicter5, damageInflicter6, damageInflicter7, 
    damageInflicter8, damageInflicter9, damageInflicter10, damageInflicter11,
    damageInflicter12, damageInflicter13, damageInflicter14;

    /// <summary>
    /// All fifteen references must be assigned. An unset one throws partway through, and the
    /// inflicters before it stay scaled.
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
        damageInflicter12.damageMultiplier *= multiplier;
        damageInflicter13.damageMultiplier *= multiplier;
        damageInflicter14.damageMultiplier *= multiplier;
        jawBite.damagePerSecond *= multiplier;
        trex.setDamageMultiplier(multiplier);
    }
}
