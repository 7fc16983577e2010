/*
 * Builds the inherited damagePositions list from eighteen inspector-assigned GameObjects, in order
 * from position1 to position18. The list is replaced with a new one each time startExtraProcessing
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class DunkallInfo : IAnimalInfo {
    /// <summary>
    /// Each of these becomes one entry of damagePositions, and list order follows the number in the
    /// name.
    /// </summary>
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
    public GameObject position12;
    public GameObject position13;
    public GameObject position14;
    public GameObject position15;
    public GameObject position16;
    public GameObject position17;
    public GameObject position18;

    /// <summary>
    /// Makes a new list on every call instead of appending, so running it twice still gives
    /// eighteen entries. An unassigned field is added as a null entry, not skipped.
    /// </summary>
    public override void startExtraProcessing() {
        damagePositions = new List<GameObject>();
        damagePositions.Add(position1);
		damagePositions.Add(position2);
        damagePositions.Add(position3);
        damagePositions.Add(position4);
        damagePositions.Add(position5);
        damagePositions.Add(position6);
        damagePositions.Add(position7);
        damagePositions.Add(position8);
        damagePositions.Add(position9);
        damagePositions.Add(position10);
        damagePositions.Add(position11);
        damagePositions.Add(position12);
        damagePositions.Add(position13);
        damagePositions.Add(position14);
        damagePositions.Add(position15);
        damagePositions.Add(position16);
        damagePositions.Add(position17);
        damagePositions.Add(position18);
    }
}
