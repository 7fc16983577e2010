using UnityEngine;

public class ArchieTheArcheDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public Bow bow;

    public void applyDamageMultiplier(float multiplier)
    {
        bow.setDamageMultiplier(multiplier);
    }
}
