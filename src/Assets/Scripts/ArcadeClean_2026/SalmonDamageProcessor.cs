/*
 * Gives the fish 90 starting health and handles its death. On death it lowers the shared alive
 * count, lets the four bones fall under gravity with drag 3, removes the angle copier, and
 * destroys all thirteen damage taker objects. The start and extra damage hooks do nothing.
 */
using UnityEngine;

public class SalmonDamageProcessor : IDamageTakerProcessor
{
    public SalmonAngleCopy jointAngleCopy;
    public SalmonRigidBodyControl rigidBodyControl;

    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GameObject damageTaker9;
    public GameObject damageTaker10;
    public GameObject damageTaker11;
    public GameObject damageTaker12;
    public GameObject damageTaker13;

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth()
    {
        return 90;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        rigidBodyControl.bone1.useGravity = true;
        rigidBodyControl.bone2.useGravity = true;
        rigidBodyControl.bone3.useGravity = true;
        rigidBodyControl.bone4.useGravity = true;

        rigidBodyControl.bone1.drag = 3;
        rigidBodyControl.bone2.drag = 3;
        rigidBodyControl.bone3.drag = 3;
        rigidBodyControl.bone4.drag = 3;

        // With the copier gone, nothing updates the joint target rotations any more, so they stay
        // at their last values.
        Destroy(jointAngleCopy);

        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
    }
}
