/*
 * A pickup that, on touching a collider tagged "WeaponCollector", hands its weapon and bulletCount
 * to that WeaponCollector, then destroys itself. Its price is zero and its extra hooks are empty.
 */
using UnityEngine;

public class WeaponBox: IWeapon {

    public FPSWeaponEnum weapon;
    public int bulletCount;

    public override void disableWeaponExtra() {
    }

    public override void enableWeaponExtra() {
    }

    public override float getPrice() {
        return 0;
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "WeaponCollector") {
            other.GetComponent<WeaponCollector>().collectWeapon(weapon, bulletCount);
            Destroy(gameObject);
        }
    }
}
