/*
 * Builds damagePositions from thirteen position objects in field order. A new list is made on
 * every call, so repeated calls do not duplicate entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurussaurusInfo : IAnimalInfo
{
	/// <summary>
	/// An unassigned field is still added, as a null entry.
	/// </summary>
	public GameObject position1, position2, position3, position4, position5, position6, position7;
	public GameObject position8, position9, position10, position11, position12, position13;

	public override void startExtraProcessing()
	{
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
	}
}
