/*
 * Deactivates its own GameObject whenever it is enabled, so it stays inactive.
 */
using UnityEngine;

public class ImmediateDisable: MonoBehaviour {
    void OnEnable() {
        gameObject.SetActive(false);
    }
}
