/*
 * Replaces the inherited damagePositions with a new list holding the four position objects in
 * field order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Humanoid1Info : IAnimalInfo
{
	public GameObject position1, position2, position3, position4;

	public override void startExtraProcessing()
	{
		damagePositions = new List<GameObject>();
		damagePositions.Add(position1);
		damagePositions.Add(position2);
		damagePositions.Add(position3);
		damagePositions.Add(position4);
	}
}
