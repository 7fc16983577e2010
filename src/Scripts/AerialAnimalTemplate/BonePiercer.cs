/*
 * Extends the weapon's detach step by destroying the assigned piercer object.
 */
using UnityEngine;

public class BonePiercer : DetachableWeapon
{
    public GameObject piercer;

    public override void detachExtra() {
        Destroy(piercer);
    }
}
