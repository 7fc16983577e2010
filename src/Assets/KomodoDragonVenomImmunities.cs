/*
 * Reports the Komodo dragon's venom immunities as a map with one entry: its own venom type with
 * value 0.
 */
using System.Collections.Generic;
using static Util;
using UnityEngine;

public class KomodoDragonVenomImmunities : MonoBehaviour, VenomImmunity
{
    private Dictionary<VenomType, float> immunities;

    private void Start()
    {
		immunities = new Dictionary<VenomType, float>();
		immunities.Add(VenomType.KOMODO_DRAGON, 0f);
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy; it is null until Start runs.
    /// </summary>
    public Dictionary<VenomType, float> getImmunities()
    {
        return immunities;
    }
}
