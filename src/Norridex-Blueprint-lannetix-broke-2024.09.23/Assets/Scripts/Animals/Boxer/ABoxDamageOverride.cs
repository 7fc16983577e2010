/*
 * Accepts a damage multiplier and ignores it, changing nothing.
 */
using UnityEngine;

public class ABoxDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public void applyDamageMultiplier(float multiplier)
    {
    }
}
