/*
 * Builds and trims the hydra's list of damage position objects. startExtraProcessing fills the
 * inherited damagePositions list with the 14 body points, followed by four points per head in the
 * order left2, left1, middle, right1, right2, for 34 in all. Each kill method removes one head's
 * four points. The damage processor calls the matching kill method when that head dies, so the
 * body points stay in the list while heads drop out one by one.
 */
using System.Collections.Generic;
using UnityEngine;


public class HydraNewInfo : IAnimalInfo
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

    public GameObject position1Left2Head;
    public GameObject position2Left2Head;
    public GameObject position3Left2Head;
    public GameObject position4Left2Head;

    public GameObject position1Left1Head;
    public GameObject position2Left1Head;
    public GameObject position3Left1Head;
    public GameObject position4Left1Head;

    public GameObject position1MiddleHead;
    public GameObject position2MiddleHead;
    public GameObject position3MiddleHead;
    public GameObject position4MiddleHead;

    public GameObject position1Right1Head;
    public GameObject position2Right1Head;
    public GameObject position3Right1Head;
    public GameObject position4Right1Head;

    public GameObject position1Right2Head;
    public GameObject position2Right2Head;
    public GameObject position3Right2Head;
    public GameObject position4Right2Head;

    /// <summary>
    /// Creates a new list on each call, so calling it again brings back positions of heads already
    /// removed.
    /// </summary>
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
        damagePositions.Add(position14);

        // Head points come after the body points, but the kill methods remove by reference, so
        // their place in the list does not matter.
        damagePositions.Add(position1Left2Head);
        damagePositions.Add(position2Left2Head);
        damagePositions.Add(position3Left2Head);
        damagePositions.Add(position4Left2Head);

        damagePositions.Add(position1Left1Head);
        damagePositions.Add(position2Left1Head);
        damagePositions.Add(position3Left1Head);
        damagePositions.Add(position4Left1Head);

        damagePositions.Add(position1MiddleHead);
        damagePositions.Add(position2MiddleHead);
        damagePositions.Add(position3MiddleHead);
        damagePositions.Add(position4MiddleHead);

        damagePositions.Add(position1Right1Head);
        damagePositions.Add(position2Right1Head);
        damagePositions.Add(position3Right1Head);
        damagePositions.Add(position4Right1Head);

        damagePositions.Add(position1Right2Head);
        damagePositions.Add(position2Right2Head);
        damagePositions.Add(position3Right2Head);
        damagePositions.Add(position4Right2Head);
    }


    /// <summary>
    /// List.Remove deletes the first equal entry and does nothing when the entry is absent, so a
    /// second call for the same head is harmless. After one head is killed, 34 − 4 = 30 positions
    /// remain. An unassigned position field adds null, and removing null takes the first null in
    /// the list, which may belong to another slot.
    /// </summary>
    public void killLeft2Head()
    {
        damagePositions.Remove(position1Left2Head);
        damagePositions.Remove(position2Left2Head);
        damagePositions.Remove(position3Left2Head);
        damagePositions.Remove(position4Left2Head);
    }

    /// <summary>
    /// Same pattern for the left1 head's four points.
    /// </summary>
    public void killLeft1Head()
    {
        damagePositions.Remove(position1Left1Head);
        damagePositions.Remove(position2Left1Head);
        damagePositions.Remove(position3Left1Head);
        damagePositions.Remove(position4Left1Head);
    }

    /// <summary>
    /// Same pattern for the middle head's four points.
    /// </summary>
    public void killMiddleHead()
    {
        damagePositions.Remove(position1MiddleHead);
        damagePositions.Remove(position2MiddleHead);
        damagePositions.Remove(position3MiddleHead);
        damagePositions.Remove(position4MiddleHead);
    }

    /// <summary>
    /// Same pattern for the right1 head's four points.
    /// </summary>
    public void killRight1Head()
    {
        damagePositions.Remove(position1Right1Head);
        damagePositions.Remove(position2Right1Head);
        damagePositions.Remove(position3Right1Head);
        damagePositions.Remove(position4Right1Head);
    }

    /// <summary>
    /// Same pattern for the right2 head's four points.
    /// </summary>
    public void killRight2Head()
    {
        damagePositions.Remove(position1Right2Head);
        damagePositions.Remove(position2Right2Head);
        damagePositions.Remove(position3Right2Head);
        damagePositions.Remove(position4Right2Head);
    }
}
