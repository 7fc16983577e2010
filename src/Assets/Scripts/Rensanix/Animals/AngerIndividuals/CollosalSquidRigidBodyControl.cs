/*
 * Tracks the combined mass of the squid's 55 rigid bodies and registers those same bodies in the
 * inherited rigidBodies map. The bodies are three core bodies, eight tentacles of five pieces each
 * and two long tentacles of six pieces each. computeTotalMass keeps the previous sum before
 * recomputing, so callers can compare getPreviousTotalMass with getTotalMass to see how the mass
 * changed between two computations. computeTotalMass and initRigidBodiesMap each list the fields
 * separately, so a body added to the rig must be added to both, or the mass total and the map will
 * disagree.
 */
using UnityEngine;

public class CollosalSquidRigidBodyControl : IAnimalRigidBodyControl
{
    /// <summary>
    /// Core bodies, counted and registered first in both computeTotalMass and initRigidBodiesMap.
    /// </summary>
    public Rigidbody back2;
	public Rigidbody back1;
    public Rigidbody mainRigidBody;
    /// <summary>
    /// Eight tentacles, each split into five jointed pieces, numbered tentacle-first and then
    /// piece.
    /// </summary>
    public Rigidbody tec1Piece1;
    public Rigidbody tec1Piece2;
    public Rigidbody tec1Piece3;
    public Rigidbody tec1Piece4;
    public Rigidbody tec1Piece5;
    public Rigidbody tec2Piece1;
    public Rigidbody tec2Piece2;
    public Rigidbody tec2Piece3;
    public Rigidbody tec2Piece4;
    public Rigidbody tec2Piece5;
    public Rigidbody tec3Piece1;
    public Rigidbody tec3Piece2;
    public Rigidbody tec3Piece3;
    public Rigidbody tec3Piece4;
    public Rigidbody tec3Piece5;
    public Rigidbody tec4Piece1;
    public Rigidbody tec4Piece2;
    public Rigidbody tec4Piece3;
    public Rigidbody tec4Piece4;
    public Rigidbody tec4Piece5;
    public Rigidbody tec5Piece1;
    public Rigidbody tec5Piece2;
    public Rigidbody tec5Piece3;
    public Rigidbody tec5Piece4;
    public Rigidbody tec5Piece5;
    public Rigidbody tec6Piece1;
    public Rigidbody tec6Piece2;
    public Rigidbody tec6Piece3;
    public Rigidbody tec6Piece4;
    public Rigidbody tec6Piece5;
    public Rigidbody tec7Piece1;
    public Rigidbody tec7Piece2;
    public Rigidbody tec7Piece3;
    public Rigidbody tec7Piece4;
    public Rigidbody tec7Piece5;
    public Rigidbody tec8Piece1;
    public Rigidbody tec8Piece2;
    public Rigidbody tec8Piece3;
    public Rigidbody tec8Piece4;
    public Rigidbody tec8Piece5;
    /// <summary>
    /// The two long tentacles have six pieces each rather than five.
    /// </summary>
    public Rigidbody tecLongLeftPiece1;
    public Rigidbody tecLongLeftPiece2;
    public Rigidbody tecLongLeftPiece3;
    public Rigidbody tecLongLeftPiece4;
    public Rigidbody tecLongLeftPiece5;
    public Rigidbody tecLongLeftPiece6;
    public Rigidbody tecLongRightPiece1;
    public Rigidbody tecLongRightPiece2;
    public Rigidbody tecLongRightPiece3;
    public Rigidbody tecLongRightPiece4;
    public Rigidbody tecLongRightPiece5;
    public Rigidbody tecLongRightPiece6;

    /// <summary>
    /// Holds the total from before the latest computeTotalMass call; after the first call it is
    /// still 0 because totalMass starts at the float default.
    /// </summary>
    private float previousMass;
    private float totalMass;
    /// <summary>
    /// Returns the sum saved at the start of the last computeTotalMass, so it lags getTotalMass by
    /// exactly one computation.
    /// </summary>
    public override float getPreviousTotalMass()
    {
        return previousMass;
    }
    public override float getTotalMass()
    {
        return totalMass;
    }

    /// <summary>
    /// Sums the mass of all 55 bodies; for example, if every piece weighed 1 the result would be
    /// 55. Reading mass through an unassigned field throws, so every body must be wired before this
    /// is called.
    /// </summary>
    public override void computeTotalMass()
    {
        // The old total must be saved before the reset below, or the previous value is lost.
        previousMass = totalMass;
        // Resetting first keeps repeated calls from accumulating on top of the last sum.
        totalMass =  0.0f;
        totalMass += back2.mass;
        totalMass += back1.mass;
        totalMass += mainRigidBody.mass;
        totalMass += tec1Piece1.mass;
        totalMass += tec1Piece2.mass;
        totalMass += tec1Piece3.mass;
        totalMass += tec1Piece4.mass;
        totalMass += tec1Piece5.mass;
        totalMass += tec2Piece1.mass;
        totalMass += tec2Piece2.mass;
        totalMass += tec2Piece3.mass;
        totalMass += tec2Piece4.mass;
        totalMass += tec2Piece5.mass;
        totalMass += tec3Piece1.mass;
        totalMass += tec3Piece2.mass;
        totalMass += tec3Piece3.mass;
        totalMass += tec3Piece4.mass;
        totalMass += tec3Piece5.mass;
        totalMass += tec4Piece1.mass;
        totalMass += tec4Piece2.mass;
        totalMass += tec4Piece3.mass;
        totalMass += tec4Piece4.mass;
        totalMass += tec4Piece5.mass;
        totalMass += tec5Piece1.mass;
        totalMass += tec5Piece2.mass;
        totalMass += tec5Piece3.mass;
        totalMass += tec5Piece4.mass;
        totalMass += tec5Piece5.mass;
        totalMass += tec6Piece1.mass;
        totalMass += tec6Piece2.mass;
        totalMass += tec6Piece3.mass;
        totalMass += tec6Piece4.mass;
        totalMass += tec6Piece5.mass;
        totalMass += tec7Piece1.mass;
        totalMass += tec7Piece2.mass;
        totalMass += tec7Piece3.mass;
        totalMass += tec7Piece4.mass;
        totalMass += tec7Piece5.mass;
        totalMass += tec8Piece1.mass;
        totalMass += tec8Piece2.mass;
        totalMass += tec8Piece3.mass;
        totalMass += tec8Piece4.mass;
        totalMass += tec8Piece5.mass;
        totalMass += tecLongLeftPiece1.mass;
        totalMass += tecLongLeftPiece2.mass;
        totalMass += tecLongLeftPiece3.mass;
        totalMass += tecLongLeftPiece4.mass;
        totalMass += tecLongLeftPiece5.mass;
        totalMass += tecLongLeftPiece6.mass;
        totalMass += tecLongRightPiece1.mass;
        totalMass += tecLongRightPiece2.mass;
        totalMass += tecLongRightPiece3.mass;
        totalMass += tecLongRightPiece4.mass;
        totalMass += tecLongRightPiece5.mass;
        totalMass += tecLongRightPiece6.mass;
    }

    /// <summary>
    /// Builds a fresh map on every call, so calling it again does not stack entries from an earlier
    /// call; bodies are added in field declaration order.
    /// </summary>
    public override void initRigidBodiesMap()
    {
    	rigidBodies = new RigidBodyMap();
    	rigidBodies.add(back2);
    	rigidBodies.add(back1);
    	rigidBodies.add(mainRigidBody);
		rigidBodies.add(tec1Piece1);
		rigidBodies.add(tec1Piece2);
		rigidBodies.add(tec1Piece3);
		rigidBodies.add(tec1Piece4);
		rigidBodies.add(tec1Piece5);
		rigidBodies.add(tec2Piece1);
		rigidBodies.add(tec2Piece2);
		rigidBodies.add(tec2Piece3);
		rigidBodies.add(tec2Piece4);
		rigidBodies.add(tec2Piece5);
		rigidBodies.add(tec3Piece1);
		rigidBodies.add(tec3Piece2);
		rigidBodies.add(tec3Piece3);
		rigidBodies.add(tec3Piece4);
		rigidBodies.add(tec3Piece5);
		rigidBodies.add(tec4Piece1);
		rigidBodies.add(tec4Piece2);
		rigidBodies.add(tec4Piece3);
		rigidBodies.add(tec4Piece4);
		rigidBodies.add(tec4Piece5);
		rigidBodies.add(tec5Piece1);
		rigidBodies.add(tec5Piece2);
		rigidBodies.add(tec5Piece3);
		rigidBodies.add(tec5Piece4);
		rigidBodies.add(tec5Piece5);
		rigidBodies.add(tec6Piece1);
		rigidBodies.add(tec6Piece2);
		rigidBodies.add(tec6Piece3);
		rigidBodies.add(tec6Piece4);
		rigidBodies.add(tec6Piece5);
		rigidBodies.add(tec7Piece1);
		rigidBodies.add(tec7Piece2);
		rigidBodies.add(tec7Piece3);
		rigidBodies.add(tec7Piece4);
		rigidBodies.add(tec7Piece5);
		rigidBodies.add(tec8Piece1);
		rigidBodies.add(tec8Piece2);
		rigidBodies.add(tec8Piece3);
		rigidBodies.add(tec8Piece4);
		rigidBodies.add(tec8Piece5);
		rigidBodies.add(tecLongLeftPiece1);
		rigidBodies.add(tecLongLeftPiece2);
		rigidBodies.add(tecLongLeftPiece3);
		rigidBodies.add(tecLongLeftPiece4);
		rigidBodies.add(tecLongLeftPiece5);
		rigidBodies.add(tecLongLeftPiece6);
		rigidBodies.add(tecLongRightPiece1);
		rigidBodies.add(tecLongRightPiece2);
		rigidBodies.add(tecLongRightPiece3);
		rigidBodies.add(tecLongRightPiece4);
		rigidBodies.add(tecLongRightPiece5);
		rigidBodies.add(tecLongRightPiece6);
    }
}
