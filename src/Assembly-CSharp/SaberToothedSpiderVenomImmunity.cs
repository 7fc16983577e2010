/*
 * Reports zero immunity to sabre-toothed spider venom; the map stays null until Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaberToothedSpiderVenomImmunity : MonoBehaviour, VenomImmunity
{
	private Dictionary<VenomType, float> immunities;

	private void Start()
	{
		immunities = new Dictionary<VenomType,float>();
		immunities.Add(VenomType.SABRE_TOOTHED_SPIDER, 0f);
	}

	public Dictionary<VenomType, float> getImmunities()
	{
		return immunities;
	}
}
