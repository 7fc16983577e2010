/*
 * Registers `position1` as the only damage position, replacing any earlier list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwarmBugInfo : IAnimalInfo
{
    public GameObject position1;

    public override void startExtraProcessing()
    {
        damagePositions = new List<GameObject>();
        damagePositions.Add(position1);
    }
}
