/*
 * Turns a carried charge into a contact bomb. Activation gives the explosion its owner and a
 * maximum damage of 1000 times damageMultiplier. The first trigger contact with a collider that is
 * neither on layer 11 nor inside the owner's hierarchy detonates it, which unparents and enables
 * the explosion object and then destroys the charge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dynamite : IAttachedWeapon
{
    public MineExplosion mineExplosionScript;
    public GameObject delRef;

    protected Transform animal;

    protected override void process()
    {
    }

    public override void deactivate(bool detach)
    {
    }

    protected override void deactivateExtra()
    {
    }

    protected override void activateExtra()
    {
        animal = animalScript.transform;
        mineExplosionScript.ownerAnimal = animalScript;
        mineExplosionScript.maxDamage = 1000 * damageMultiplier;
        Destroy(delRef);
    }

    public override float getPrice()
    {
        return 25;
    }

    void OnTriggerEnter(Collider other)
    {
        // activated is cleared first, so further contacts during the delay cannot start a second
        // detonation.
        if (activated && (other.gameObject.layer != 11) &&  !other.transform.IsChildOf(animal))
        {
            activated = false;
            if(other.gameObject.layer == 18)
            {
                // Contacts on layer 18 delay the blast by their distance divided by 50; for
                // example, a collider 25 units away waits 0.5 s. Every other contact detonates at
                // once.
                StartCoroutine(detonateMine(Vector3.Magnitude(other.transform.position - transform.position) / 50));
            }
            else
            {
                StartCoroutine(detonateMine(0));
            }

        }
    }


    IEnumerator detonateMine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        mineExplosionScript.gameObject.transform.parent = null;
        mineExplosionScript.gameObject.SetActive(true);

        Destroy(gameObject);
    }
}
