using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects bodies through the trigger for two physics steps. It then applies damage and chains
/// mines in a single step, and pushes the collected bodies until 0.3 s after being enabled.
/// </summary>
public class MineExplosion : MonoBehaviour
{
    //It's probably a redundancy to store this reference, but I'm storing it here because
    //the animal that created the mine might be destroyed because of explosion.
    public IAnimal ownerAnimal;
    private List<IAnimalRigidBodyControl> animals = new List<IAnimalRigidBodyControl>();
    private List<IWeapon> weapons = new List<IWeapon>();
    private List<GameObject> buildingBlocks = new List<GameObject>();
    public bool ignoreOwnerAnimal;
    public bool ignoreBuildings;
    public bool ignoreAnimals;
    public bool ignoreWeapons;
    public bool ignoreFriends;
    public float audioVolume;
    public AudioClip explosionSound;
    public float maxForce;
    public float maxForceToMassRatio;
    public float maxDamage;
    public SphereCollider forceAreaSphere;
    private float explosionRadius;
    private float timeExploded;

    private int step; // We will fire explosion events step by step
    // First we must apply damage to animals and detonate mines in range,
    // then apply forces to animals, weapons and buildings.
    // This explosion has different behaviour before and after animal is destroyed. That's why this step variable

    void OnEnable(){
        // step counts FixedUpdate calls, so OnTriggerEnter has filled the lists before step 2 acts
        // on them.
        step = 1;
        timeExploded = Time.timeSinceLevelLoad;
        // World-space radius read from the x scale only. For example, radius 0.5 with scale 8
        // gives 4.
        explosionRadius = forceAreaSphere.radius * forceAreaSphere.transform.lossyScale.x;

        AudioManager.addAudioJob(new AudioJob(explosionSound, transform.position, audioVolume, 0.8f));
        // Explosion kills itself after 5 seconds
        StartCoroutine(destroyExplosion(5f));
    }

    void FixedUpdate()
    {
        // Steps 1 and 2 only wait while the trigger gathers contacts.
        if(step < 2){
            step++;
        }
        // Explosion events start exactly in the middle of this step because we want to know what objects are already in the area.
        else if (step == 2) // Here we process animals and weapons
        {
            // From here step is 3, so this damage branch runs exactly once.
            step++;
            // Turn off the trigger to not detect anything anymore
            forceAreaSphere.enabled = false;

            if(animals != null && !ignoreAnimals) {
                foreach (IAnimalRigidBodyControl animal in animals)
                {
                    if ((ignoreOwnerAnimal && animal == ownerAnimal.rigidBodyControlScript) || (ignoreFriends && animal.animalScript.team == ownerAnimal.team)) {
                        continue;
                    } else {
                        float distance = Vector3.Magnitude(animal.transform.position - transform.position);
                        // Damage falls off linearly with distance. With maxDamage 100, radius 4
                        // and distance 1, it deals 75.
                        float damageQuantity = maxDamage * forceDistanceFactor(distance);
                        // ownerAnimal is passed as the source of the damage, along with a random
                        // id from 0 to 999999.
                        animal.getAnimalScript().getDamageProcessor().processDamage(damageQuantity, Random.Range(0, 1000000), ownerAnimal);
                        animal.getAnimalScript().processExplosionOrVenomDamageExtra(damageQuantity, ownerAnimal);
                    }
                }
            }

            if (!ignoreWeapons) {
                System.Type mineType = typeof(Mine);
                List<IWeapon> simpleWeapons = new List<IWeapon>();
                foreach (IWeapon weapon in weapons)
                {
                    // IsInstanceOfType also matches subclasses of Mine.
                    if (weapon != null && mineType.IsInstanceOfType(weapon)) { // If is a mine, explode it to create chain reaction
                        float distance = Vector3.Magnitude(weapon.transform.position - transform.position);
                        
                        Mine mine = (Mine)weapon;
                        // The chained delay grows with distance: 3 units away waits 0.1 s, so the
                        // chain spreads outward.
                        StartCoroutine(detonateMine(distance / 30, mine));
                    } else {
                        // Current weapon is not a mine. Add to list to process them outside of the loop
                        simpleWeapons.Add(weapon);
                    }
                }

                // Keep the rest of the weapons - the ones which are not mines and would cause endless recursion.
                weapons = simpleWeapons;
            }
        }
        else if(Time.timeSinceLevelLoad < timeExploded + 0.3f)
        {
            // Runs each physics step from step 3 until 0.3 s after OnEnable. The trigger is off by
            // now, so the lists no longer change.
            if (animals != null && !ignoreAnimals) {
                foreach (IAnimalRigidBodyControl animal in animals)
                {
                    if ((ignoreOwnerAnimal && animal == ownerAnimal.rigidBodyControlScript) || animal.rigidBodyForExplosionForce == null) {
                        continue;
                    } else {
                        float distance = Vector3.Magnitude(animal.rigidBodyForExplosionForce.transform.position - transform.position);
                        // The direction starts from a point 0.3 above the explosion centre, so a
                        // body level with it is pushed slightly downward. The force is added again
                        // every step in this window.
                        animal.rigidBodyForExplosionForce.AddForce(forceMassFactor(animal.getPreviousTotalMass(), animal.getTotalMass()) * forceDistanceFactor(distance) * Vector3.Normalize(animal.rigidBodyForExplosionForce.transform.position - transform.position - new Vector3(0, 0.3f, 0)));
                    }
                }

            }
            
            if (!ignoreWeapons) {
                foreach (IWeapon weapon in weapons)
                {
                    if (weapon == null || weapon.getRigidBody() == null) {
                        continue;
                    } else {
                        float distance = Vector3.Magnitude(weapon.transform.position - transform.position);
                        // After the chain step only non-mines remain here, so mines get no push.
                        weapon.getRigidBody().AddForce(forceMassFactor(weapon.getRigidBody().mass) * forceDistanceFactor(distance) * Vector3.Normalize(weapon.transform.position - transform.position));
                    }
                }
            }
            
            if (!ignoreBuildings) {
                foreach (GameObject buildingBlock in buildingBlocks)
                {
                    float distance = Vector3.Magnitude(buildingBlock.transform.position - transform.position);
                    // Every collected block must carry a Rigidbody, since AddForce is called on
                    // the result without a check.
                    Rigidbody buildingBlockRigidbody = buildingBlock.GetComponent<Rigidbody>();
                    buildingBlockRigidbody.AddForce(forceMassFactor(buildingBlockRigidbody.mass) * forceDistanceFactor(distance) * Vector3.Normalize(buildingBlock.transform.position - transform.position));
                }
            }
        }

    }

    // processing force for change of animal structure mass
    private float forceMassFactor(float previousMass, float animalMass){
        // Scales maxForce by the current over the previous mass, then caps the force per unit mass
        // at maxForceToMassRatio. For example, maxForce 1000, previous 200, current 100 gives 500,
        // or 5 per unit; with a cap of 3 it returns 300. A previous mass of 0 or less uses
        // maxForce as is.
        float massToApply;
        if(previousMass > 0f){
            massToApply = maxForce * animalMass / previousMass;
        }else{
            massToApply = maxForce;
        }
        float force = massToApply / animalMass;
        if(force > maxForceToMassRatio){
            force = maxForceToMassRatio;
        }

        return (force * animalMass);
    }

    private float forceMassFactor(float objectMass){
        // Caps the force per unit mass. For example, maxForce 1000 on mass 2 would be 500 per
        // unit; with a cap of 50 the result is 100.
        float force = maxForce / objectMass;
        if(force > maxForceToMassRatio){
            force = maxForceToMassRatio;
        }

        return (force * objectMass);
    }

    private float forceDistanceFactor(float distance){
        // Linear falloff: 1 at the centre, 0 at explosionRadius and beyond. With radius 4,
        // distance 3 gives 0.25.
        if(distance <= 0){
            return 1f;
        }
        else if(distance <= explosionRadius){
            return (explosionRadius - distance) / explosionRadius;
        } else {
            return 0f;
        }
    }

    // Collects the bodies inside the explosion area.
    private void OnTriggerEnter(Collider other)
    {
        // An object with an animal-control component counts only as an animal, even if it also
        // carries IWeapon or BuildingBlockRef. Blocks are stored once each, since several
        // colliders can refer to the same block.
        IAnimalRigidBodyControl animal = other.GetComponent<IAnimalRigidBodyControl>();
        IWeapon weapon = other.GetComponent<IWeapon>();
        BuildingBlockRef buildingBlock = other.GetComponent<BuildingBlockRef>();

        if (animal != null) {
            animals.Add(animal);
        } else if (weapon != null) {
            weapons.Add(weapon);
        } else if (buildingBlock != null && !buildingBlocks.Contains(buildingBlock.getBuildingBlock())) {
            buildingBlocks.Add(buildingBlock.getBuildingBlock());
        }
    }

    IEnumerator detonateMine(float waitTime, Mine mine) {
        yield return new WaitForSeconds (waitTime);
        // The mine may be destroyed during the wait; Unity's null check on destroyed objects skips
        // it then.
        if (mine != null) {
            mine.detonateMine();
        }
    }

    private IEnumerator destroyExplosion(float waitTime) {
        yield return new WaitForSeconds (waitTime);
        Destroy(gameObject);
    }
}
