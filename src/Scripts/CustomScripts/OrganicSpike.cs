/*
 * Sets up a ClawHook and a BloodSplash for the owning animal when the component starts,
 * multiplying the hook's damage per second by the weapon's damage multiplier. Activation destroys
 * the three delRef objects, deactivation destroys only the hook's object, and there is no
 * per-frame work.
 */
using UnityEngine;

public class OrganicSpike : IAttachedWeapon {
    public ClawHook piercer;
    public BloodSplash bloodSplash;

    public GameObject delRef1, delRef2, delRef3;

    // Initialization
    private void Start() {
        // ClawHook properties
        piercer.animalScriptObject = animalScript.gameObject;
        piercer.piercerRigidBody = parentRigidBody;
        // Multiplied in place, so 10 damage per second with a multiplier of 1.5 becomes 15.
        piercer.damagePerSecond = piercer.damagePerSecond * damageMultiplier;

        // BloodSplash properties
        bloodSplash.animal = animalScript.transform;
    }

    protected override void process() {
    }

    protected override void activateExtra() {
        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
    }

    // Override deactivate method
    public override void deactivate(bool detach) {
        // Destroy the piercer
        Destroy(piercer.gameObject);
    }

    protected override void deactivateExtra() {}

    public override float getPrice() {
        return 8f;
    }
}
