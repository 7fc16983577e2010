/*
 * Scales the damage of three inflicters and two claw hooks by a single factor.
 */
using UnityEngine;

public class StegoDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public ClawHook hook1;
    public ClawHook hook2;
    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;

    public void applyDamageMultiplier(float multiplier)
    {
        // Calls stack: two calls with 1.5 leave 2.25 times the starting damage on all five
        // references.
        damageInflicter1.damageMultiplier *= multiplier;
        damageInflicter2.damageMultiplier *= multiplier;
        damageInflicter3.damageMultiplier *= multiplier;
        hook1.damagePerSecond *= multiplier;
        hook2.damagePerSecond *= multiplier;
    }
}
