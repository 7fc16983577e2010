/*
 * Applies one damage multiplier to all ten contact damage inflicters, the jaw's damage per second
 * and the Terror's own bite damage. The inflicter and jaw values are multiplied, so repeated calls
 * compound (2, then 2 again, gives 4), while the Terror simply receives the latest multiplier.
 */
using UnityEngine;


public class TerrorDamageOverride : MonoBehaviour, AnimDamageOverride
{
    #region Define class`s fields
    public ClawHook jawBite;
    public Terror terror;
    public DamageInflicter damageInflicter1, damageInflicter2, damageInflicter3, damageInflicter4, damageInflicter5, damageInflicter6, damageInflicter7, damageInflicter8, damageInflicter9, damageInflicter10;
    #endregion


    /// <summary>
    /// All ten inflicters, jawBite and terror are dereferenced, so each must be assigned.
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
        jawBite.damagePerSecond = jawBite.damagePerSecond * multiplier;
        terror.setDamageMultiplier(multiplier);
    }
}
