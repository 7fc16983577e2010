/*
 * A thrown projectile that bursts on its first collision. Contact freezes its rigidbody, makes it
 * kinematic, disables its collider, shows the explosion particles, destroys the projectile visual,
 * and removes the whole object after 3 seconds. Callers can scale the explosion's maximum damage
 * and set which animal owns the explosion script.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class Poojectile : MonoBehaviour
{
    public GameObject pooObject;
    public GameObject explosionParticles;

    public Rigidbody pooRigidBody;
    public Collider colliderPoo;
    public MineExplosion explosionScript;

    private void OnCollisionEnter(Collision collision)
    {
        // The body is frozen and made kinematic and its collider disabled, so it stays put while
        // the explosion plays.
        pooRigidBody.velocity = new Vector3(0f, 0f, 0f);
        pooRigidBody.angularVelocity = new Vector3(0f, 0f, 0f);
        pooRigidBody.useGravity = false;
        pooRigidBody.isKinematic = true;

        colliderPoo.enabled = false;

        explosionParticles.SetActive(true);

        Destroy(pooObject);

        // The particles stay visible for 3 seconds before the root object is destroyed.
        StartCoroutine(destroy(3f));
    }

    public void overrideDamage(float multiplier)
    {
        // Multiplies the current value, so repeated calls compound; for example, 2 then 1.5 gives
        // 3 × the base damage.
        explosionParticles.GetComponent<MineExplosion>().maxDamage *= multiplier;
    }

    public void setAnimal(IAnimal animal)
    {
        explosionScript.ownerAnimal = animal;
    }

    private IEnumerator destroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(gameObject);
    }
}
