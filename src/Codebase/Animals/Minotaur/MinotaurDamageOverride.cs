/*
 * Multiplies the damage output of the Minotaur's twelve damage inflicters and two claw hooks by a
 * single factor. Each call multiplies the values already there, so the effect compounds: calling
 * it twice with 2 leaves every value four times its starting amount.
 */
using UnityEngine;
using UmbraEvolution.UmbraMazeMagician;	

public class MinotaurDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public DamageInflicter damageInflicter1;
    public DamageInflicter damageInflicter2;
    public DamageInflicter damageInflicter3;
    public DamageInflicter damageInflicter4;
    public DamageInflicter damageInflicter5;
    public DamageInflicter damageInflicter6;
    public DamageInflicter damageInflicter7;
    public DamageInflicter damageInflicter8;
    public DamageInflicter damageInflicter9;
    public DamageInflicter damageInflicter10;
    public DamageInflicter damageInflicter11;
    public DamageInflicter damageInflicter12;

    public ClawHook claw1;
    public ClawHook claw2;

    /// <summary>
    /// Every referenced inflicter and claw must be assigned, because each one is changed directly.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
        this.damageInflicter1.damageMultiplier = this.damageInflicter1.damageMultiplier * multiplier;
        this.damageInflicter2.damageMultiplier = this.damageInflicter2.damageMultiplier * multiplier;
        this.damageInflicter3.damageMultiplier = this.damageInflicter3.damageMultiplier * multiplier;
        this.damageInflicter4.damageMultiplier = this.damageInflicter4.damageMultiplier * multiplier;
        this.damageInflicter5.damageMultiplier = this.damageInflicter5.damageMultiplier * multiplier;
        this.damageInflicter6.damageMultiplier = this.damageInflicter6.damageMultiplier * multiplier;
        this.damageInflicter7.damageMultiplier = this.damageInflicter7.damageMultiplier * multiplier;
        this.damageInflicter8.damageMultiplier = this.damageInflicter8.damageMultiplier * multiplier;
        this.damageInflicter9.damageMultiplier = this.damageInflicter9.damageMultiplier * multiplier;
        this.damageInflicter10.damageMultiplier = this.damageInflicter10.damageMultiplier * multiplier;
        this.damageInflicter11.damageMultiplier = this.damageInflicter11.damageMultiplier * multiplier;
        this.damageInflicter12.damageMultiplier = this.damageInflicter12.damageMultiplier * multiplier;

        // The claws are scaled through damagePerSecond rather than damageMultiplier, and they
        // receive the same factor as the inflicters.
        this.claw1.damagePerSecond = this.claw1.damagePerSecond * multiplier;
        this.claw2.damagePerSecond = this.claw2.damagePerSecond * multiplier;

    }
}
