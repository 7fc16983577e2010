/*
 * Collects this component's numbered position slots into the inherited damagePositions list.
 * Thirty-five GameObject fields are set from outside. startExtraProcessing builds a fresh list
 * from the slots that hold an object, in slot order, so the filled numbers need not be contiguous.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalInfo : IAnimalInfo
{
    /// <summary>
    /// Any slot may stay empty. A slot's number only fixes its order among the filled slots; it is
    /// not a list index.
    /// </summary>
    public GameObject position1, position2, position3, position4, position5;
    public GameObject position6, position7, position8, position9, position10;

    public GameObject position11, position12, position13, position14, position15;
    public GameObject position16, position17, position18, position19, position20;

    public GameObject position21, position22, position23, position24, position25;
    public GameObject position26, position27, position28, position29, position30;

    public GameObject position31, position32, position33, position34, position35;

    public override void startExtraProcessing()
    {
        // A new list replaces any earlier one, so a second call rebuilds rather than appends. The
        // != null test uses Unity's overloaded comparison, so a destroyed GameObject is skipped
        // just like an unassigned one. With only position1 and position3 set, the list holds two
        // entries and position3 sits at index 1.
        damagePositions = new List<GameObject>();
        if (position1 != null) damagePositions.Add(position1);
        if (position2 != null) damagePositions.Add(position2);
        if (position3 != null) damagePositions.Add(position3);
        if (position4 != null) damagePositions.Add(position4);
        if (position5 != null) damagePositions.Add(position5);

        if (position6 != null) damagePositions.Add(position6);
        if (position7 != null) damagePositions.Add(position7);
        if (position8 != null) damagePositions.Add(position8);
        if (position9 != null) damagePositions.Add(position9);
        if (position10 != null) damagePositions.Add(position10);

        if (position11 != null) damagePositions.Add(position11);
        if (position12 != null) damagePositions.Add(position12);
        if (position13 != null) damagePositions.Add(position13);
        if (position14 != null) damagePositions.Add(position14);
        if (position15 != null) damagePositions.Add(position15);

        if (position16 != null) damagePositions.Add(position16);
        if (position17 != null) damagePositions.Add(position17);
        if (position18 != null) damagePositions.Add(position18);
        if (position19 != null) damagePositions.Add(position19);
        if (position20 != null) damagePositions.Add(position20);

        if (position21 != null) damagePositions.Add(position21);
        if (position22 != null) damagePositions.Add(position22);
        if (position23 != null) damagePositions.Add(position23);
        if (position24 != null) damagePositions.Add(position24);
        if (position25 != null) damagePositions.Add(position25);

        if (position26 != null) damagePositions.Add(position26);
        if (position27 != null) damagePositions.Add(position27);
        if (position28 != null) damagePositions.Add(position28);
        if (position29 != null) damagePositions.Add(position29);
        if (position30 != null) damagePositions.Add(position30);

        if (position31 != null) damagePositions.Add(position31);
        if (position32 != null) damagePositions.Add(position32);
        if (position33 != null) damagePositions.Add(position33);
        if (position34 != null) damagePositions.Add(position34);
        if (position35 != null) damagePositions.Add(position35);
    }
}
