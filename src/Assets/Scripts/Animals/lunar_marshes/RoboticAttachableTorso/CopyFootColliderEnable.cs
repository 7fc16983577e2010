/*
 * Copies this component's enabled state to footCollider, switching the collider on in OnEnable and
 * off in OnDisable.
 */
using UnityEngine;

public class CopyFootColliderEnable : MonoBehaviour
{
    private void OnEnable()
    {
        footCollider.enabled = true;
    }

    private void OnDisable()
    {
        footCollider.enabled = false;
    }

    public Collider footCollider;
}
