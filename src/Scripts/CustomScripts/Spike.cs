/*
 * Gives a ClawHook its owner and parent body when the component starts, multiplying its damage per
 * second by the weapon's multiplier, and links the BloodSplash to the animal. Activation destroys
 * delRef, and deactivation destroys the hook's object.
 */
using UnityEngine;

public class Spike : IAttachedWeapon {
    public ClawHook piercer;
    public BloodSplash bloodSplash;

    public GameObject delRef;

    // Initialization
    private void Start() {
        // ClawHook properties
        piercer.animalScriptObject = animalScript.gameObject;
        piercer.piercerRigidBody = parentRigidBody;
        // Multiplied in place, so 10 with a multiplier of 2 becomes 20.
        piercer.damagePerSecond = piercer.damagePerSecond * damageMultiplier;

        // BloodSplash properties
        bloodSplash.animal = animalScript.transform;
    }

    protected override void process() {
    }

    protected override void activateExtra() {
        Destroy(delRef);
    }

    //Called when weapon deactivates & destroys
    protected override void deactivateExtra() {
        Destroy(piercer.gameObject);
    }

    public override float getPrice() {
        return 8f;
    }
}
