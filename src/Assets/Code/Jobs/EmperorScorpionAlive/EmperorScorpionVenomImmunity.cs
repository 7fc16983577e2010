/*
 * Start fills a per-venom table: 0.2 for SABRE_TOOTHED_SPIDER and 0.0 for EMPEROR_SCORPION.
 * getImmunities returns null until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmperorScorpionVenomImmunity : MonoBehaviour, VenomImmunity
{

	private Dictionary<VenomType, float> immunities;

	private void Start()
	{
		immunities = new Dictionary<VenomType, float>();
		immunities.Add(VenomType.SABRE_TOOTHED_SPIDER, 0.2f);
		immunities.Add(VenomType.EMPEROR_SCORPION, 0.0f);
	}

	public Dictionary<VenomType, float> getImmunities()
	{
		return immunities;
	}
}
