/*
 * Scales the attack damage by one factor: the `damageMultiplier` of five inflicters and the
 * `hitDamage` of the sword and both shield attacks.
 */
using UnityEngine;

public class AchillesDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;
    public DamageInflicter damageInflicter5;
    public SwordOnHand swordInflicter;
    public SwordOnHand shieldInflicterHit;
    public SwordOnHand shieldInflicterThrow;

    public void applyDamageMultiplier(float multiplier)
    {
        // The values are multiplied in place, so calls compound: two calls with 2 leave four times
        // the starting damage.
        damageInflicter1.damageMultiplier *= multiplier;
        damageInflicter2.damageMultiplier *= multiplier;
        damageInflicter3.damageMultiplier *= multiplier;
        damageInflicter4.damageMultiplier *= multiplier;
        damageInflicter5.damageMultiplier *= multiplier;
        swordInflicter.hitDamage *= multiplier;
        shieldInflicterHit.hitDamage *= multiplier;
        shieldInflicterThrow.hitDamage *= multiplier;
    }
}
