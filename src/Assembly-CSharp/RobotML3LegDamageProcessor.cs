/*
 * Damage processor for one leg, with its starting health set by a field. On start it builds a
 * joint drive with a 10000000 force cap, spring 2 and damper 1. On death it destroys its four
 * damage-taker objects and starts a one-second wait coroutine.
 */
using System.Collections;
using UnityEngine;

public class RobotML3LegDamageProcessor : IDamageTakerProcessor
{
    public float defaultInitHealth;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damagePoint1;
    public GameObject damagePoint2;
    public GameObject damagePoint3;
    public GameObject damagePoint4;
    private JointDrive deadJoint;

    public override void startExtraProcessing()
    {
        deadJoint = new JointDrive();
        deadJoint.maximumForce = 10000000;
        deadJoint.positionSpring = 2.0f;
        deadJoint.positionDamper = 1f;
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return defaultInitHealth;
    }

    public override void processDeathExtra()
    {
        // Unity's Destroy happens at the end of the frame, and a null field is ignored, so an
        // unassigned damage taker does no harm.
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        StartCoroutine(destroyAnimators(1.0f));
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }
}
