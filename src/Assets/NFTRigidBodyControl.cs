/*
 * Tracks the NFT body's eleven rigidbodies. It registers them in the rigidbody map and sums their
 * masses, keeping the previous total so callers can compare values before and after a mass change.
 */
using UnityEngine;

public class NFTRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody tibiaLRigidBody;

	public Rigidbody fibulaLRigidBody;

	public Rigidbody footLRigidBody;

	public Rigidbody tibiaRRigidBody;

	public Rigidbody fibulaRRigidBody;

	public Rigidbody footRRigidBody;

	public Rigidbody torsoBottomRigidBody;

	public Rigidbody torsoTopRigidBody;

	public Rigidbody armLRigidBody;

	public Rigidbody armRRigidBody;

	public Rigidbody neckRigidBody;


	/// <summary>
	/// Total from the call before the latest computeTotalMass; it stays 0 until computeTotalMass
	/// has run twice.
	/// </summary>
	private float previousMass;


	private float totalMass;

    public override float getPreviousTotalMass() {
        return previousMass;
    }

    public override float getTotalMass() {
        return totalMass;
    }

    /// <summary>
    /// Saves the old total before resetting: parts summing 40, then 30 after a change, leave
    /// previous at 40 and total at 30.
    /// </summary>
    public override void computeTotalMass() {
        previousMass = totalMass;
        totalMass = 0;
        totalMass += tibiaLRigidBody.mass;
		totalMass += fibulaLRigidBody.mass;
		totalMass += footLRigidBody.mass;
		totalMass += tibiaRRigidBody.mass;
		totalMass += fibulaRRigidBody.mass;
		totalMass += footRRigidBody.mass;
		totalMass += torsoBottomRigidBody.mass;
		totalMass += torsoTopRigidBody.mass;
		totalMass += armLRigidBody.mass;
		totalMass += armRRigidBody.mass;
		totalMass += neckRigidBody.mass;
    }

    /// <summary>
    /// Builds a new map on each call, adding the eleven bodies in a fixed order.
    /// </summary>
    public override void initRigidBodiesMap()
    {
        rigidBodies = new RigidBodyMap();
		rigidBodies.add(tibiaLRigidBody);
		rigidBodies.add(fibulaLRigidBody);
		rigidBodies.add(footLRigidBody);
		rigidBodies.add(tibiaRRigidBody);
		rigidBodies.add(fibulaRRigidBody);
		rigidBodies.add(footRRigidBody);
		rigidBodies.add(torsoBottomRigidBody);
		rigidBodies.add(torsoTopRigidBody);
		rigidBodies.add(armLRigidBody);
		rigidBodies.add(armRRigidBody);
		rigidBodies.add(neckRigidBody);
    }

}
