/*
 * Builds the inherited damagePositions list at start from the eighteen position slots. It keeps
 * slot order and skips slots that are unassigned, so gaps collapse.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuadripedBaseInfo : IAnimalInfo {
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
	
	public override void startExtraProcessing(){
		// A fresh list is created on each call, so calling it again does not duplicate entries.
		// For example, if only position1 and position3 are set, the list holds two items, with
		// position3 at index 1.
		damagePositions = new List<GameObject>();
		if (position1 != null){
			damagePositions.Add(position1);
		}
		if (position2 != null){
			damagePositions.Add(position2);
		}
		if (position3 != null){
			damagePositions.Add(position3);
		}
		if (position4 != null){
			damagePositions.Add(position4);
		}
		if (position5 != null){
			damagePositions.Add(position5);
		}
		if (position6 != null){
			damagePositions.Add(position6);
		}
		if (position7 != null){
			damagePositions.Add(position7);
		}
		if (position8 != null){
			damagePositions.Add(position8);
		}
		if (position9 != null){
			damagePositions.Add(position9);
		}
		if (position10 != null){
			damagePositions.Add(position10);
		}
		if (position11 != null){
			damagePositions.Add(position11);
		}
		if (position12 != null){
			damagePositions.Add(position12);
		}
		if (position13 != null){
			damagePositions.Add(position13);
		}
		if (position14 != null){
			damagePositions.Add(position14);
		}
		if (position15 != null){
			damagePositions.Add(position15);
		}
		if (position16 != null){
			damagePositions.Add(position16);
		}
		if (position17 != null){
			damagePositions.Add(position17);
		}
		if (position18 != null){
			damagePositions.Add(position18);
		}
	}

}
