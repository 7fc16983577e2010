/*
 * Scales all of a hellhound's damage sources at once: fourteen DamageInflicter components and
 * seventeen ClawHook components, made up of sixteen horns and the jaw bite. applyDamageMultiplier
 * multiplies each inflicter's damageMultiplier and each hook's damagePerSecond by the same factor.
 * The class has no other logic, so every field must be assigned in the inspector before the method
 * is called.
 */
using UnityEngine;

public class HellhoundDamageOverride : MonoBehaviour, AnimDamageOverride
{
    /// <summary>
    /// Sixteen horn hooks, each dealing damage per second while hooked; their rates are scaled
    /// together with the jaw bite's.
    /// </summary>
    public ClawHook horn1;
    public ClawHook horn2;
    public ClawHook horn3;
    public ClawHook horn4;
    public ClawHook horn5;
    public ClawHook horn6;
    public ClawHook horn7;
    public ClawHook horn8;
    public ClawHook horn9;
    public ClawHook horn10;
    public ClawHook horn11;
    public ClawHook horn12;
    public ClawHook horn13;
    public ClawHook horn14;
    public ClawHook horn15;
    public ClawHook horn16;

    public ClawHook jawBite;

    /// <summary>
    /// Fourteen contact damage sources whose damageMultiplier is scaled in place.
    /// </summary>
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

    /// <summary>
    /// Multiplies rather than assigns, so repeated calls compound. A multiplier of 2 applied twice
    /// leaves every source at 4 times its starting value. A multiplier of 0 zeroes them all, and no
    /// later call can restore them.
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

        // Horn hooks are scaled through damagePerSecond, not damageMultiplier, so both kinds of
        // damage follow the same multiplier.
        horn1.damagePerSecond *= multiplier;
        horn2.damagePerSecond *= multiplier;
        horn3.damagePerSecond *= multiplier;
        horn4.damagePerSecond *= multiplier;
        horn5.damagePerSecond *= multiplier;
        horn6.damagePerSecond *= multiplier;
        horn7.damagePerSecond *= multiplier;
        horn8.damagePerSecond *= multiplier;
        horn9.damagePerSecond *= multiplier;
        horn10.damagePerSecond *= multiplier;
        horn11.damagePerSecond *= multiplier;
        horn12.damagePerSecond *= multiplier;
        horn13.damagePerSecond *= multiplier;
        horn14.damagePerSecond *= multiplier;
        horn15.damagePerSecond *= multiplier;
        horn16.damagePerSecond *= multiplier;

        jawBite.damagePerSecond *= multiplier;
    }
}
