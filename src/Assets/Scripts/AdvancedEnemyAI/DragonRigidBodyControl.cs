/*
 * Keeps references to the dragon's 27 body-part rigidbodies and treats them as one set, both when
 * registering them in a RigidBodyMap and when adding up their mass. Both methods walk the same 27
 * fields, so any body part added or removed here must be changed in both. computeTotalMass also
 * keeps the previous sum, so a caller can compare the current total against the one from the call
 * before. Both methods read every field, so every one of them must be assigned before either runs.
 */
using UnityEngine;

public class DragonRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody tail1;

	public Rigidbody tail2;

	public Rigidbody tail3;

	public Rigidbody tail4;

	public Rigidbody tail5;

	public Rigidbody tail6;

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

	public Rigidbody wingL1;

	public Rigidbody wingL2;

	public Rigidbody wingL3;

	public Rigidbody wingR1;

	public Rigidbody wingR2;

	public Rigidbody wingR3;

	public Rigidbody neck1;

	public Rigidbody neck2;

	public Rigidbody neck3;

	public Rigidbody head;

	public Rigidbody jaw;

	/// <summary>
	/// Total from the computeTotalMass call before the latest one; it stays 0 until
	/// computeTotalMass has run twice.
	/// </summary>
	private float previousMass;

	/// <summary>
	/// Latest sum of all 27 part masses; 0 until computeTotalMass first runs.
	/// </summary>
	private float totalMass;

	public override float getPreviousTotalMass()
	{
		return previousMass;
	}

	public override float getTotalMass()
	{
		return totalMass;
	}

	public override void computeTotalMass()
	{
		// Copying before the reset is what makes getPreviousTotalMass lag one call behind;
		// reversing these two lines would always store 0.
		this.previousMass = this.totalMass;
		this.totalMass = 0f;
		// Accumulates from zero, so the result matches the current part masses even if some
		// changed since the last call.
		this.totalMass += this.tail1.mass;
		this.totalMass += this.tail2.mass;
		this.totalMass += this.tail3.mass;
		this.totalMass += this.tail4.mass;
		this.totalMass += this.tail5.mass;
		this.totalMass += this.tail6.mass;
		this.totalMass += this.tibiaL.mass;
		this.totalMass += this.fibulaL.mass;
		this.totalMass += this.foot1L.mass;
		this.totalMass += this.foot2L.mass;
		this.totalMass += this.tibiaR.mass;
		this.totalMass += this.fibulaR.mass;
		this.totalMass += this.foot1R.mass;
		this.totalMass += this.foot2R.mass;
		this.totalMass += this.backSpine.mass;
		this.totalMass += this.frontSpine.mass;
		this.totalMass += this.wingL1.mass;
		this.totalMass += this.wingL2.mass;
		this.totalMass += this.wingL3.mass;
		this.totalMass += this.wingR1.mass;
		this.totalMass += this.wingR2.mass;
		this.totalMass += this.wingR3.mass;
		this.totalMass += this.neck1.mass;
		this.totalMass += this.neck2.mass;
		this.totalMass += this.neck3.mass;
		this.totalMass += this.head.mass;
		this.totalMass += this.jaw.mass;
	}

	public override void initRigidBodiesMap()
	{
		// Each call builds a fresh map, so parts registered by an earlier call are dropped rather
		// than added twice.
		this.rigidBodies = new RigidBodyMap();
		this.rigidBodies.add(this.tail1);
		this.rigidBodies.add(this.tail2);
		this.rigidBodies.add(this.tail3);
		this.rigidBodies.add(this.tail4);
		this.rigidBodies.add(this.tail5);
		this.rigidBodies.add(this.tail6);
		this.rigidBodies.add(this.tibiaL);
		this.rigidBodies.add(this.fibulaL);
		this.rigidBodies.add(this.foot1L);
		this.rigidBodies.add(this.foot2L);
		this.rigidBodies.add(this.tibiaR);
		this.rigidBodies.add(this.fibulaR);
		this.rigidBodies.add(this.foot1R);
		this.rigidBodies.add(this.foot2R);
		this.rigidBodies.add(this.backSpine);
		this.rigidBodies.add(this.frontSpine);
		this.rigidBodies.add(this.wingL1);
		this.rigidBodies.add(this.wingL2);
		this.rigidBodies.add(this.wingL3);
		this.rigidBodies.add(this.wingR1);
		this.rigidBodies.add(this.wingR2);
		this.rigidBodies.add(this.wingR3);
		this.rigidBodies.add(this.neck1);
		this.rigidBodies.add(this.neck2);
		this.rigidBodies.add(this.neck3);
		this.rigidBodies.add(this.head);
		this.rigidBodies.add(this.jaw);
	}
}
