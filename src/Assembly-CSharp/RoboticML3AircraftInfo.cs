/*
 * On start, replaces the damage position list with a new list holding only position1.
 */
using UnityEngine;

public class RoboticML3AircraftInfo : IAnimalInfo
{
    public GameObject position1;

    public override void startExtraProcessing()
    {
        damagePositions = new System.Collections.Generic.List<GameObject>();
        damagePositions.Add(position1);
    }
}
