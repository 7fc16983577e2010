/*
 * Puts animals inside the gas to sleep once the linked grenade reports its gas released.
 * OnTriggerEnter records each entering animal's IJointStrengthControl together with its
 * EnemySearcher. Once per second, FixedUpdate breaks the limbs of recorded animals whose searcher
 * is within 6 units. OnDestroy restores limb strength for every recorded entry whose searcher
 * still exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SleepGasScript : MonoBehaviour {
    public Grenade grenadeScript;

    /// <summary>
    /// The key makes each animal recorded once. Entries are never removed, so the 6-unit distance
    /// test, not the trigger, decides who is affected each second.
    /// </summary>
    private Dictionary<IJointStrengthControl, EnemySearcher> jointStrengthControls = new Dictionary<IJointStrengthControl, EnemySearcher>();
    private float nextTimeToPutToSleep;

    void FixedUpdate() {
        if (grenadeScript.gasReleased()) {
            // Limits limb breaking to one pass per second of level time.
            if (Time.timeSinceLevelLoad > nextTimeToPutToSleep) {
                nextTimeToPutToSleep = Time.timeSinceLevelLoad + 1f;
                foreach (IJointStrengthControl jointStrengthControl in jointStrengthControls.Keys) {
                    // A destroyed EnemySearcher compares equal to null in Unity, so animals
                    // already gone are skipped.
                    if (jointStrengthControls[jointStrengthControl] != null) {
                        if (Vector3.Distance(transform.position, jointStrengthControls[jointStrengthControl].transform.position) < 6f) {
                            jointStrengthControl.breakLimbsTemporarily();
                        }
                    }
                }
            }
        }
    }

    void OnDestroy() {
        foreach (IJointStrengthControl jointStrengthControl in jointStrengthControls.Keys) {
            if (jointStrengthControls[jointStrengthControl] != null) {
                jointStrengthControl.restoreLimbsStrength();
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // Colliders that enter before the gas is released are not recorded.
        if (grenadeScript.gasReleased()) {
            IAnimalInfo animalInfo = other.GetComponent<IAnimalInfo>();
            if (animalInfo != null) {
                IJointStrengthControl jointStrengthControl = animalInfo.getAnimalScript().gameObject.GetComponent<IJointStrengthControl>();
                if (jointStrengthControl != null && !jointStrengthControls.ContainsKey(jointStrengthControl)) {
                    // Animals whose GameObject name contains "CommandoBo" are never added.
                    if (!animalInfo.getAnimalScript().gameObject.name.Contains("CommandoBo")) {
                        jointStrengthControls.Add(jointStrengthControl, animalInfo.getAnimalScript().enemySearcher);
                    }
                }
            }
        }
    }
}
