/*
 * Produces a short blast that damages enemy animals and pushes animals, weapons and building
 * blocks in front of the owner. blowFumes clears the hit lists, plays the sound and particles, and
 * schedules three trigger colliders to switch on and off in a staggered sequence. It also enables
 * forces for 0.7 s. OnTriggerEnter records each body once per blast and deals damage on an enemy's
 * first contact. FixedUpdate pushes every recorded body each physics step while forces are on,
 * with force per unit mass capped at maxForceToMassRatio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GorgonFumes : MonoBehaviour
{
    public IAnimal ownerAnimal;
    public Collider collider1;
    public Collider collider2;
    public Collider collider3;
    public AudioClip blowSound;
    public ParticleSystem fumesParticles;
    public float maxForce;
    public float maxForceToMassRatio;
    public float damage;
    private bool exertForces;
    /// <summary>
    /// These lists are replaced on each blowFumes call, so a body is recorded once per blast but
    /// can be hit again by the next one.
    /// </summary>
    List<IAnimalRigidBodyControl> animals = new List<IAnimalRigidBodyControl>();
    List<IWeapon> weapons = new List<IWeapon>();
    List<GameObject> buildingBlocks = new List<GameObject>();

    void FixedUpdate()
    {
        if (exertForces)
        {
            foreach (IAnimalRigidBodyControl animal in animals)
            {
                if (animal.rigidBodyForExplosionForce != null)
                {
                    // Animals already moving at 15 or more units per second get no further push
                    // this step.
                    if (animal.rigidBodyForExplosionForce.velocity.magnitude < 15f)
                    {
                        // The push direction is forward plus a quarter of the unit vector pointing
                        // away from the fumes, so bodies to the side are also spread outward. The
                        // force is applied one unit above the body's position, which also turns
                        // it.
                        animal.rigidBodyForExplosionForce.AddForceAtPosition(forceMassFactor(animal.getPreviousTotalMass(), animal.getTotalMass()) * (this.transform.forward + Vector3.Normalize(animal.rigidBodyForExplosionForce.transform.position - this.transform.position) / 4f), animal.rigidBodyForExplosionForce.transform.position + new Vector3(0, 1, 0));
                    }
                }
            }

            foreach(IWeapon weapon in weapons)
            {
                if(weapon != null && weapon.getRigidBody() != null)
                {
                    weapon.getRigidBody().AddForce(forceMassFactor(weapon.getRigidBody().mass) * (this.transform.forward + Vector3.Normalize(weapon.transform.position - this.transform.position) / 4f));
                }
            }

            foreach (GameObject buildingBlock in buildingBlocks)
            {
                // Building blocks are stored as GameObjects, so their Rigidbody is looked up again
                // every step.
                Rigidbody rb = buildingBlock.GetComponent<Rigidbody>();
                rb.AddForce(forceMassFactor(rb.mass) * (this.transform.forward + Vector3.Normalize(buildingBlock.transform.position - this.transform.position) / 4f));
            }
        }
    }

    public void blowFumes()
    {
        AudioManager.addAudioJob(new AudioJob(blowSound, this.transform.position, 0.2f, 0.5f));
        animals = new List<IAnimalRigidBodyControl>();
        weapons = new List<IWeapon>();
        buildingBlocks = new List<GameObject>();
        fumesParticles.Play();
        exertForces = true;
        // Colliders switch on at 0.13, 0.26 and 0.39 s and off at 0.6, 0.7 and 0.8 s. Forces stop
        // at 0.7 s, so a body first caught by collider3 after that is recorded, and damaged if an
        // enemy, but not pushed.
        StartCoroutine(stopForces(0.7f));
        StartCoroutine(activateColl(0.13f, collider1));
        StartCoroutine(activateColl(0.26f, collider2));
        StartCoroutine(activateColl(0.39f, collider3));
        StartCoroutine(deactivateColl(0.6f, collider1));
        StartCoroutine(deactivateColl(0.7f, collider2));
        StartCoroutine(deactivateColl(0.8f, collider3));
    }

    private IEnumerator stopForces(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        exertForces = false;
    }

    private IEnumerator activateColl(float waitTime, Collider collider)
    {
        yield return new WaitForSeconds(waitTime);
        collider.enabled = true;
    }

    private IEnumerator deactivateColl(float waitTime, Collider collider)
    {
        yield return new WaitForSeconds(waitTime);
        collider.enabled = false;
    }

    /// <summary>
    /// Scales maxForce by how the animal's mass changed, then caps it per unit mass. For example,
    /// maxForce 1000 with previous mass 100 and current mass 50 gives 500. Divided by 50 that is
    /// 10, so with a ratio cap of 8 the result is 8 × 50 = 400. A previous mass of zero or less
    /// uses maxForce unscaled.
    /// </summary>
    private float forceMassFactor(float previousMass, float animalMass)
    {
        float forceToUse;
        if (previousMass > 0)
        {
            forceToUse = maxForce * animalMass / previousMass;
        }
        else
        {
            forceToUse = maxForce;
        }

        float force = forceToUse / animalMass;
        if(force > maxForceToMassRatio)
        {
            force = maxForceToMassRatio;
        }
        return force * animalMass;
    }

    /// <summary>
    /// Same cap without mass history. For example, maxForce 1000 on a body of mass 2 gives 500 per
    /// unit mass, which is then capped to maxForceToMassRatio × 2.
    /// </summary>
    private float forceMassFactor(float objectMass)
    {
        float force = maxForce / objectMass;
        if (force > maxForceToMassRatio)
        {
            force = maxForceToMassRatio;
        }
        return force * objectMass;
    }

    void OnTriggerEnter(Collider other)
    {
        IAnimalRigidBodyControl info = other.GetComponent<IAnimalRigidBodyControl>();
        IWeapon weaponCol = other.GetComponent<IWeapon>();
        BuildingBlockRef buildingBlock = other.GetComponent<BuildingBlockRef>();

        // Damage lands only on an enemy's first contact in this blast, because this check reads
        // the animals list before the animal is added below. Each hit passes a random integer from
        // 0 to 999999.
        if (info != null && info.getAnimalScript().getTeam() != ownerAnimal.getTeam() && !animals.Contains(info))
        {
            info.getAnimalScript().getDamageProcessor().processDamage(damage, Random.Range(0, 1000000), ownerAnimal);
            info.getAnimalScript().processExplosionOrVenomDamageExtra(damage, ownerAnimal);
        }

        // Each collider is sorted once, with animal before weapon before building block. Allies
        // are recorded too, so they are pushed but not damaged.
        if (info != null && !animals.Contains(info))
        {
            animals.Add(info);
        }
        else if (weaponCol != null && !weapons.Contains(weaponCol))
        {
            weapons.Add(weaponCol);
        }
        else if(buildingBlock != null && !buildingBlocks.Contains(buildingBlock.getBuildingBlock()))
        {
            buildingBlocks.Add(buildingBlock.getBuildingBlock());
        }
    }
}
