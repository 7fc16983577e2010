/*
 * Holds a weapon object set in the Inspector and returns it.
 */
using UnityEngine;

public class WeaponRef : MonoBehaviour
{
    public GameObject weapon;

    public GameObject getWeapon(){
        return weapon;
    }
}
