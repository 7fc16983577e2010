/*
 * Fills the inherited damagePositions list with the eleven assigned position objects, in fixed
 * order from position1 to position11. A new list is made on each call, so any earlier contents are
 * discarded rather than added to.
 */
using System.Collections.Generic;
using UnityEngine;

public class MinotaurInfo : IAnimalInfo
{
    public GameObject position1;
    public GameObject position2;
    public GameObject position3;
    public GameObject position4;
    public GameObject position5;
    public GameObject position6;
    public GameObject position7;
    public GameObject position8;
    public GameObject position9;
    public GameObject position10;
    public GameObject position11;

    public override void startExtraProcessing()
    {
        this.damagePositions = new List<GameObject>();
        this.damagePositions.Add(this.position1);
        this.damagePositions.Add(this.position2);
        this.damagePositions.Add(this.position3);
        this.damagePositions.Add(this.position4);
        this.damagePositions.Add(this.position5);
        this.damagePositions.Add(this.position6);
        this.damagePositions.Add(this.position7);
        this.damagePositions.Add(this.position8);
        this.damagePositions.Add(this.position9);
        this.damagePositions.Add(this.position10);
        this.damagePositions.Add(this.position11);
    }
}
