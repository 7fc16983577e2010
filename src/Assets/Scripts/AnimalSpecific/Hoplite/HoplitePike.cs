/*
 * When detached, removes the pike's piercer object, sets both right-arm bodies to a mass of 0.4
 * and reparents the blood splash to the animal.
 */
using UnityEngine;

public class HoplitePike : DetachableWeapon
{

    public GameObject piercer;
    public Rigidbody upperArmR;
    public Rigidbody lowerArmR;
    public Transform bloodSplash;

    public override void detachExtra()
    {
        Destroy(piercer);
        upperArmR.mass = 0.4f;
        lowerArmR.mass = 0.4f;
        bloodSplash.parent = animal;
    }
}
