/*
 * Gets the IAnimal component from a linked object at start and switches off all three
 * range-detection colliders, so none of them is active until something turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDetector : MonoBehaviour
{
    public GameObject animalScriptObject;

    private IAnimal animalScript;

    public Collider closeRangeDetection, midRangeDetection, longRangeDetection;

    List<IAnimalInfo> nearbyEnemies = new List<IAnimalInfo>();

    void Start()
    {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
        closeRangeDetection.enabled = false;
        midRangeDetection.enabled = false;
        longRangeDetection.enabled = false;
    }
}
