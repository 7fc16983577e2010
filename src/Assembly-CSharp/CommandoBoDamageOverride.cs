/*
 * Scales the machine gun's damage by a multiplier; calls compound, so 2 then 3 gives 6x.
 */
using UnityEngine;

public class CommandoBoDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public MachineGun machineGun;

    public void applyDamageMultiplier(float multiplier)
    {
        machineGun.damage = machineGun.damage * multiplier;
    }
}
