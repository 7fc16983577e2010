/*
 * Scales the damage of both blade inflicters in place, so repeated calls compound; for example,
 * two calls with 2 give 4x.
 */
using UnityEngine;

public class CrixusTheGaulDamageOverride : MonoBehaviour, AnimDamageOverride
{

    public SharpDamageInflicter inflicter1;
    public SharpDamageInflicter inflicter2;

    public void applyDamageMultiplier(float multiplier)
    {
        inflicter1.damage = inflicter1.damage * multiplier;
        inflicter2.damage = inflicter2.damage * multiplier;
    }

}
