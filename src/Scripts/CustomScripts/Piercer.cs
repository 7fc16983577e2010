/*
 * Starts a piercing attack when the weapon activates and removes it on deactivation. Activation
 * plays the Pierce animation, gives the PiercerScript its owner, parent body and damage
 * multiplier, and enables it. Deactivation crossfades to Idle and destroys the piercer object.
 */
using UnityEngine;

public class Piercer : IAttachedWeapon {
    public Animator animator;
    public PiercerScript piercer;
    public BloodSplash bloodSplash;

    protected override void process() {
    }

    //Called when weapon is attached & activated
    protected override void activateExtra() {
        // The fourth argument is a random normalized start offset between 0 and 1, so separate
        // piercers do not animate in step.
        animator.CrossFade("Pierce", 0.5f, 0, Util.rand(0f, 1f));
        piercer.animalScript = animalScript;
        piercer.piercerRigidBody = parentRigidBody;
        piercer.overrideDamage(damageMultiplier);
        piercer.gameObject.SetActive(true);

        // Set up BloodSplash
        bloodSplash.animal = animalScript.transform;
    }

    //Called when weapon deactivates & destroys
    protected override void deactivateExtra() {
        animator.CrossFade("Idle", 1f);
        Destroy(piercer.gameObject);
    }

    public override float getPrice() {
        return 5f;
    }
}
