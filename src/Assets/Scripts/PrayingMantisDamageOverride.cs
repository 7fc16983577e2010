/*
 * Implements AnimDamageOverride for the mantis; applyDamageMultiplier has an empty body.
 */
using UnityEngine;

public class PrayingMantisDamageOverride : MonoBehaviour, AnimDamageOverride {
    public void applyDamageMultiplier(float multiplier) {
        
    }
}
