using UnityEngine;

/// <summary>
/// Scales the claw hook's damage per second and the blade's hit damage by one multiplier. Repeated
/// calls compound.
/// </summary>
public class WolverillaDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public ClawHook clawHook;
    public WolverillaBladeScript bladeScript;

    public void applyDamageMultiplier(float multiplier)
    {
        clawHook.damagePerSecond = clawHook.damagePerSecond * multiplier;
        bladeScript.overrideDamage(multiplier);
    }
}
