/*
 * Keeps colliderObject active only while a layer-11 collider is inside this trigger, turning it on
 * when one enters and off when one exits.
 */
using UnityEngine;

public class HammerProtector : MonoBehaviour
{
    public GameObject colliderObject;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            colliderObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 11)
        {
            colliderObject.SetActive(false);
        }
    }
}
