/*
 * Holds a venom table that Start fills with three venom types, each mapped to 0.0f. getImmunities
 * returns that same dictionary, or null if called before Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfernalVenomImmunity : MonoBehaviour , VenomImmunity
{
    private Dictionary<VenomType, float> immunities;

    private void Start()
    {
        immunities = new Dictionary<VenomType, float>();
        immunities.Add(VenomType.SABRE_TOOTHED_SPIDER, 0.0f);
        immunities.Add(VenomType.EMPEROR_SCORPION, 0.0f);
        immunities.Add(VenomType.KOMODO_DRAGON, 0.0f);
    }

    public Dictionary<VenomType, float> getImmunities()
    {
        return immunities;
    }
}
