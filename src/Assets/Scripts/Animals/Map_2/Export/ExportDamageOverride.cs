/*
 * Scales the damage of up to seven assigned damage inflicters by one multiplier at once.
 */
using UnityEngine;

public class ExportDamageOverride : MonoBehaviour, AnimDamageOverride
{

    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;
    public DamageInflicter damageInflicter5;
    public DamageInflicter damageInflicter6;
    public DamageInflicter damageInflicter7;

    /// <summary>
    /// Multiplies rather than sets, so repeated calls compound: two calls with 1.5 leave each
    /// inflicter at 2.25 times its earlier value, and a call with 0 zeroes it for good. Unassigned
    /// slots are skipped.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
        if(damageInflicter1 != null)
        {
            damageInflicter1.damageMultiplier *= multiplier; 
        }
        if(damageInflicter2 != null)
        {
            damageInflicter2.damageMultiplier *= multiplier; 
        }
        if(damageInflicter3 != null)
        {
            damageInflicter3.damageMultiplier *= multiplier; 
        }
        if(damageInflicter4 != null)
        {
            damageInflicter4.damageMultiplier *= multiplier; 
        }
        if(damageInflicter5 != null)
        {
            damageInflicter5.damageMultiplier *= multiplier; 
        }
        if(damageInflicter6 != null)
        {
            damageInflicter6.damageMultiplier *= multiplier; 
        }

        if(damageInflicter7 != null)
        {
            damageInflicter7.damageMultiplier *= multiplier; 
        }
    }

}
