/*
 * Scales the linked mine explosion's maximum damage by a multiplier. Repeated calls compound, so
 * two calls with 2 give 4 times the damage.
 */
using UnityEngine;

public class SuicideSueDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public MineExplosion explosion;

    public void applyDamageMultiplier(float multiplier)
    {
        explosion.maxDamage = explosion.maxDamage * multiplier;
    }
}
