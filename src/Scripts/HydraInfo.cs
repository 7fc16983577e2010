/*
 * Keeps the hydra's list of damage positions, the points others can aim at, grouped by head.
 * startExtraProcessing rebuilds damagePositions, which comes from the base class, from 29 fields:
 * 21 general positions, then four for the left head and four for the right. Each kill method takes
 * one group out of the list. The damage processors call these when a head dies, so only the
 * positions of heads still alive stay in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class HydraInfo : IAnimalInfo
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
    public GameObject position19;
    public GameObject position20;
    public GameObject position21;

    public GameObject position1LeftHead;
    public GameObject position2LeftHead;
    public GameObject position3LeftHead;
    public GameObject position4LeftHead;

    public GameObject position1RightHead;
    public GameObject position2RightHead;
    public GameObject position3RightHead;
    public GameObject position4RightHead;

    //extra processing
    public override void startExtraProcessing()
    {
        // A new list is created on every call, so calling this after a head has died would bring
        // back all 29 positions.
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

        damagePositions.Add(position1LeftHead);
        damagePositions.Add(position2LeftHead);
        damagePositions.Add(position3LeftHead);
        damagePositions.Add(position4LeftHead);

        damagePositions.Add(position1RightHead);
        damagePositions.Add(position2RightHead);
        damagePositions.Add(position3RightHead);
        damagePositions.Add(position4RightHead);
    }

    //kill center head
    public void killCenterHead()
    {
        // List.Remove deletes only the first matching entry and returns false when there is none.
        // A second call therefore has no effect, while a GameObject assigned to two fields loses
        // one entry per Remove call.
        damagePositions.Remove(position1);
        damagePositions.Remove(position2);
        damagePositions.Remove(position3);
        damagePositions.Remove(position4);
        damagePositions.Remove(position5);
        damagePositions.Remove(position6);
        damagePositions.Remove(position7);
        damagePositions.Remove(position8);
        damagePositions.Remove(position9);
        damagePositions.Remove(position10);
        damagePositions.Remove(position11);
        damagePositions.Remove(position12);
        damagePositions.Remove(position13);
        damagePositions.Remove(position14);
        damagePositions.Remove(position15);
        damagePositions.Remove(position16);
        damagePositions.Remove(position17);
        damagePositions.Remove(position18);
        damagePositions.Remove(position19);
        damagePositions.Remove(position20);
        damagePositions.Remove(position21);
    }

    //kill left head
    public void killLeftHead()
    {
        // Removes only the four left-head entries; the general and right-head positions stay in
        // the list.
        damagePositions.Remove(position1LeftHead);
        damagePositions.Remove(position2LeftHead);
        damagePositions.Remove(position3LeftHead);
        damagePositions.Remove(position4LeftHead);
    }

    //kill right head
    public void killRightHead()
    {
        // Mirrors killLeftHead for the right head's four positions.
        damagePositions.Remove(position1RightHead);
        damagePositions.Remove(position2RightHead);
        damagePositions.Remove(position3RightHead);
        damagePositions.Remove(position4RightHead);
    }
}
