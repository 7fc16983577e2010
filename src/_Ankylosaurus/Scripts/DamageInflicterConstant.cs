/*
 * Hits each enemy animal once with a flat damage amount when one of its layer-25 colliders enters
 * this trigger. The animals list keeps every animal already hit and is never cleared, so later
 * contacts by the same animal, through any of its colliders, do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageInflicterConstant : MonoBehaviour
{
    List<IAnimal> animals = new List<IAnimal>();
    public float damage;
    public IAnimal ownerAnimal;
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 25) {
            DamageTaker component = other.GetComponent<DamageTaker>();
            if (component != null && component.getTeam() != ownerAnimal.getTeam()) {
                IAnimal animalScript = component.getAnimalScript();
                if (animalScript != null) {
                    if (!animals.Contains(animalScript)) {

                        animals.Add(animalScript);
                        animalScript.damageProcessorScript.processDamage(damage, Util.rand(0, 10000), animalScript);
                    }
                }
            }
        }
    }
}
