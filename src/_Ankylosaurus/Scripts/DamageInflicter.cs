/*
 * Ties a damaging collider to its owning animal, resolved in Start, and carries the per-collider
 * damageMultiplier that DamageTaker folds into impact damage.
 */
using UnityEngine;

public class DamageInflicter : MonoBehaviour
{
    public GameObject animalScriptObject;
    IAnimal animalScript;
    public float damageMultiplier;
    void Start()
    {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
    }

    public int getTeam() {
        return animalScript.getTeam();
    }
    public bool isAlive() {
        return animalScript != null && animalScript.isAlive();
    }
    public IAnimal getAnimal() {
        return animalScript;
    }

    
}
