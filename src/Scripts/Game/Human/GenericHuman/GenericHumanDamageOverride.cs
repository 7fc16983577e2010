/*
 * Stores the damage multiplier set through applyDamageMultiplier; GenericFPS reads it for each
 * trigger call.
 */
using UnityEngine;

public class GenericHumanDamageOverride : MonoBehaviour, AnimDamageOverride
{
    private float multiplier;

    public void applyDamageMultiplier(float multiplier)
    {
        this.multiplier = multiplier;
    }

    public float getMultiplier()
    {
        return multiplier;
    }
}
