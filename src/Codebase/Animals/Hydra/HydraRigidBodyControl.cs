/*
 * Keeps references to the Hydra's thirty-six body rigidbodies: two spine segments, fourteen leg
 * and foot segments, three five-part neck and head chains and a five-part tail. computeTotalMass
 * sums the mass of every one of them and keeps the sum it replaces, so callers can compare the
 * current total with the one before it. initRigidBodiesMap loads the same bodies into the
 * inherited rigidBodies map. Every field has to be assigned before either method runs, because
 * each one is read directly with no null check.
 */
using UnityEngine;
using UmbraEvolution.UmbraMazeMagician;	

public class HydraRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody frontSpine;

    public Rigidbody backSpine;

    public Rigidbody backTibiaL;
    public Rigidbody backFibulaL;
    public Rigidbody backFootL1;
    public Rigidbody backFootL2;

    public Rigidbody backTibiaR;
    public Rigidbody backFibulaR;
    public Rigidbody backFootR1;
    public Rigidbody backFootR2;

    public Rigidbody frontTibiaL;
    public Rigidbody frontFibulaL;
    public Rigidbody frontFootL;

    public Rigidbody frontTibiaR;
    public Rigidbody frontFibulaR;
    public Rigidbody frontFootR;

    public Rigidbody leftNeck1;
    public Rigidbody leftNeck2;
    public Rigidbody leftNeck3;
    public Rigidbody leftHead;
    public Rigidbody leftJaw;

    public Rigidbody centerNeck1;
    public Rigidbody centerNeck2;
    public Rigidbody centerNeck3;
    public Rigidbody centerHead;
    public Rigidbody centerJaw;

    public Rigidbody rightNeck1;
    public Rigidbody rightNeck2;
    public Rigidbody rightNeck3;
    public Rigidbody rightHead;
    public Rigidbody rightJaw;

    public Rigidbody tail1;
    public Rigidbody tail2;
    public Rigidbody tail3;
    public Rigidbody tail4;
    public Rigidbody tail5;

    /// <summary>
    /// Holds the total from before the latest computeTotalMass call. Both mass fields start at 0,
    /// so after the first call getPreviousTotalMass returns 0.
    /// </summary>
    float previousMass;
    float totalMass;

    public override float getPreviousTotalMass()
    {
        return this.previousMass;
    }

    public override float getTotalMass()
    {
        return totalMass;
    }

    /// <summary>
    /// Builds the total from scratch on each call rather than adjusting it. For example, if the
    /// total was 120 and the bodies now weigh 100 in all, previousMass becomes 120 and totalMass
    /// becomes 100.
    /// </summary>
    public override void computeTotalMass()
    {
        // Has to run before the reset below, or the old total would be lost and previousMass would
        // always read 0.
        this.previousMass = totalMass;

        // Clears the sum so that repeated calls don't add on top of the last result.
        this.totalMass = 0;

        this.totalMass += backTibiaL.mass;
        this.totalMass += backFibulaL.mass;
        this.totalMass += backFootL1.mass;
        this.totalMass += backFootL2.mass;

        this.totalMass += backTibiaR.mass;
        this.totalMass += backFibulaR.mass;
        this.totalMass += backFootR1.mass;
        this.totalMass += backFootR2.mass;

        this.totalMass += frontTibiaL.mass;
        this.totalMass += frontFibulaL.mass;
        this.totalMass += frontFootL.mass;

        this.totalMass += frontTibiaR.mass;
        this.totalMass += frontFibulaR.mass;
        this.totalMass += frontFootR.mass;

        this.totalMass += backSpine.mass;
        this.totalMass += frontSpine.mass;

        this.totalMass += centerNeck1.mass;
        this.totalMass += centerNeck2.mass;
        this.totalMass += centerNeck3.mass;
        this.totalMass += centerHead.mass;
        this.totalMass += centerJaw.mass;

        this.totalMass += rightNeck1.mass;
        this.totalMass += rightNeck2.mass;
        this.totalMass += rightNeck3.mass;
        this.totalMass += rightHead.mass;
        this.totalMass += rightJaw.mass;

        this.totalMass += leftNeck1.mass;
        this.totalMass += leftNeck2.mass;
        this.totalMass += leftNeck3.mass;
        this.totalMass += leftHead.mass;
        this.totalMass += leftJaw.mass;

        this.totalMass += tail1.mass;
        this.totalMass += tail2.mass;
        this.totalMass += tail3.mass;
        this.totalMass += tail4.mass;
        this.totalMass += tail5.mass;
    }

    /// <summary>
    /// Can be called more than once, because each call builds a new map containing the thirty-six
    /// bodies.
    /// </summary>
    public override void initRigidBodiesMap()
    {
        // A new map is made on each call, so bodies from an earlier call are not added twice.
        this.rigidBodies = new RigidBodyMap();

        this.rigidBodies.add(this.frontSpine);

        this.rigidBodies.add(this.backSpine);

        this.rigidBodies.add(this.backTibiaL);
        this.rigidBodies.add(this.backFibulaL);
        this.rigidBodies.add(this.backFootL1);
        this.rigidBodies.add(this.backFootL2);

        this.rigidBodies.add(this.backTibiaR);
        this.rigidBodies.add(this.backFibulaR);
        this.rigidBodies.add(this.backFootR1);
        this.rigidBodies.add(this.backFootR2);

        this.rigidBodies.add(this.frontTibiaL);
        this.rigidBodies.add(this.frontFibulaL);
        this.rigidBodies.add(this.frontFootL);

        this.rigidBodies.add(this.frontTibiaR);
        this.rigidBodies.add(this.frontFibulaR);
        this.rigidBodies.add(this.frontFootR);

        this.rigidBodies.add(this.leftNeck1);
        this.rigidBodies.add(this.leftNeck2);
        this.rigidBodies.add(this.leftNeck3);
        this.rigidBodies.add(this.leftHead);
        this.rigidBodies.add(this.leftJaw);

        this.rigidBodies.add(this.centerNeck1);
        this.rigidBodies.add(this.centerNeck2);
        this.rigidBodies.add(this.centerNeck3);
        this.rigidBodies.add(this.centerHead);
        this.rigidBodies.add(this.centerJaw);

        this.rigidBodies.add(this.rightNeck1);
        this.rigidBodies.add(this.rightNeck2);
        this.rigidBodies.add(this.rightNeck3);
        this.rigidBodies.add(this.rightHead);
        this.rigidBodies.add(this.rightJaw);

        this.rigidBodies.add(this.tail1);
        this.rigidBodies.add(this.tail2);
        this.rigidBodies.add(this.tail3);
        this.rigidBodies.add(this.tail4);
        this.rigidBodies.add(this.tail5);
    }
}
