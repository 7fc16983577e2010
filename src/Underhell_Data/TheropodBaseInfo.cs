/*
 * Builds damagePositions from up to eight assigned objects in slot order, skipping null slots.
 * Example: if only slots 1, 2 and 5 are set, the list holds those three at indices 0 to 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheropodBaseInfo: IAnimalInfo {

    public GameObject position1;
    public GameObject position2;
    public GameObject position3;
    public GameObject position4;
    public GameObject position5;
    public GameObject position6;
    public GameObject position7;
    public GameObject position8;

    public override void startExtraProcessing() {
        // A new list replaces any earlier contents, so repeated calls do not add duplicates.
        this.damagePositions = new List<GameObject>();
        if (this.position1 != null) {
            this.damagePositions.Add(this.position1);
        }
        if (this.position2 != null) {
            this.damagePositions.Add(this.position2);
        }
        if (this.position3 != null) {
            this.damagePositions.Add(this.position3);
        }
        if (this.position4 != null) {
            this.damagePositions.Add(this.position4);
        }
        if (this.position5 != null) {
            this.damagePositions.Add(this.position5);
        }
        if (this.position6 != null) {
            this.damagePositions.Add(this.position6);
        }
        if (this.position7 != null) {
            this.damagePositions.Add(this.position7);
        }
        if (this.position8 != null) {
            this.damagePositions.Add(this.position8);
        }
    } 

}
