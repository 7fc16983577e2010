/*
 * Ammo pickup: when a collider tagged WeaponCollector enters its trigger, it passes weapon and
 * bulletCount to that collider's WeaponCollector, then calls onDestroy or destroys itself. Its
 * weapon hooks do nothing and its price is 0.
 */
using UnityEngine;


public class AmmoBox : IWeapon
{

    public FPSWeaponEnum weapon;
    public int bulletCount;
    public System.Action onDestroy;

    public override void disableWeaponExtra()
    {
        return;
    }
    public override void enableWeaponExtra()
    {
        return;
    }
    public override float getPrice()
    {
        return 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "WeaponCollector")
        {
            other.GetComponent<WeaponCollector>().collectAmmo(weapon, bulletCount);

            // When onDestroy is set, the box is not destroyed here and stays unless the handler
            // removes it.
            if (onDestroy != null)
            {
                onDestroy();
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }


}
