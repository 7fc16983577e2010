/*
 * When the weapon detaches, destroys the assigned swordDamageInflicters object as the extra step.
 */
using UnityEngine;

public class Sword : DetachableWeapon {
    public GameObject swordDamageInflicters;

    public override void detachExtra()
    {
        Destroy(swordDamageInflicters);
    }
}
