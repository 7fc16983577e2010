/*
 * Passes a damage multiplier to the backpack, which applies it to rockets spawned afterwards.
 */
using UnityEngine;

public class RockyRocketDamageOverride : MonoBehaviour, AnimDamageOverride {

    public RocketsBackpack backpack;

    public void applyDamageMultiplier(float multiplier) {
        backpack.setDamageMultiplier(multiplier);
    }
}
