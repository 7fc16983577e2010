/*
 * Scales the damage output of six inflicters and the axe by one factor when applyDamageMultiplier
 * is called.
 */
using UnityEngine;

public class MinotaurNewDamageOverride : MonoBehaviour, AnimDamageOverride {
    public DamageInflicter damageInflicter1;

    public DamageInflicter damageInflicter2;

    public DamageInflicter damageInflicter3;

    public DamageInflicter damageInflicter4;

    public DamageInflicter damageInflicter5;

    public DamageInflicter damageInflicter6;

    public SwordOnHand axe;

    /// <summary>
    /// Multiplies the current values instead of setting them, so calls compound: two calls with 2
    /// leave everything at four times the starting value. A multiplier of 0 cannot be undone by a
    /// later call.
    /// </summary>
    public void applyDamageMultiplier(float multiplier) {
        damageInflicter1.damageMultiplier = damageInflicter1.damageMultiplier * multiplier;
        damageInflicter2.damageMultiplier = damageInflicter2.damageMultiplier * multiplier;
        damageInflicter3.damageMultiplier = damageInflicter3.damageMultiplier * multiplier;
        damageInflicter4.damageMultiplier = damageInflicter4.damageMultiplier * multiplier;
        damageInflicter5.damageMultiplier = damageInflicter5.damageMultiplier * multiplier;
        damageInflicter6.damageMultiplier = damageInflicter6.damageMultiplier * multiplier;
        axe.hitDamage = axe.hitDamage * multiplier;
    }
}
