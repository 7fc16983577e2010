using UnityEngine;

/// <summary>
/// Plain IWeapon with no extra enable or disable steps and a price of zero.
/// </summary>
public class MiscWeapon : IWeapon
{
    public override void disableWeaponExtra()
    {
    }

    public override void enableWeaponExtra()
    {
    }

    public override float getPrice()
    {
        return 0;
    }
}
