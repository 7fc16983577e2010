/*
 * Holds the seventeen pteranodon rigidbodies, registers them in the inherited rigidBodies map, and
 * sums their masses while keeping the sum from the previous call.
 */
using UnityEngine;

public class PteranodonRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody tibiaL, fibulaL, footL1;
    public Rigidbody tibiaR, fibulaR, footR1;
    public Rigidbody leftArm1, leftArm2, leftArm3;
    public Rigidbody rightArm1, rightArm2, rightArm3;
    public Rigidbody backSpine, frontSpine;
    public Rigidbody neck1, neck2, head;

    /// <summary>
    /// Both values start at 0. After the first computeTotalMass call, previousMass is still 0.
    /// </summary>
    private float previousMass, totalMass;

    public override float getPreviousTotalMass()
    {
        return previousMass;
    }

    public override float getTotalMass()
    {
        return totalMass;
    }

    /// <summary>
    /// Moves the old total into previousMass before summing again. The sum covers all seventeen
    /// bodies, including backSpine. If every body has mass 1, the total is 17.
    /// </summary>
    public override void computeTotalMass()
    {
        previousMass = totalMass;
        totalMass = 0;
        totalMass += tibiaR.mass; totalMass += fibulaR.mass; totalMass += footR1.mass;
        totalMass += tibiaL.mass; totalMass += fibulaL.mass; totalMass += footL1.mass;
        totalMass += backSpine.mass; totalMass += frontSpine.mass;
        totalMass += leftArm1.mass; totalMass += leftArm2.mass; totalMass += leftArm3.mass;
        totalMass += rightArm1.mass; totalMass += rightArm2.mass; totalMass += rightArm3.mass;
        totalMass += neck1.mass; totalMass += neck2.mass; totalMass += head.mass;
    }
    public override void initRigidBodiesMap()
    {
        // Each call starts a new map, so earlier entries are dropped. The same seventeen bodies
        // that computeTotalMass sums are added here.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tibiaL); rigidBodies.add(fibulaL); rigidBodies.add(footL1);
        rigidBodies.add(tibiaR); rigidBodies.add(fibulaR); rigidBodies.add(footR1);
        rigidBodies.add(leftArm1); rigidBodies.add(leftArm2); rigidBodies.add(leftArm3);
        rigidBodies.add(rightArm1); rigidBodies.add(rightArm2); rigidBodies.add(rightArm3);
        rigidBodies.add(backSpine); rigidBodies.add(frontSpine);
        rigidBodies.add(neck1); rigidBodies.add(neck2); rigidBodies.add(head);
    }
}
