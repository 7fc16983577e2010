/*
 * Scales venomTopUpRate by the multiplier; repeated calls compound.
 */
using UnityEngine;

public class SaberToothedSpiderDamageOverride : MonoBehaviour, AnimDamageOverride
{
	public VenomInjector venomInjector;

	public void applyDamageMultiplier(float multiplier)
	{
		venomInjector.venomTopUpRate *= multiplier;
	}
}
