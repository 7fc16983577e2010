/*
 * Forwards an incoming damage multiplier straight to the crossbow's setDamageMultiplier.
 */
using UnityEngine;

public class CrossbowAnekoDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public Crossbow crossbow;

    public void applyDamageMultiplier(float multiplier)
    {
        crossbow.setDamageMultiplier(multiplier);
    }
}
