/*
 * Scales the scorpion's damage output. It multiplies both claw hooks' damage per second and the
 * venom injector's top-up rate by the same factor, and repeated calls compound.
 */
using UnityEngine;
using static Util;

public class EmperorScorpionDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public ClawHook hook1;
    public ClawHook hook2;
    public EmperorScorpionVenomInjector venomInjector;

    public void applyDamageMultiplier(float multiplier)
    {
        hook1.damagePerSecond *= multiplier;
        hook2.damagePerSecond *= multiplier;
        venomInjector.venomTopUpRate *= multiplier;
    }
}
