/*
 * Scales the damage multiplier of four damage inflicters by one factor. Each call multiplies onto
 * the current value, so calls compound: 2 followed by 1.5 leaves each at three times its starting
 * multiplier.
 */
using UnityEngine;

public class CarcaDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;

    public void applyDamageMultiplier(float multiplier)
    {
        damageInflicter1.damageMultiplier = damageInflicter1.damageMultiplier * multiplier;
        damageInflicter2.damageMultiplier = damageInflicter2.damageMultiplier * multiplier;
        damageInflicter3.damageMultiplier = damageInflicter3.damageMultiplier * multiplier;
        damageInflicter4.damageMultiplier = damageInflicter4.damageMultiplier * multiplier;
    }
}
