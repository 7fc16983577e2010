/*
 * Turns an attached weapon into a free physics body once: it reparents to the animal, gains a
 * Rigidbody, enables its MiscWeapon, runs detachExtra, then removes this component.
 */
using UnityEngine;

public class DetachableWeapon : MonoBehaviour
{
    public Transform animal;
    public MiscWeapon weaponScript;
    public float detachedMass;
    private bool detached = false;

    public void detach()
    {
        if (!detached)
        {
            detached = true;
            transform.parent = animal;
            Rigidbody rigidBody = gameObject.AddComponent<Rigidbody>() as Rigidbody;
            rigidBody.mass = detachedMass;
            rigidBody.angularDrag = 0.5f;
            weaponScript.enabled = true;
            detachExtra();
            Destroy(this);
        }
    }

    public virtual void detachExtra()
    {

    }
}
