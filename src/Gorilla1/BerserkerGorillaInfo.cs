/*
 * Fills damagePositions from the five assigned objects in order, creating a new list each time.
 */
using System.Collections.Generic;
using UnityEngine;



public class BerserkerGorillaInfo : IAnimalInfo
{
    public GameObject position1;
    public GameObject position2;
    public GameObject position3;
    public GameObject position4;
    public GameObject position5;



    public override void startExtraProcessing()
    {
        damagePositions = new List<GameObject>();
        damagePositions.Add(position1);
        damagePositions.Add(position2);
        damagePositions.Add(position3);
        damagePositions.Add(position4);
        damagePositions.Add(position5);
    }
}
