/*
 * Scales both claw hooks' per-second damage by the given factor, compounding on repeated calls.
 */
using UnityEngine;

public class TheriDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public ClawHook hook1, hook2;

    public void applyDamageMultiplier(float multiplier)
    {
        hook1.damagePerSecond *= multiplier;
        hook2.damagePerSecond *= multiplier;

    }
}
