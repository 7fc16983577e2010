/*
 * Makes a fang latch onto enemies. When its trigger touches a DamageTaker of another team, it
 * injects venom, starts blood and pins the hit rigidbody to the piercer with a fully locked
 * ConfigurableJoint that breaks at breakForce. The hold ends after a random time between
 * minPierceTime and maxPierceTime, or when the victim dies. stopPiercing then removes the joint,
 * restores masses and starts a venomReloadTime cooldown, which both isVenomReady and new triggers
 * check. While joined, masses are evened so neither body is more than twice the other.
 */
using System;
using UnityEngine;

public class VenomInjector : IVenomInjector
{
	public BloodSplash blood;
	public float breakForce;
	public float minPierceTime;
	public float maxPierceTime;
	public GameObject animalScriptObject;
	private IAnimal animalScript;
	public Rigidbody piercerRigidBody;
	public float venomReloadTime;

	private float pierceUntilTime;
	private float timeTillCanPierceAgain;
	private bool isPiercing;
	private ConfigurableJoint pierceJoint;
	private DamageTaker piercedDamageTaker;

	private Rigidbody piercedRigidBody;
	private float piercedRigidBodyInitMass;
	private float piercerRigidBodyInitMass;

	private void Start()
	{
		this.animalScript = animalScriptObject.GetComponent<IAnimal>();
		piercerRigidBodyInitMass = piercerRigidBody.mass;
		isPiercing = false;
		stopBloodFlow();
	}
	
	private void FixedUpdate()
	{
		if(isPiercing)
		{
			// The else branch covers a joint reference still live after the flag was cleared;
			// stopPiercing runs again to remove it.
			if(piercedDamageTaker.isAnimalAlive() == false || pierceUntilTime <= Time.timeSinceLevelLoad)
			{
				stopPiercing();
			}
		}
		else if(pierceJoint != null)
		{
			stopPiercing();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only one pierce at a time, only after the cooldown has passed, and same-team
		// DamageTakers are ignored.
		if (!isPiercing && Time.timeSinceLevelLoad > timeTillCanPierceAgain)
		{
			DamageTaker dt = other.GetComponent<DamageTaker>();
			if (dt != null && dt.getTeam() != this.animalScript.getTeam())
			{
				piercedDamageTaker = dt;
				startPiercing(other);
			}
		}
	}

	private void startPiercing(Collider other)
	{
		isPiercing = true;
		startBloodFlow();
		injectVenom(piercedDamageTaker);
		piercedRigidBody = getRigidBodyFromDamageTaker(other);
		pierceJoint = piercedRigidBody.gameObject.AddComponent<ConfigurableJoint>();
		pierceJoint.xMotion = ConfigurableJointMotion.Locked;
		pierceJoint.yMotion = ConfigurableJointMotion.Locked;
		pierceJoint.zMotion = ConfigurableJointMotion.Locked;
		pierceJoint.angularXMotion = ConfigurableJointMotion.Locked;
		pierceJoint.angularYMotion = ConfigurableJointMotion.Locked;
		pierceJoint.angularZMotion = ConfigurableJointMotion.Locked;
		pierceJoint.breakForce = breakForce;
		pierceJoint.connectedBody = piercerRigidBody;
		// The victim's mass is saved first so stopPiercing can restore it. Example: piercer 10 and
		// victim 3 gives 10 > 6, so the victim becomes 5; victim 30 and piercer 10 gives 30 > 20,
		// so the piercer becomes 15.
		piercedRigidBodyInitMass = piercedRigidBody.mass;
		if (piercerRigidBody.mass > piercedRigidBody.mass * 2f)
		{
			piercedRigidBody.mass = piercerRigidBody.mass / 2;
		}
		else if (piercedRigidBody.mass > piercerRigidBody.mass * 2f)
		{
			piercerRigidBody.mass = piercedRigidBody.mass / 2;
		}
		pierceUntilTime = Time.timeSinceLevelLoad + UnityEngine.Random.Range(minPierceTime, maxPierceTime);
	}

	public void stopPiercing()
	{
		isPiercing = false;
		stopBloodFlow();
		Destroy(pierceJoint);
		piercerRigidBody.mass = piercerRigidBodyInitMass;
		// The victim's mass is restored only if it still equals half the restored piercer mass,
		// the value the first branch sets (for example 5 == 10 / 2).
		if (piercedRigidBody != null && piercedRigidBody.mass == piercerRigidBody.mass / 2)
		{
			piercedRigidBody.mass = piercedRigidBodyInitMass;
		}
		// Sets the cooldown that isVenomReady and OnTriggerEnter both compare against.
		timeTillCanPierceAgain = Time.timeSinceLevelLoad + venomReloadTime;
	}

	private Rigidbody getRigidBodyFromDamageTaker(Collider other)
	{
		// Checks the collider's own object, then up to four ancestors in turn, for the first
		// Rigidbody.
		Rigidbody result = other.GetComponent<Rigidbody>();

		if(result == null)
		{
			Transform current = other.transform.parent;
			result = current.GetComponent<Rigidbody>();

			//Cover ants specific line-up
			if(result == null)
			{
				current = current.parent;
				result = current.GetComponent<Rigidbody>();

				if (result == null)
				{
					current = current.parent;
					result = current.GetComponent<Rigidbody>();

					if (result == null)
					{
						current = current.parent;
						result = current.GetComponent<Rigidbody>();
					}
				}
			}
			//END//Cover ants specific line-up
		}

		return result;
	}

	public bool isVenomReady()
	{
		return Time.timeSinceLevelLoad > timeTillCanPierceAgain;
	}

	public bool isItPiercing()
	{
		return isPiercing;
	}

	private void OnDestroy()
	{
		// Destroying the injector object, as the death code does, releases any hold and restores
		// masses.
		stopPiercing();
	}

	private void stopBloodFlow()
	{
		// Blood calls are skipped when gore is off or no BloodSplash is assigned; Start calls
		// stopBloodFlow so the effect begins off.
		if (GameSettings.isGoreOn() && blood != null)
		{
			blood.stopBloodFlow();
		}
	}

	private void startBloodFlow()
	{
		if (GameSettings.isGoreOn() && blood != null) 
		{
			blood.startBloodFlow(piercedDamageTaker.getBloodType());
		}
	}
}
