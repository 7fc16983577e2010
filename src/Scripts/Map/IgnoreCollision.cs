/*
 * On Start, stops physics collisions between the two assigned colliders.
 */
using UnityEngine;

public class IgnoreCollision: MonoBehaviour {

    public Collider collider1;
    public Collider collider2;

    void Start() {
        Physics.IgnoreCollision(collider1, collider2);
    }

}
