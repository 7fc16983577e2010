/*
 * Forwards a damage multiplier to the assigned bow through the AnimDamageOverride interface.
 */
using UnityEngine;

public class ArchieTheArcherDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public Bow bow;

    public void applyDamageMultiplier(float multiplier)
    {
        bow.setDamageMultiplier(multiplier);
    }
}
