/*
 * Replaces the base class's damagePositions with a new list of the 18 position objects, in order 1
 * to 18, each time startExtraProcessing runs, so calls do not add duplicates. Unassigned fields
 * are added as null entries; nothing here filters them out.
 */
using System.Collections.Generic;
using UnityEngine;

public class StegosaurusInfo : IAnimalInfo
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
  public GameObject position12;
  public GameObject position13;
  public GameObject position14;
  public GameObject position15;
  public GameObject position16;
  public GameObject position17;
  public GameObject position18;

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
    this.damagePositions.Add(this.position12);
    this.damagePositions.Add(this.position13);
    this.damagePositions.Add(this.position14);
    this.damagePositions.Add(this.position15);
    this.damagePositions.Add(this.position16);
    this.damagePositions.Add(this.position17);
    this.damagePositions.Add(this.position18);
  }
}
