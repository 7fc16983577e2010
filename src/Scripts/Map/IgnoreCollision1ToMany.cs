/*
 * On Start, stops physics collisions between toBeIgnoredCollider and each of up to five slots,
 * skipping empty ones. It runs once only.
 */
using UnityEngine;

public class IgnoreCollision1ToMany: MonoBehaviour {

    public Collider toBeIgnoredCollider;
    public Collider collider1;
    public Collider collider2;
    public Collider collider3;
    public Collider collider4;
    public Collider collider5;

    void Start() {
        if (collider1 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider1);
        }
        if (collider2 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider2);
        }
        if (collider3 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider3);
        }
        if (collider4 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider4);
        }
        if (collider5 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider5);
        }
    }

}
