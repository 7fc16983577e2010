/*
 * Implementers return a map from VenomType to a float immunity.
 */
using System.Collections.Generic;

public interface VenomImmunity
{
    Dictionary<VenomType, float> getImmunities();
}
