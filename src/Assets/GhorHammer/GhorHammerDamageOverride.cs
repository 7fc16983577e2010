/*
 * Applies a damage multiplier to the hammer by passing it straight through to GhorHammerHammer.
 */
using UnityEngine;

public class GhorHammerDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public GhorHammerHammer hammer;

    public void applyDamageMultiplier(float multiplier)
    {
        hammer.overrideDamage(multiplier);
    }
}
