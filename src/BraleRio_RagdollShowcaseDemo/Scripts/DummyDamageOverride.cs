/*
 * Satisfies AnimDamageOverride with a damage-multiplier hook that ignores its argument.
 */
using UnityEngine;

public class DummyDamageOverride : MonoBehaviour, AnimDamageOverride
{
	public void applyDamageMultiplier(float multiplier)
	{

	}
}
