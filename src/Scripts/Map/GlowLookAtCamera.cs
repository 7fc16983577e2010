/*
 * Each frame, moves lookRef to the main camera and flattens its local height to zero, then turns
 * the glow toward it. When lookRef's local x is zero the glow gets a fixed local roll of -90, and
 * when x is positive the roll is forced to -90 after LookAt.
 */
using UnityEngine;

public class GlowLookAtCamera: MonoBehaviour {

    public Transform lookRef;
    public Transform glow;

    void Update() {
        lookRef.position = Camera.main.transform.position;
        lookRef.localPosition = new Vector3(lookRef.localPosition.x, 0, lookRef.localPosition.z);
        
        if (lookRef.localPosition.x == 0) {
            glow.localEulerAngles = new Vector3(0, 0, -90);
        } else {
            glow.LookAt(lookRef);
        }


        if (lookRef.localPosition.x > 0) {
            glow.localEulerAngles = new Vector3(glow.localEulerAngles.x, glow.localEulerAngles.y, -90);
        }
    }
}
