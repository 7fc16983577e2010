/*
 * Relays entry to and exit from the gate's safe-area trigger to the serialized TransferGate. It
 * acts only for colliders whose grandparent transform holds a GenericHuman and ignores all others.
 */
using UnityEngine;

public class TransferGateSafeAreaDetection : MonoBehaviour
{
    [SerializeField]
    private TransferGate transferGate;

    private void OnTriggerEnter(Collider other)
    {
        // The collider must have two ancestors for this lookup.
        GenericHuman genericHuman = other.transform.parent.parent.GetComponent<GenericHuman>();
        if (genericHuman != null)
        {
            transferGate.OnHumanSafeAreaEnter(genericHuman);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        GenericHuman genericHuman = other.transform.parent.parent.GetComponent<GenericHuman>();
        if (genericHuman != null)
        {
            transferGate.OnHumanSafeAreaExit(genericHuman);
        }
    }
}
