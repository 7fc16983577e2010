/*
 * On detach, removes the piercer object and sets both right-arm rigidbody masses to 0.4.
 */
using UnityEngine;

public class Pike : DetachableWeapon
{
    public GameObject piercer;
    public Rigidbody upperArmR;
    public Rigidbody lowerArmR;

    public override void detachExtra()
    {
        Destroy(piercer);

        upperArmR.mass = 0.4f;
        lowerArmR.mass = 0.4f;
    }
}
