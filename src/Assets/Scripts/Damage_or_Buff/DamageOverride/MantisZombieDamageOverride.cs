/*
 * Scales the damage of both blades and both claw hooks by one factor. Each call multiplies the
 * current values, so calling twice with 2 leaves four times the base damage.
 */
using UnityEngine;

public class MantisZombieDamageOverride : MonoBehaviour, AnimDamageOverride {

    public WolverillaBladeScript bladeScript1;
    public WolverillaBladeScript bladeScript2;
    public ClawHook hook1;
    public ClawHook hook2;

    public void applyDamageMultiplier(float multiplier) {
        bladeScript1.hitDamage = bladeScript1.hitDamage * multiplier;
        bladeScript2.hitDamage = bladeScript2.hitDamage * multiplier;
        hook1.damagePerSecond = hook1.damagePerSecond * multiplier;
        hook2.damagePerSecond = hook2.damagePerSecond * multiplier;
    }
}
