/*
 * Keeps the summed mass of a forty-four-body rig and registers those same bodies in the inherited
 * rigidBodies map. computeTotalMass moves the last total into previousMass and then adds up every
 * body again, so getTotalMass and getPreviousTotalMass give the two most recent results. Both read
 * zero until the first call. initRigidBodiesMap replaces the map and adds the bodies in the same
 * order the mass sum uses, so adding or removing a body from the rig means editing both methods.
 */
using UnityEngine;

public class HydraNewRigidBodyControl : IAnimalRigidBodyControl {
    /// <summary>
    /// The forty-four bodies are five tail segments, three bones per leg, two spine pieces, and
    /// five chains of three neck segments, a head and a jaw. computeTotalMass reads .mass on each
    /// field with no null check, so an unassigned slot makes it throw.
    /// </summary>
    public Rigidbody tail1;

    public Rigidbody tail2;

    public Rigidbody tail3;

    public Rigidbody tail4;

    public Rigidbody tail5;

    public Rigidbody backTibiaL;

    public Rigidbody backFibulaL;

    public Rigidbody backHooveL;

    public Rigidbody backTibiaR;

    public Rigidbody backFibulaR;

    public Rigidbody backHooveR;

    public Rigidbody backSpine;

    public Rigidbody frontSpine;

    public Rigidbody frontTibiaL;

    public Rigidbody frontFibulaL;

    public Rigidbody frontHooveL;

    public Rigidbody frontTibiaR;

    public Rigidbody frontFibulaR;

    public Rigidbody frontHooveR;

    public Rigidbody left2Neck1;

    public Rigidbody left2Neck2;

    public Rigidbody left2Neck3;

    public Rigidbody left2Head;

    public Rigidbody left2Jaw;

    public Rigidbody left1Neck1;

    public Rigidbody left1Neck2;

    public Rigidbody left1Neck3;

    public Rigidbody left1Head;

    public Rigidbody left1Jaw;

    public Rigidbody middleNeck1;

    public Rigidbody middleNeck2;

    public Rigidbody middleNeck3;

    public Rigidbody middleHead;

    public Rigidbody middleJaw;

    public Rigidbody right1Neck1;

    public Rigidbody right1Neck2;

    public Rigidbody right1Neck3;

    public Rigidbody right1Head;

    public Rigidbody right1Jaw;

    public Rigidbody right2Neck1;

    public Rigidbody right2Neck2;

    public Rigidbody right2Neck3;

    public Rigidbody right2Head;

    public Rigidbody right2Jaw;
    
    /// <summary>
    /// Holds the total from the call before the latest computeTotalMass. It is still zero after the
    /// first call and holds the first total after the second.
    /// </summary>
    private float previousMass;

    /// <summary>
    /// Sum of all forty-four masses as of the last computeTotalMass. Changing a body's mass later
    /// does not update it.
    /// </summary>
    private float totalMass;

    public override float getPreviousTotalMass() {
        return previousMass;
    }

    public override float getTotalMass() {
        return totalMass;
    }

    /// <summary>
    /// Rebuilds the sum from scratch instead of adjusting it, so it is correct after any number of
    /// mass edits as long as it runs after them. Example: with every body at 2, the first call
    /// leaves totalMass 88 and previousMass 0; after halving every mass, a second call leaves 44
    /// and 88.
    /// </summary>
    public override void computeTotalMass() {
        // Must run before the reset below, or the old total would be lost.
        previousMass = totalMass;
        totalMass = 0f;
        totalMass += tail1.mass;
        totalMass += tail2.mass;
        totalMass += tail3.mass;
        totalMass += tail4.mass;
        totalMass += tail5.mass;
        totalMass += backTibiaL.mass;
        totalMass += backFibulaL.mass;
        totalMass += backHooveL.mass;
        totalMass += backTibiaR.mass;
        totalMass += backFibulaR.mass;
        totalMass += backHooveR.mass;
        totalMass += backSpine.mass;
        totalMass += frontSpine.mass;
        totalMass += frontTibiaL.mass;
        totalMass += frontFibulaL.mass;
        totalMass += frontHooveL.mass;
        totalMass += frontTibiaR.mass;
        totalMass += frontFibulaR.mass;
        totalMass += frontHooveR.mass;
        totalMass += left2Neck1.mass;
        totalMass += left2Neck2.mass;
        totalMass += left2Neck3.mass;
        totalMass += left2Head.mass;
        totalMass += left2Jaw.mass;
        totalMass += left1Neck1.mass;
        totalMass += left1Neck2.mass;
        totalMass += left1Neck3.mass;
        totalMass += left1Head.mass;
        totalMass += left1Jaw.mass;
        totalMass += middleNeck1.mass;
        totalMass += middleNeck2.mass;
        totalMass += middleNeck3.mass;
        totalMass += middleHead.mass;
        totalMass += middleJaw.mass;
        totalMass += right1Neck1.mass;
        totalMass += right1Neck2.mass;
        totalMass += right1Neck3.mass;
        totalMass += right1Head.mass;
        totalMass += right1Jaw.mass;
        totalMass += right2Neck1.mass;
        totalMass += right2Neck2.mass;
        totalMass += right2Neck3.mass;
        totalMass += right2Head.mass;
        totalMass += right2Jaw.mass;
    }

    /// <summary>
    /// Creates a new map on every call, so repeated calls never add the same bodies to an existing
    /// map twice.
    /// </summary>
    public override void initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tail1);
        rigidBodies.add(tail2);
        rigidBodies.add(tail3);
        rigidBodies.add(tail4);
        rigidBodies.add(tail5);
        rigidBodies.add(backTibiaL);
        rigidBodies.add(backFibulaL);
        rigidBodies.add(backHooveL);
        rigidBodies.add(backTibiaR);
        rigidBodies.add(backFibulaR);
        rigidBodies.add(backHooveR);
        rigidBodies.add(backSpine);
        rigidBodies.add(frontSpine);
        rigidBodies.add(frontTibiaL);
        rigidBodies.add(frontFibulaL);
        rigidBodies.add(frontHooveL);
        rigidBodies.add(frontTibiaR);
        rigidBodies.add(frontFibulaR);
        rigidBodies.add(frontHooveR);
        rigidBodies.add(left2Neck1);
        rigidBodies.add(left2Neck2);
        rigidBodies.add(left2Neck3);
        rigidBodies.add(left2Head);
        rigidBodies.add(left2Jaw);
        rigidBodies.add(left1Neck1);
        rigidBodies.add(left1Neck2);
        rigidBodies.add(left1Neck3);
        rigidBodies.add(left1Head);
        rigidBodies.add(left1Jaw);
        rigidBodies.add(middleNeck1);
        rigidBodies.add(middleNeck2);
        rigidBodies.add(middleNeck3);
        rigidBodies.add(middleHead);
        rigidBodies.add(middleJaw);
        rigidBodies.add(right1Neck1);
        rigidBodies.add(right1Neck2);
        rigidBodies.add(right1Neck3);
        rigidBodies.add(right1Head);
        rigidBodies.add(right1Jaw);
        rigidBodies.add(right2Neck1);
        rigidBodies.add(right2Neck2);
        rigidBodies.add(right2Neck3);
        rigidBodies.add(right2Head);
        rigidBodies.add(right2Jaw);
    }
}
