/*
 * Holds the 26 rigid bodies of the ragdoll, sums their masses on request and registers them in the
 * inherited rigidBodies map. computeTotalMass has to be called after masses change. Before
 * recomputing, it moves the old total into previousMass, so getTotalMass and getPreviousTotalMass
 * together show the change made by the latest recompute.
 */
using UnityEngine;

public class CarcaRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody tail6;
    public Rigidbody tail5;
    public Rigidbody tail4;
    public Rigidbody tail3;
    public Rigidbody tail2;
    public Rigidbody tail1;
    public Rigidbody tibiaL;
    public Rigidbody fibulaL;
    public Rigidbody foot1L;
    public Rigidbody foot2L;
    public Rigidbody tibiaR;
    public Rigidbody fibulaR;
    public Rigidbody foot1R;
    public Rigidbody foot2R;
    public Rigidbody backSpine;
    public Rigidbody frontSpine;
    public Rigidbody arm1L;
    public Rigidbody arm2L;
    public Rigidbody arm3L;
    public Rigidbody arm1R;
    public Rigidbody arm2R;
    public Rigidbody arm3R;
    public Rigidbody neck1;
    public Rigidbody neck2;
    public Rigidbody head;
    public Rigidbody jaw;

    /// <summary>
    /// Both values start at 0, so getPreviousTotalMass returns 0 until computeTotalMass has run
    /// twice.
    /// </summary>
    private float previousMass;
    private float totalMass;

    public override float getPreviousTotalMass()
    {
        return previousMass;
    }

    public override float getTotalMass()
    {
        return totalMass;
    }

    /// <summary>
    /// Each call overwrites previousMass even if no mass has changed, so two calls in a row leave
    /// both values equal. For example, if the total was 30 and CarcaDamageProcessor then lowers the
    /// masses, its call leaves previousMass at 30 and totalMass at 17.8. backSpine is counted here
    /// even though it has no joint in CarcaJointAngleCopy.
    /// </summary>
    public override void computeTotalMass()
    {
        previousMass = totalMass;
        totalMass = 0;
        totalMass = totalMass + tail6.mass;
        totalMass = totalMass + tail5.mass;
        totalMass = totalMass + tail4.mass;
        totalMass = totalMass + tail3.mass;
        totalMass = totalMass + tail2.mass;
        totalMass = totalMass + tail1.mass;
        totalMass = totalMass + tibiaL.mass;
        totalMass = totalMass + fibulaL.mass;
        totalMass = totalMass + foot1L.mass;
        totalMass = totalMass + foot2L.mass;
        totalMass = totalMass + tibiaR.mass;
        totalMass = totalMass + fibulaR.mass;
        totalMass = totalMass + foot1R.mass;
        totalMass = totalMass + foot2R.mass;
        totalMass = totalMass + backSpine.mass;
        totalMass = totalMass + frontSpine.mass;
        totalMass = totalMass + arm1L.mass;
        totalMass = totalMass + arm2L.mass;
        totalMass = totalMass + arm3L.mass;
        totalMass = totalMass + arm1R.mass;
        totalMass = totalMass + arm2R.mass;
        totalMass = totalMass + arm3R.mass;
        totalMass = totalMass + neck1.mass;
        totalMass = totalMass + neck2.mass;
        totalMass = totalMass + head.mass;
        totalMass = totalMass + jaw.mass;
    }

    /// <summary>
    /// Replaces any existing map with a new one. It holds the same 26 bodies, added in the same
    /// order that computeTotalMass sums them.
    /// </summary>
    public override void initRigidBodiesMap()
    {
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tail6);
        rigidBodies.add(tail5);
        rigidBodies.add(tail4);
        rigidBodies.add(tail3);
        rigidBodies.add(tail2);
        rigidBodies.add(tail1);
        rigidBodies.add(tibiaL);
        rigidBodies.add(fibulaL);
        rigidBodies.add(foot1L);
        rigidBodies.add(foot2L);
        rigidBodies.add(tibiaR);
        rigidBodies.add(fibulaR);
        rigidBodies.add(foot1R);
        rigidBodies.add(foot2R);
        rigidBodies.add(backSpine);
        rigidBodies.add(frontSpine);
        rigidBodies.add(arm1L);
        rigidBodies.add(arm2L);
        rigidBodies.add(arm3L);
        rigidBodies.add(arm1R);
        rigidBodies.add(arm2R);
        rigidBodies.add(arm3R);
        rigidBodies.add(neck1);
        rigidBodies.add(neck2);
        rigidBodies.add(head);
        rigidBodies.add(jaw);
    }
}
