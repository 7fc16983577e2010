/*
 * Tracks the twenty rigid bodies of the demon's skeleton, which cover legs, feet, spine, arms,
 * hands, neck and head. It exposes their summed mass and registers them in the inherited
 * rigidBodies map. The mass getters return values cached by the last computeTotalMass call, not
 * live sums.
 */
using UnityEngine;

public class DemonRigidBodyControl : IAnimalRigidBodyControl {
	
	public Rigidbody tibiaRRigidBody;
	public Rigidbody fibulaRRigidBody;
	public Rigidbody footRRigidBody;
	public Rigidbody footR2RigidBody;
	public Rigidbody tibiaLRigidBody;
	public Rigidbody fibulaLRigidBody;
	public Rigidbody footLRigidBody;
	public Rigidbody footL2RigidBody;
	public Rigidbody lowerSpineRigidBody;
	public Rigidbody upperSpineRigidBody;
	public Rigidbody upperArmRRigidBody;
	public Rigidbody lowerArmRRigidBody;
	public Rigidbody handRRigidBody;
	public Rigidbody fingersRRigidBody;
	public Rigidbody upperArmLRigidBody;
	public Rigidbody lowerArmLRigidBody;
	public Rigidbody handLRigidBody;
	public Rigidbody fingersLRigidBody;
	public Rigidbody neckRigidBody;
	public Rigidbody headRigidBody;
	
	/// <summary>
	/// Holds the total from before the latest recompute, so callers can compare old and new mass.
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
	/// Shifts the current total into previousMass, then re-sums all twenty masses. If the parts
	/// went from 200 to 220, previous is 200 and total is 220. The first call leaves previous at 0.
	/// </summary>
	public override void computeTotalMass() {
		previousMass = totalMass;
		totalMass = 0;
		totalMass += tibiaRRigidBody.mass;
		totalMass += fibulaRRigidBody.mass;
		totalMass += footRRigidBody.mass;
		totalMass += footR2RigidBody.mass;
		totalMass += tibiaLRigidBody.mass;
		totalMass += fibulaLRigidBody.mass;
		totalMass += footLRigidBody.mass;
		totalMass += footL2RigidBody.mass;
		totalMass += lowerSpineRigidBody.mass;
		totalMass += upperSpineRigidBody.mass;
		totalMass += upperArmRRigidBody.mass;
		totalMass += lowerArmRRigidBody.mass;
		totalMass += handRRigidBody.mass;
		totalMass += fingersRRigidBody.mass;
		totalMass += upperArmLRigidBody.mass;
		totalMass += lowerArmLRigidBody.mass;
		totalMass += handLRigidBody.mass;
		totalMass += fingersLRigidBody.mass;
		totalMass += neckRigidBody.mass;
		totalMass += headRigidBody.mass;
	}

	/// <summary>
	/// Replaces any existing map with a new one, adding the twenty bodies in skeleton order from
	/// legs to head.
	/// </summary>
	public override void initRigidBodiesMap() {
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(tibiaRRigidBody);
		rigidBodies.add(fibulaRRigidBody);
		rigidBodies.add(footRRigidBody);
		rigidBodies.add(footR2RigidBody);
		rigidBodies.add(tibiaLRigidBody);
		rigidBodies.add(fibulaLRigidBody);
		rigidBodies.add(footLRigidBody);
		rigidBodies.add(footL2RigidBody);
		rigidBodies.add(lowerSpineRigidBody);
		rigidBodies.add(upperSpineRigidBody);
		rigidBodies.add(upperArmRRigidBody);
		rigidBodies.add(lowerArmRRigidBody);
		rigidBodies.add(handRRigidBody);
		rigidBodies.add(fingersRRigidBody);
		rigidBodies.add(upperArmLRigidBody);
		rigidBodies.add(lowerArmLRigidBody);
		rigidBodies.add(handLRigidBody);
		rigidBodies.add(fingersLRigidBody);
		rigidBodies.add(neckRigidBody);
		rigidBodies.add(headRigidBody);
	}

}
