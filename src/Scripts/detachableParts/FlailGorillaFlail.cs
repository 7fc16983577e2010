using UnityEngine;

public class FlailGorillaFlail : DetachableWeapon
{
	public GameObject flailAnchor;
	public ConfigurableJoint flailConn;
	
	
	/// <summary>
	/// The joint now links the flail to its own body, so the animal no longer holds it.
	/// </summary>
	public override void detachExtra()
	{
		
		// Flail not restrained to body anymore.
		flailConn.connectedBody = GetComponent<Rigidbody>();
		
		
		Destroy(flailAnchor);
	}
}
