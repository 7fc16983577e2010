/*
 * While enabled, the flail is heavy and the main body is damped; disabling restores lighter
 * values.
 */
using UnityEngine;

public class FlailMassScript : MonoBehaviour
{
	public Rigidbody flailRigidbody;
	public Rigidbody animalMainRigidBody;
	
	private void OnDisable()
	{
		flailRigidbody.mass = 5f;
		animalMainRigidBody.drag = 0f;
	}
	
	private void OnEnable()
	{
		flailRigidbody.mass = 75f;
		animalMainRigidBody.drag = 10f;
	}
}
