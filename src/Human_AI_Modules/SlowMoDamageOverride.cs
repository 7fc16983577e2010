/*
 * Scales the linked shotgun's hit damage; repeated calls compound the multiplier.
 */
using UnityEngine;

public class SlowMoDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public Shotgun shotgun;
    public void applyDamageMultiplier(float multiplier)
    {
        shotgun.hitDamage = shotgun.hitDamage * multiplier;
    }
}
