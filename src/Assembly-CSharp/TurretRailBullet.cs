/*
 * A rail projectile that sits still until launch. After launch it moves forward each physics step
 * at 200 times the square root of its scale, so scale 4 gives 400 units per second. It detonates
 * on the first trigger contact that is neither on layer 18 nor part of its launcher, or after 5
 * seconds otherwise. Detonating moves the explosion under the owner animal, switches it on and
 * destroys the bullet.
 */
using System.Collections;
using UnityEngine;

public class TurretRailBullet : MonoBehaviour
{
    public Collider triggerCollider;
    public GameObject explosion;
    public MineExplosion mineScript;
    public AudioClip sound;
    public GameObject tail;
    Transform missileLauncher;
    bool launched;
    float speed;
    Transform animalTransform;

    void Start()
    {
        speed = 200 * Mathf.Sqrt(transform.lossyScale.x);
    }

    void FixedUpdate()
    {
        if (launched == true)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each step moves
            // the bullet speed times that step.
            transform.position = transform.position + transform.forward * speed * Time.deltaTime;
        }
    }

    public void launch()
    {
        launched = true;
        triggerCollider.enabled = true;
        tail.SetActive(true);
        // setAnimal must be called before launch, since this reads mineScript.ownerAnimal.
        transform.parent = mineScript.ownerAnimal.transform;
        // If the bullet is destroyed earlier by a hit, this coroutine ends with it.
        StartCoroutine(activateFailSafeDetonation(5f));
        Util.playSound(sound, transform.position, 1f, 0.8f, "Rocket2Trail", 0.1f);
    }

    public void setMissileLauncher(Transform missileLauncher)
    {
        this.missileLauncher = missileLauncher;
    }

    public void setAnimal(IAnimal animal)
    {
        mineScript.ownerAnimal = animal;
        animalTransform = animal.transform;
    }

    public void overrideDamage(float multiplier)
    {
        // Multiplies the damage stored in mineScript, so repeated calls stack: 2 and then 1.5 give
        // 3 times the damage.
        mineScript.maxDamage *= multiplier;
    }

    IEnumerator activateFailSafeDetonation(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    void OnTriggerEnter(Collider other)
    {
        if (launched == true)
        {
            // setMissileLauncher must be called first so that the launcher's own colliders are
            // ignored.
            if (!other.gameObject.layer.Equals(18) && !other.transform.IsChildOf(missileLauncher))
            {
                detonate();
            }
        }
    }

    void detonate()
    {
        // The explosion is moved out from under the bullet first, because destroying a GameObject
        // also destroys its children.
        explosion.transform.parent = animalTransform;
        explosion.SetActive(true);
        Destroy(gameObject);
    }
}
