/*
 * A damage roller that stays live for 2 s after each enable: its trigger hits each animal at most
 * once per activation, ignoring the owner's own parts and layer 11, and punch sounds play at most
 * once every 0.5 s. deactivate then turns off the collider and this component, so enabling it
 * again starts a fresh round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LavaGolemRoller : MonoBehaviour
{
	private void OnEnable()
	{
		this.hitAnimals = new List<IAnimal>();
		this.collaider.enabled = true;
		base.StartCoroutine(this.deactivate(2f));
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!other.transform.IsChildOf(this.animal.transform) && other.gameObject.layer != 11)
		{
			DamageTaker component = other.GetComponent<DamageTaker>();
			if (component != null && !this.hitAnimals.Contains(component.getAnimalScript()))
			{
				component.dealDirectDamage(this.damage, this.animal);
				this.hitAnimals.Add(component.getAnimalScript());
				if (Time.timeSinceLevelLoad > this.nextTimeCanSound)
				{
					this.nextTimeCanSound = Time.timeSinceLevelLoad + 0.5f;
					Util.playOneOfThreeSounds(this.punchSound1, this.punchSound2, this.punchSound3, base.transform.position, 0.5f, 0.8f);
				}
			}
		}
	}

	public void setDamage(float multiplier)
	{
		// Multiplies the current value, so calls stack: two calls with 2 turn 250 into 1000.
		this.damage *= multiplier;
	}

	private IEnumerator deactivate(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.collaider.enabled = false;
		base.enabled = false;
		yield break;
	}

	public IAnimal animal;

	private float damage = 250f;

	private List<IAnimal> hitAnimals = new List<IAnimal>();

	public AudioClip punchSound1;

	public AudioClip punchSound2;

	public AudioClip punchSound3;

	public Collider collaider;

	private float nextTimeCanSound;
}
