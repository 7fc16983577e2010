/*
 * Holds this animal's damage inflicters and scales all of them in one call. Every part that deals
 * damage thus changes strength together, by the same factor, whenever the multiplier is applied.
 */
using UnityEngine;

public class DunkallDamageOverride : MonoBehaviour, AnimDamageOverride  //武器攻击力
{

    /// <summary>
    /// Twenty-nine inflicters, and each must be assigned, because applyDamageMultiplier
    /// dereferences every one in order. A missing reference throws at that field and leaves all
    /// later fields unscaled, while earlier ones keep the new value.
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
    public DamageInflicter damageInflicter15;
    public DamageInflicter damageInflicter16;
    public DamageInflicter damageInflicter17;
    public DamageInflicter damageInflicter18;

    public DamageInflicter damageInflicter19;
    public DamageInflicter damageInflicter20;
    public DamageInflicter damageInflicter21;
    public DamageInflicter damageInflicter22;
    public DamageInflicter damageInflicter23;
    public DamageInflicter damageInflicter24;

    public DamageInflicter damageInflicter25;
    public DamageInflicter damageInflicter26;
    public DamageInflicter damageInflicter27;
    public DamageInflicter damageInflicter28;
    public DamageInflicter damageInflicter29;

    /// <summary>
    /// Multiplies each inflicter's current damageMultiplier in place rather than setting it from a
    /// base value, so calls compound. A call with 1.5 and then one with 2 leave each inflicter at 3
    /// times its starting value, whatever the order of the two calls. A multiplier of 0 zeroes
    /// them, and no later call can bring them back. A negative multiplier flips the sign of each
    /// value.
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
        damageInflicter9.damageMultiplier = damageInflicter9.damageMultiplier * multiplier;
        damageInflicter10.damageMultiplier = damageInflicter10.damageMultiplier * multiplier;
        damageInflicter11.damageMultiplier = damageInflicter11.damageMultiplier * multiplier;
        damageInflicter12.damageMultiplier = damageInflicter12.damageMultiplier * multiplier;

        damageInflicter13.damageMultiplier = damageInflicter13.damageMultiplier * multiplier;
        damageInflicter14.damageMultiplier = damageInflicter14.damageMultiplier * multiplier;
        damageInflicter15.damageMultiplier = damageInflicter15.damageMultiplier * multiplier;
        damageInflicter16.damageMultiplier = damageInflicter16.damageMultiplier * multiplier;
        damageInflicter17.damageMultiplier = damageInflicter17.damageMultiplier * multiplier;
        damageInflicter18.damageMultiplier = damageInflicter18.damageMultiplier * multiplier;

        damageInflicter19.damageMultiplier = damageInflicter19.damageMultiplier * multiplier;
        damageInflicter20.damageMultiplier = damageInflicter20.damageMultiplier * multiplier;
        damageInflicter21.damageMultiplier = damageInflicter21.damageMultiplier * multiplier;
        damageInflicter22.damageMultiplier = damageInflicter22.damageMultiplier * multiplier;
        damageInflicter23.damageMultiplier = damageInflicter23.damageMultiplier * multiplier;
        damageInflicter24.damageMultiplier = damageInflicter24.damageMultiplier * multiplier;

        damageInflicter25.damageMultiplier = damageInflicter25.damageMultiplier * multiplier;
        damageInflicter26.damageMultiplier = damageInflicter26.damageMultiplier * multiplier;
        damageInflicter27.damageMultiplier = damageInflicter27.damageMultiplier * multiplier;
        damageInflicter28.damageMultiplier = damageInflicter28.damageMultiplier * multiplier;
        damageInflicter29.damageMultiplier = damageInflicter29.damageMultiplier * multiplier;
    }
}
