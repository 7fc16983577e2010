/*
 * Implements AnimDamageOverride by scaling the damage of up to twenty-two DamageInflicter slots
 * and an optional MissileLauncher by one multiplier. Unassigned slots are skipped, so a prefab can
 * fill only the slots it needs. The inflicters' multipliers are multiplied in place, while the
 * launcher receives the raw multiplier through its setter.
 */
using UnityEngine;

public class ElephantDamagerOverride : MonoBehaviour, AnimDamageOverride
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
    public DamageInflicter damageInflicter22;

    public MissileLauncher launcher;

    /// <summary>
    /// Each call compounds on the inflicters: starting at 1, two calls with 1.5 leave
    /// damageMultiplier at 2.25. The launcher is handed the same value each time instead.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
        // The same null check and in-place multiply repeat for every slot below; an empty slot
        // changes nothing.
        if (damageInflicter1 != null)
        {
            damageInflicter1.damageMultiplier *= multiplier;
        }
        if (damageInflicter2 != null)
        {
            damageInflicter2.damageMultiplier *= multiplier;
        }
        if (damageInflicter3 != null)
        {
            damageInflicter3.damageMultiplier *= multiplier;
        }
        if (damageInflicter4 != null)
        {
            damageInflicter4.damageMultiplier *= multiplier;
        }
        if (damageInflicter5 != null)
        {
            damageInflicter5.damageMultiplier *= multiplier;
        }
        if (damageInflicter6 != null)
        {
            damageInflicter6.damageMultiplier *= multiplier;
        }
        if (damageInflicter7 != null)
        {
            damageInflicter7.damageMultiplier *= multiplier;
        }
        if (damageInflicter8 != null)
        {
            damageInflicter8.damageMultiplier *= multiplier;
        }
        if (damageInflicter9 != null)
        {
            damageInflicter9.damageMultiplier *= multiplier;
        }
        if (damageInflicter10 != null)
        {
            damageInflicter10.damageMultiplier *= multiplier;
        }
        if (damageInflicter11 != null)
        {
            damageInflicter11.damageMultiplier *= multiplier;
        }
        if (damageInflicter12 != null)
        {
            damageInflicter12.damageMultiplier *= multiplier;
        }
        if (damageInflicter13 != null)
        {
            damageInflicter13.damageMultiplier *= multiplier;
        }
        if (damageInflicter14 != null)
        {
            damageInflicter14.damageMultiplier *= multiplier;
        }
        if (damageInflicter15 != null)
        {
            damageInflicter15.damageMultiplier *= multiplier;
        }
        if (damageInflicter16 != null)
        {
            damageInflicter16.damageMultiplier *= multiplier;
        }
        if (damageInflicter17 != null)
        {
            damageInflicter17.damageMultiplier *= multiplier;
        }
        if (damageInflicter18 != null)
        {
            damageInflicter18.damageMultiplier *= multiplier;
        }
        if (damageInflicter19 != null)
        {
            damageInflicter19.damageMultiplier *= multiplier;
        }
        if (damageInflicter20 != null)
        {
            damageInflicter20.damageMultiplier *= multiplier;
        }
        if (damageInflicter21 != null)
        {
            damageInflicter21.damageMultiplier *= multiplier;
        }
        if (damageInflicter22 != null)
        {
            damageInflicter22.damageMultiplier *= multiplier;
        }
        if (launcher != null)
        {
            // Passed as given, not multiplied here, so how it combines with earlier values is up
            // to the launcher.
            launcher.setDamageMultiplier(multiplier);
        }
    }
}
