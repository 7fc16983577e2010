/*
 * Scales the knight's four sharp inflicters by one multiplier. Each call multiplies the current
 * damage, so two calls with 2 give four times the starting damage.
 */
using UnityEngine;

public class TeutonicKnightDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public SharpDamageInflicter inflicter1;
    public SharpDamageInflicter inflicter2;
    public SharpDamageInflicter inflicter3;
    public SharpDamageInflicter inflicter4;


    public void applyDamageMultiplier(float multiplier)
    {
        inflicter1.damage *= multiplier;
        inflicter2.damage *= multiplier;
        inflicter3.damage *= multiplier;
        inflicter4.damage *= multiplier;
    }
}
