/*
 * Holds one landscape unit object and returns it on request.
 */
using UnityEngine;

public class LandscapePart: MonoBehaviour {

    public GameObject landscapeUnit;

    public GameObject getLandscapeUnit() {
        return landscapeUnit;
    }
}
