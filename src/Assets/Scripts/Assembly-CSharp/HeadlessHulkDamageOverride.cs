/*
 * Scales this enemy's damage output by one factor. The eight damage inflicters' multipliers and
 * the cleaver and jaw-bite hooks' damage per second are all multiplied in place. The change
 * compounds, so applying 1.5 twice leaves each value at 2.25 times its start.
 */
using UnityEngine;

public class HeadlessHulkDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;
    public DamageInflicter damageInflicter5;
    public DamageInflicter damageInflicter6;
    public DamageInflicter damageInflicter7;
    public DamageInflicter damageInflicter8;

    public ClawHook cleaver;
    public ClawHook jawBite;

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

        cleaver.damagePerSecond *= multiplier;
        jawBite.damagePerSecond *= multiplier;
    }
}
