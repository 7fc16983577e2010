/*
 * Scales the damage dealt by fifteen DamageInflicter references at once. applyDamageMultiplier
 * multiplies each one's damageMultiplier in place by the same factor, so repeated calls compound
 * instead of replacing the value.
 */
using UnityEngine;

public class FlyingBugDamageOverride : MonoBehaviour, AnimDamageOverride {

    public DamageInflicter Rentacles1;
    public DamageInflicter Rentacles2;
    public DamageInflicter Rentacles3;
    public DamageInflicter Rentacles4;
    public DamageInflicter Rentacles5;
    public DamageInflicter Rentacles6;

    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;
    public DamageInflicter damageInflicter5;
    public DamageInflicter damageInflicter6;
    public DamageInflicter damageInflicter7;
    public DamageInflicter damageInflicter8;
    public DamageInflicter damageInflicter9;

    /// <summary>
    /// The multiplier is applied rather than assigned, so two calls with 2 leave each inflicter at
    /// four times its starting value, and a factor of 0 cannot later be undone through this method.
    /// None of the fifteen fields is null-checked, so every one must be assigned before this is
    /// called.
    /// </summary>
    public void applyDamageMultiplier(float multiplier) {
        this.damageInflicter1.damageMultiplier *= multiplier;
        this.damageInflicter2.damageMultiplier *= multiplier;
        this.damageInflicter3.damageMultiplier *= multiplier;
        this.damageInflicter4.damageMultiplier *= multiplier;
        this.damageInflicter5.damageMultiplier *= multiplier;
        this.damageInflicter6.damageMultiplier *= multiplier;
        this.damageInflicter7.damageMultiplier *= multiplier;
        this.damageInflicter8.damageMultiplier *= multiplier;
        this.damageInflicter9.damageMultiplier *= multiplier;

        this.Rentacles1.damageMultiplier *= multiplier;
        this.Rentacles2.damageMultiplier *= multiplier;
        this.Rentacles3.damageMultiplier *= multiplier;
        this.Rentacles4.damageMultiplier *= multiplier;
        this.Rentacles5.damageMultiplier *= multiplier;
        this.Rentacles6.damageMultiplier *= multiplier;
    }
}
