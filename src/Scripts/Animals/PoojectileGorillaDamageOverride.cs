/*
 * Forwards a damage multiplier to the linked gorilla, which passes it to each projectile it
 * releases.
 */
using UnityEngine;

public class PoojectileGorillaDamageOverride : MonoBehaviour, AnimDamageOverride {
    public PoojectileGorilla gorilla;

    public void applyDamageMultiplier(float multiplier) {
        gorilla.setExplosionForceMultiplier(multiplier);
    }
}
