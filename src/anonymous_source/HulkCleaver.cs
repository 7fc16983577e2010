/*
 * Destroys the weapon's piercer object when it detaches.
 */
using UnityEngine;

public class HulkCleaver : DetachableWeapon
{
    public GameObject piercer;

    override
    public void detachExtra()
    {
        Destroy(piercer);
    }
}
