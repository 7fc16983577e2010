/*
 * Multiplies the damage multiplier of all six inflicters by the factor. Calls compound: 2 then 1.5
 * leaves each multiplier at 3 times its start value.
 */
using UnityEngine;

public class Humanoid1DamageOverride : MonoBehaviour, AnimDamageOverride
{
	public DamageInflicter damageInflicter1, damageInflicter2, damageInflicter3, damageInflicter4, damageInflicter5, damageInflicter6;

	public void applyDamageMultiplier(float multiplier)
	{
		damageInflicter1.damageMultiplier *= multiplier;
		damageInflicter2.damageMultiplier *= multiplier;
		damageInflicter3.damageMultiplier *= multiplier;
		damageInflicter4.damageMultiplier *= multiplier;
		damageInflicter5.damageMultiplier *= multiplier;
		damageInflicter6.damageMultiplier *= multiplier;

	}
}
