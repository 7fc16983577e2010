/*
 * MonoBehaviour with no methods, holding only a public IAnimal reference.
 */
using UnityEngine;

public class ElectromagneticBeamEffect : MonoBehaviour
{
    public IAnimal ignoreAnimal;
}
