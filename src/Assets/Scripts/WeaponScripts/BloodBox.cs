/*
 * Pickup that passes its Heal amount to the WeaponCollector on a WeaponCollector-tagged collider,
 * then destroys itself. It has no weapon behaviour and zero price.
 */
using UnityEngine;

public class BloodBox : IWeapon
{
    public int Heal;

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

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "WeaponCollector")
        {
            other.GetComponent<WeaponCollector>().collectHeal(Heal);
            Destroy(gameObject);
        }
    }
}
