/*
 * Pushes an enemy animal upward when its damage-taker collider enters this trigger; Owner must be
 * set before any contact.
 */
using UnityEngine.UI;
using UnityEngine;

public class MAEarthQuake : MonoBehaviour { 

    public IAnimal Owner;
    
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {

    }

    private void OnTriggerEnter(Collider other)
    {
        DamageTaker dt = other.GetComponent<DamageTaker>();
        if (dt!=null && dt.getAnimalScript().getTeam() != Owner.getTeam())
        {
            // The force is 50 times the total mass: a total mass of 20 gives AddForce(0, 1000, 0).
            dt.getAnimalScript().rigidBodyControlScript.rigidBodyForExplosionForce.AddForce(0, dt.getAnimalScript().rigidBodyControlScript.getTotalMass() * 50, 0);
        }
    }
}
