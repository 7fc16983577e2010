/*
 * Fills the inherited damagePositions list with the 22 position objects in numeric order, so
 * position1 sits at index 0 and position22 at index 21.
 */
using System.Collections.Generic;
using UnityEngine;

public class WyvernInfo : IAnimalInfo {

  public GameObject position1, position2, position3, position4, position5, position6, position7, position8, position9, position10, position11, position12, position13, position14, position15, position16, position17, position18, position19, position20, position21, position22;

  public override void startExtraProcessing() {
    // A fresh list on each call, so calling startExtraProcessing again replaces the entries rather
    // than duplicating them; unassigned fields are added as null entries.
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
    damagePositions.Add(position19);
    damagePositions.Add(position20);
    damagePositions.Add(position21);
    damagePositions.Add(position22);
  }
}
