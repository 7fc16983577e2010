/*
 * Declares a detachable weapon subclass that adds no members.
 */
using UnityEngine;

public class HelmetFlailGorilla : DetachableWeapon
{
}
