/*
 * Relays trigger events on this gate volume to the serialized TransferGate. It finds the character
 * component on the grandparent of whichever collider touched the trigger.
 */
using UnityEngine;

public class TransferGateDetection : MonoBehaviour
{
    [SerializeField]
    private TransferGate transferGate;

    private void OnTriggerEnter(Collider other)
    {
        // The collider must have two ancestors for this lookup. Entries are ignored while
        // getIsTransfer() is true, but exits are always forwarded.
        GenericFPS genericFPS = other.transform.parent.parent.GetComponent<GenericFPS>();
        if (genericFPS != null && !genericFPS.getIsTransfer())
        {
            transferGate.OnHumanEnter(genericFPS);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        GenericHuman genericHuman = other.transform.parent.parent.GetComponent<GenericHuman>();
        if (genericHuman != null)
        {
            transferGate.OnHumanExit(genericHuman);
        }
    }
}
