/*
 * At startup it rebuilds the inherited damage-position list from two assigned objects, replacing
 * any earlier list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WildBoarInfo : IAnimalInfo
{
    public GameObject position1;
    public GameObject position2;

    public override void startExtraProcessing()
    {
        damagePositions = new List<GameObject>();
        damagePositions.Add(position1);
        damagePositions.Add(position2);
    }
}
