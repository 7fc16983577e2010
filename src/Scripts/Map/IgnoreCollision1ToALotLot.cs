/*
 * On Start, stops physics collisions between toBeIgnoredCollider and each of up to ten collider
 * slots.
 */
using UnityEngine;

public class IgnoreCollision1ToALotLot: MonoBehaviour {

    public Collider toBeIgnoredCollider;
    public Collider collider1;
    public Collider collider2;
    public Collider collider3;
    public Collider collider4;
    public Collider collider5;
    public Collider collider6;
    public Collider collider7;
    public Collider collider8;
    public Collider collider9;
    public Collider collider10;

    /// <summary>
    /// Runs once, and empty slots are skipped, so gaps between filled slots are allowed. A collider
    /// assigned after Start is not paired.
    /// </summary>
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
        if (collider6 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider6);
        }
        if (collider7 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider7);
        }
        if (collider8 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider8);
        }
        if (collider9 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider9);
        }
        if (collider10 != null) {
            Physics.IgnoreCollision(toBeIgnoredCollider, collider10);
        }
    }

}
