/*
 * On any trigger contact, detaches and activates its explosion, then destroys itself.
 */
using UnityEngine;

public class LaunchedGrenade : MonoBehaviour {

    public GameObject explosion;

    void OnTriggerEnter(Collider other) {
        explosion.transform.parent = null;
        explosion.SetActive(true);
        Destroy(gameObject);
    }
}
