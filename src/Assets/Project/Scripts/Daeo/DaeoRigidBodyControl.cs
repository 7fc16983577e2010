/*
 * Tracks the mass of a rig made of seventeen rigidbody fields and registers those bodies under
 * numeric ids. computeTotalMass sums the masses of the assigned bodies and keeps the sum from the
 * call before, which getTotalMass and getPreviousTotalMass report. Both getters read 0 until
 * computeTotalMass has run. initRigidBodiesMap builds a new RigidBodyMap in the inherited
 * rigidBodies field.
 */
using UnityEngine;

public class DaeoRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;
    public Rigidbody jawRigidBody;
    public Rigidbody headRigidBody;
    public Rigidbody neckRigidBody;
    public Rigidbody tibiaLBackRigidBody;
    public Rigidbody fibulaLBackRigidBody;
    public Rigidbody hooveLBackRigidBody;
    public Rigidbody tibiaRBackRigidBody;
    public Rigidbody fibulaRBackRigidBody;
    public Rigidbody hooveRBackRigidBody;
	public Rigidbody tibiaLFrontRigidBody;
	public Rigidbody fibulaLFrontRigidBody;
	public Rigidbody hooveLFrontRigidBody;
	public Rigidbody tibiaRFrontRigidBody;
	public Rigidbody fibulaRFrontRigidBody;
	public Rigidbody hooveRFrontRigidBody;


    private float previousMass;
    private float totalMass;
	// impl IAnimalRigidBodyControl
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
        // Saving the old total before summing lets callers compare two calls. If a 10 kg body is
        // destroyed between calls on a 120 kg rig, the previous total reads 120 and the new total
        // 110, since destroyed Unity objects compare equal to null.
        previousMass = totalMass;
        totalMass = 0.0f;

        // Each body is checked for null, so unassigned ones add nothing, and with none assigned
        // the total is 0.
        if (backSpineRigidBody != null)
        {
            totalMass += backSpineRigidBody.mass;
        } 
        if (frontSpineRigidBody != null)
        {
            totalMass += frontSpineRigidBody.mass;
        }
        if (jawRigidBody != null)
        {
            totalMass += jawRigidBody.mass;
        } 
        if (headRigidBody != null)
        {
            totalMass += headRigidBody.mass;
        }
        if (neckRigidBody != null)
        {
            totalMass += neckRigidBody.mass;
        }
        if (tibiaLBackRigidBody != null)
        {
            totalMass += tibiaLBackRigidBody.mass;
        }
        if (fibulaLBackRigidBody != null)
        {
            totalMass += fibulaLBackRigidBody.mass;
        }
        if (hooveLBackRigidBody != null)
        {
            totalMass += hooveLBackRigidBody.mass;
        }
        if (tibiaRBackRigidBody != null)
        {
            totalMass += tibiaRBackRigidBody.mass;
        }
        if (fibulaRBackRigidBody != null)
        {
            totalMass += fibulaRBackRigidBody.mass;
        }
        if (hooveRBackRigidBody != null)
        {
            totalMass += hooveRBackRigidBody.mass;
        }
		if (tibiaLFrontRigidBody != null)
		{
			totalMass += tibiaLFrontRigidBody.mass;
		}
		if (fibulaLFrontRigidBody != null)
		{
			totalMass += fibulaLFrontRigidBody.mass;
		}
		if (hooveLFrontRigidBody != null)
		{
			totalMass += hooveLFrontRigidBody.mass;
		}
		if (tibiaRFrontRigidBody != null)
		{
			totalMass += tibiaRFrontRigidBody.mass;
		}
		if (fibulaRFrontRigidBody != null)
		{
			totalMass += fibulaRFrontRigidBody.mass;
		}
		if (hooveRFrontRigidBody != null)
		{
			totalMass += hooveRFrontRigidBody.mass;
		}
    }

    public override void initRigidBodiesMap()
    {
        // Each call replaces any earlier map with a fresh one. Ids run from 1 to 17, and the jaw
        // gets 17 although its field is declared third, so ids do not follow declaration order.
        // Bodies are passed in without the null checks used in computeTotalMass.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(backSpineRigidBody, 1);
        rigidBodies.add(frontSpineRigidBody, 2);
        rigidBodies.add(headRigidBody, 3);
        rigidBodies.add(neckRigidBody, 4);
        rigidBodies.add(tibiaLBackRigidBody, 5);
        rigidBodies.add(fibulaLBackRigidBody, 6);
        rigidBodies.add(hooveLBackRigidBody, 7);
        rigidBodies.add(tibiaRBackRigidBody, 8);
        rigidBodies.add(fibulaRBackRigidBody, 9);
        rigidBodies.add(hooveRBackRigidBody, 10);
		rigidBodies.add(tibiaLFrontRigidBody, 11);
		rigidBodies.add(fibulaLFrontRigidBody, 12);
		rigidBodies.add(hooveLFrontRigidBody, 13);
		rigidBodies.add(tibiaRFrontRigidBody, 14);
		rigidBodies.add(fibulaRFrontRigidBody, 15);
		rigidBodies.add(hooveRFrontRigidBody, 16);
        rigidBodies.add(jawRigidBody, 17);
    }
}
