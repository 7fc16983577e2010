/*
 * Scales the damage output of up to 33 DamageInflicter components by one shared factor, so every
 * attack source of this animal can be made stronger or weaker together. The references are
 * assigned in the Unity inspector, and any slot left empty is skipped. Each call multiplies the
 * current value instead of setting it, so the effects of successive calls stack.
 */
using UnityEngine;

/// <summary>
/// Implementing AnimDamageOverride makes applyDamageMultiplier reachable through that interface
/// type. The class keeps no state beyond the inspector references below.
/// </summary>
public class ParaceratheriumDamageOverride : MonoBehaviour, AnimDamageOverride
{
    /// <summary>
    /// The 33 slots are independent and their order does not matter, because each is handled by its
    /// own null-checked block in applyDamageMultiplier. Any pattern of empty slots works, and
    /// adding a slot means adding a field here and a matching block in that method.
    /// </summary>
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
    public DamageInflicter damageInflicter13;
    public DamageInflicter damageInflicter14;
    public DamageInflicter damageInflicter15;
    public DamageInflicter damageInflicter16;
    public DamageInflicter damageInflicter17;
    public DamageInflicter damageInflicter18;
    public DamageInflicter damageInflicter19;
    public DamageInflicter damageInflicter20;
    public DamageInflicter damageInflicter21;
    public DamageInflicter damageInflicter22;
    public DamageInflicter damageInflicter23;
    public DamageInflicter damageInflicter24;
    public DamageInflicter damageInflicter25;
    public DamageInflicter damageInflicter26;
    public DamageInflicter damageInflicter27;
    public DamageInflicter damageInflicter28;
    public DamageInflicter damageInflicter29;
    public DamageInflicter damageInflicter30;
    public DamageInflicter damageInflicter31;
    public DamageInflicter damageInflicter32;
    public DamageInflicter damageInflicter33;

    /// <summary>
    /// Multiplies damageMultiplier on every assigned inflicter in place, and the changes compound.
    /// For example, a starting value of 1.5 becomes 3.0 after a call with 2, and returns to 1.5
    /// only after a further call with 0.5. A multiplier of 0 sets every value to 0, and no later
    /// multiplication can restore it. A negative multiplier flips the sign. Nothing here records
    /// earlier calls, so repeated calls keep stacking.
    /// </summary>
    public void applyDamageMultiplier (float multiplier)
    {
        // Unassigned slots are skipped, so a prefab that wires fewer than 33 inflicters runs
        // without errors.
        if (damageInflicter1 != null)
        {
            // The write goes through the reference to the inflicter component itself, so anything
            // that reads its damageMultiplier afterwards sees the scaled value.
            damageInflicter1.damageMultiplier *= multiplier;
        }

        if (damageInflicter2 != null)
        {
            damageInflicter2.damageMultiplier *= multiplier;
        }

        if (damageInflicter3 != null)
        {
            damageInflicter3.damageMultiplier *= multiplier;
        }

        if (damageInflicter4 != null)
        {
            damageInflicter4.damageMultiplier *= multiplier;
        }

        if (damageInflicter5 != null)
        {
            damageInflicter5.damageMultiplier *= multiplier;
        }

        if (damageInflicter6 != null)
        {
            damageInflicter6.damageMultiplier *= multiplier;
        }

        if (damageInflicter7 != null)
        {
            damageInflicter7.damageMultiplier *= multiplier;
        }

        if (damageInflicter8 != null)
        {
            damageInflicter8.damageMultiplier *= multiplier;
        }

        if (damageInflicter9 != null)
        {
            damageInflicter9.damageMultiplier *= multiplier;
        }

        if (damageInflicter10 != null)
        {
            damageInflicter10.damageMultiplier *= multiplier;
        }

        if (damageInflicter11 != null)
        {
            damageInflicter11.damageMultiplier *= multiplier;
        }

        if (damageInflicter12 != null)
        {
            damageInflicter12.damageMultiplier *= multiplier;
        }

        if (damageInflicter13 != null)
        {
            damageInflicter13.damageMultiplier *= multiplier;
        }

        if (damageInflicter14 != null)
        {
            damageInflicter14.damageMultiplier *= multiplier;
        }

        if (damageInflicter15 != null)
        {
            damageInflicter15.damageMultiplier *= multiplier;
        }

        if (damageInflicter16 != null)
        {
            damageInflicter16.damageMultiplier *= multiplier;
        }

        if (damageInflicter17 != null)
        {
            damageInflicter17.damageMultiplier *= multiplier;
        }

        if (damageInflicter18 != null)
        {
            damageInflicter18.damageMultiplier *= multiplier;
        }

        if (damageInflicter19 != null)
        {
            damageInflicter19.damageMultiplier *= multiplier;
        }

        if (damageInflicter20 != null)
        {
            damageInflicter20.damageMultiplier *= multiplier;
        }

        if (damageInflicter21 != null)
        {
            damageInflicter21.damageMultiplier *= multiplier;
        }

        if (damageInflicter22 != null)
        {
            damageInflicter22.damageMultiplier *= multiplier;
        }

        if (damageInflicter23 != null)
        {
            damageInflicter23.damageMultiplier *= multiplier;
        }

        if (damageInflicter24 != null)
        {
            damageInflicter24.damageMultiplier *= multiplier;
        }

        if (damageInflicter25 != null)
        {
            damageInflicter25.damageMultiplier *= multiplier;
        }

        if (damageInflicter26 != null)
        {
            damageInflicter26.damageMultiplier *= multiplier;
        }

        if (damageInflicter27 != null)
        {
            damageInflicter27.damageMultiplier *= multiplier;
        }

        if (damageInflicter28 != null)
        {
            damageInflicter28.damageMultiplier *= multiplier;
        }

        if (damageInflicter29 != null)
        {
            damageInflicter29.damageMultiplier *= multiplier;
        }

        if (damageInflicter30 != null)
        {
            damageInflicter30.damageMultiplier *= multiplier;
        }

        if (damageInflicter31 != null)
        {
            damageInflicter31.damageMultiplier *= multiplier;
        }

        if (damageInflicter32 != null)
        {
            damageInflicter32.damageMultiplier *= multiplier;
        }

        if (damageInflicter33 != null)
        {
            damageInflicter33.damageMultiplier *= multiplier;
        }
    }
}
