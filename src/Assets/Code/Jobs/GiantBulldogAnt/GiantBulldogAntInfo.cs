/*
 * Start processing rebuilds damagePositions as a new list of the four position objects, in order 1
 * to 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiantBulldogAntInfo : IAnimalInfo
{
    public GameObject position1;
    public GameObject position2;
    public GameObject position3;
    public GameObject position4;

    public override void startExtraProcessing()
    {
        damagePositions = new List<GameObject>();
        damagePositions.Add(position1);
        damagePositions.Add(position2);
        damagePositions.Add(position3);
        damagePositions.Add(position4);
    }
}
