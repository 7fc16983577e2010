/*
 * Scales every damage source of a werewolf by one factor: the eight DamageInflicter multipliers,
 * both claws' damagePerSecond, and the jaw blade through overrideDamage.
 */
using UnityEngine;

public class WerewolfDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;
    public DamageInflicter damageInflicter5;
    public DamageInflicter damageInflicter6;
    public DamageInflicter damageInflicter7;
    public DamageInflicter damageInflicter8;
    public ClawHook claw1;
    public ClawHook claw2;
    public WolverillaBladeScript jaw;

    /// <summary>
    /// The factor multiplies what is already stored, so two calls with 2 leave the inflicters and
    /// claws at four times their starting values. The jaw receives only the factor passed in this
    /// call.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
        damageInflicter1.damageMultiplier = damageInflicter1.damageMultiplier * multiplier;
        damageInflicter2.damageMultiplier = damageInflicter2.damageMultiplier * multiplier;
        damageInflicter3.damageMultiplier = damageInflicter3.damageMultiplier * multiplier;
        damageInflicter4.damageMultiplier = damageInflicter4.damageMultiplier * multiplier;
        damageInflicter5.damageMultiplier = damageInflicter5.damageMultiplier * multiplier;
        damageInflicter6.damageMultiplier = damageInflicter6.damageMultiplier * multiplier;
        damageInflicter7.damageMultiplier = damageInflicter7.damageMultiplier * multiplier;
        damageInflicter8.damageMultiplier = damageInflicter8.damageMultiplier * multiplier;
        claw1.damagePerSecond = claw1.damagePerSecond * multiplier;
        claw2.damagePerSecond = claw2.damagePerSecond * multiplier;
        jaw.overrideDamage(multiplier);
    }
}
