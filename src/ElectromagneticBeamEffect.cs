using System.Collections.Generic;
using UnityEngine;

public class ElectromagneticBeamEffect : MonoBehaviour
{
    public IAttachedWeapon weaponScript;
    public float damagePerSecond = 1200f;
    public IAnimal ignoreAnimal;

    private List<IAnimal> animals = new List<IAnimal>();

    private void FixedUpdate()
    {
        IAnimal shooter = weaponScript.getAnimalScript();
        foreach (IAnimal animal in animals.ToArray())
        {
            if (animal != null && animal != ignoreAnimal && animal.getTeam() != shooter.getTeam())
            {
                animal.damageProcessorScript.processDamage(damagePerSecond * weaponScript.getDamageMultiplier() * Time.deltaTime, Util.rand(0, 10000), shooter);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        IAnimal animal = Util.getAnimalScript(other.transform);
        if (animal != null && !animals.Contains(animal))
        {
            animals.Add(animal);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        animals.Remove(Util.getAnimalScript(other.transform));
    }
}
