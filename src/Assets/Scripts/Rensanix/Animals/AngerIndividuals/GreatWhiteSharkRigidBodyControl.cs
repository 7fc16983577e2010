/*
 * Holds the shark's twelve rigid bodies, sums their masses and registers them in the inherited
 * rigidBodies map. computeTotalMass saves the old total as the previous mass before it recomputes.
 * The damage processor reaches these same fields to turn on gravity and drag at death.
 */
using UnityEngine;

public class GreatWhiteSharkRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody finTop;
	public Rigidbody finBottom;
  public Rigidbody tail3;
	public Rigidbody tail2;
	public Rigidbody backSpine;
	public Rigidbody frontSpine;
	public Rigidbody frontSpine2;
  public Rigidbody topFin;
	public Rigidbody leftFin;
	public Rigidbody rightFin;
  public Rigidbody head;
  public Rigidbody jaw;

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

    public override void computeTotalMass()
    {
        // Saving before the reset keeps the last total available through getPreviousTotalMass.
        previousMass = totalMass;
        totalMass =  0.0f;
        totalMass += finTop.mass;
        totalMass += finBottom.mass;
        totalMass += tail3.mass;
        totalMass += tail2.mass;
        totalMass += backSpine.mass;
        totalMass += frontSpine.mass;
        totalMass += frontSpine2.mass;
        totalMass += topFin.mass;
        totalMass += leftFin.mass;
        totalMass += rightFin.mass;
        totalMass += head.mass;
        totalMass += jaw.mass;
    }

    public override void initRigidBodiesMap()
    {
    	// A new map is built on each call, so repeated calls do not keep entries from earlier
    	// calls.
    	rigidBodies = new RigidBodyMap();
    	rigidBodies.add(finTop);
    	rigidBodies.add(finBottom);
    	rigidBodies.add(tail3);
    	rigidBodies.add(tail2);
    	rigidBodies.add(backSpine);
    	rigidBodies.add(frontSpine);
    	rigidBodies.add(frontSpine2);
    	rigidBodies.add(topFin);
    	rigidBodies.add(leftFin);
    	rigidBodies.add(rightFin);
      rigidBodies.add(head);
      rigidBodies.add(jaw);
    }
}
