/*
 * Pushes and damages whatever the plasma beam touches. Each physics step it stretches two capsule
 * triggers along the beam, one over its length and one at the far end. It also cycles them off and
 * on about every tenth of a second, so OnTriggerEnter reports everything inside again into freshly
 * cleared lists. Every step it then pushes each listed rigidbody along the beam and damages each
 * listed animal of another team. Enabling the component restarts the cycle, and disabling it turns
 * both colliders off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlasmaBeamEffect : MonoBehaviour {
    private List<Rigidbody> rigidBodies = new List<Rigidbody>();
    private List<IAnimal> animals = new List<IAnimal>();
    public Transform beamStart, beamEnd;
    private int state = 1;
    public float force;
    public CapsuleCollider capCollider1, capCollider2;
    public IAttachedWeapon weaponScript;
    private float scale2D;
    private float timeInState;

    private void Start() {
        // Square of the x scale, so a scale of 2 makes the push four times as strong.
        scale2D = transform.lossyScale.x * transform.lossyScale.x;
    }

    private void OnEnable() {
        state = 1;
    }

    private void OnDisable() {
        capCollider1.enabled = false;
        capCollider2.enabled = false;
    }

    private void FixedUpdate() {
        // Change collider
        capCollider1.height = beamEnd.localPosition.z - beamStart.localPosition.z;
        capCollider1.center = new Vector3(0f, 0f, (beamEnd.localPosition.z - beamStart.localPosition.z) / 2f);
        capCollider2.center = new Vector3(0f, 0f, beamEnd.localPosition.z - beamStart.localPosition.z);

        if (state == 1) {
            // Clear list
            rigidBodies = new List<Rigidbody>();
            animals = new List<IAnimal>();

            // Turn collider off
            capCollider1.enabled = false;
            capCollider2.enabled = false;
            state = 2;
        }

        else if (state == 2) {
            // Turn collider on
            capCollider1.enabled = true;
            capCollider2.enabled = true;
            timeInState = 0;
            state = 3;
        }

        else if (state == 3) {
            timeInState += Time.deltaTime;

            if (timeInState > 0.1f) {
                state = 1;
            }
        }

        // Apply force
        foreach (Rigidbody rigidBody in rigidBodies) {
            // Check local speed
            if (transform.InverseTransformDirection(rigidBody.velocity).z < 30f) {
                rigidBody.AddForce(transform.forward * force * scale2D);
            } 
        }

        // Apply damage
        foreach (IAnimal animal in animals) {
            if (animal.getTeam() != weaponScript.getAnimalScript().getTeam()) {
                // Damage is 1200 per second times the owner's multiplier: with a 0.02 second step
                // and a multiplier of 1, each animal takes 24 per step.
                animal.damageProcessorScript.processDamage(1200f * weaponScript.getDamageMultiplier() * Time.deltaTime, Util.rand(0, 10000), weaponScript.getAnimalScript());
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        // Apply force & damage
        Rigidbody rigidBody = Util.getRigidBody(other.transform);
        IAnimal animalScript = Util.getAnimalScript(other.transform);

        // Add to rigibody list
        if (rigidBody != null && !rigidBodies.Contains(rigidBody) && !rigidBody.transform.IsChildOf(weaponScript.getAnimalScript().transform) && !animals.Contains(animalScript)) {
            rigidBodies.Add(rigidBody);
        }

        // Add to animal list
        if (animalScript != null && !animals.Contains(animalScript)) {
            animals.Add(animalScript);
        }
    }
}
