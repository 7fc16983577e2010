/*
 * At start, moves the attached Rigidbody's center of mass to the marker transform's local
 * position.
 */
using UnityEngine;

public class SetCenterOfMass : MonoBehaviour
{

    public Transform centerOfMass;

    void Start()
    {
        GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
    }
}
