/*
 * Forwards every trigger entry on this object to swordOnHand, passing this detector's position as
 * the contact point.
 */
using UnityEngine;

public class SwordOnHandTriggerDetector : MonoBehaviour
{

    public SwordOnHand swordOnHand;

    void OnTriggerEnter(Collider other) {
        swordOnHand.trigger(other.transform, transform.position);
    }

}
