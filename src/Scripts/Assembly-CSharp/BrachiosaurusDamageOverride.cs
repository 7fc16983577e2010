/*
 * Scales the damage of one Brachiosaurus: applyDamageMultiplier multiplies the damageMultiplier of
 * each of the 32 DamageInflicter fields by the same factor and passes that factor to the two stomp
 * scripts and the six kick-type scripts through setDamage.
 */
using UnityEngine;

public class BrachiosaurusDamageOverride : MonoBehaviour, AnimDamageOverride
{
    /// <summary>
    /// All 32 inflicter fields are dereferenced in applyDamageMultiplier, so each one has to be
    /// assigned.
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

    public DamageInflicter damageInflicter30;

    public DamageInflicter damageInflicter31;

    public DamageInflicter damageInflicter32;

    public BrachiosaurusStompScript stomp1;

    public BrachiosaurusStompScript stomp2;

    public BrachiosaurusKickScript kick1;

    public BrachiosaurusKickScript kick2;

    /// <summary>
    /// The neck fields use the kick script type as well, so they get the multiplier through the
    /// same setDamage call.
    /// </summary>
    public BrachiosaurusKickScript neck1;

    public BrachiosaurusKickScript neck2;

    public BrachiosaurusKickScript neck3;

    public BrachiosaurusKickScript neck4;

    /// <summary>
    /// The inflicters are multiplied in place, so the effect stacks over repeated calls: two calls
    /// with 2 leave each damageMultiplier four times its starting value, and a factor of 0 sets
    /// them all to zero.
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
        damageInflicter15.damageMultiplier *= multiplier;
        damageInflicter16.damageMultiplier *= multiplier;
        damageInflicter17.damageMultiplier *= multiplier;
        damageInflicter18.damageMultiplier *= multiplier;
        damageInflicter19.damageMultiplier *= multiplier;
        damageInflicter20.damageMultiplier *= multiplier;
        damageInflicter21.damageMultiplier *= multiplier;
        damageInflicter22.damageMultiplier *= multiplier;
        damageInflicter23.damageMultiplier *= multiplier;
        damageInflicter24.damageMultiplier *= multiplier;
        damageInflicter25.damageMultiplier *= multiplier;
        damageInflicter26.damageMultiplier *= multiplier;
        damageInflicter27.damageMultiplier *= multiplier;
        damageInflicter28.damageMultiplier *= multiplier;
        damageInflicter29.damageMultiplier *= multiplier;
        damageInflicter30.damageMultiplier *= multiplier;
        damageInflicter31.damageMultiplier *= multiplier;
        damageInflicter32.damageMultiplier *= multiplier;
        // The stomp and kick scripts get the raw multiplier rather than a product, so what they do
        // with it is up to setDamage.
        stomp1.setDamage(multiplier);
        stomp2.setDamage(multiplier);
        kick1.setDamage(multiplier);
        kick2.setDamage(multiplier);
        neck1.setDamage(multiplier);
        neck2.setDamage(multiplier);
        neck3.setDamage(multiplier);
        neck4.setDamage(multiplier);
    }
}
