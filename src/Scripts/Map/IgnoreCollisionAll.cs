/*
 * On Start, ignores collisions between this object's collider and every listed collider, except
 * itself and siblings under the same parent.
 */
using UnityEngine;

public class IgnoreCollisionAll: MonoBehaviour {

    public ColliderSet ColliderSet;

    void Start() {
        Collider myCollider = GetComponent<Collider>();
        if (myCollider != null) {
            foreach (Collider otherCollider in ColliderSet.ColliderList) {
                if (otherCollider != myCollider && otherCollider.transform.parent != myCollider.transform.parent) {
                    Physics.IgnoreCollision(myCollider, otherCollider);
                }
            }
        }
    }
}
