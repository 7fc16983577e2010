/*
 * Injects venom into an enemy damage taker on trigger contact, at most once every 7 s; after an
 * injection at 10 s, nothing more is injected until past 17 s.
 */
using UnityEngine;

public class KomodoDragonVenomInjector : IVenomInjector
{
    public IAnimal animalScript;

    private float timeTillCanInjectAgain;


    private void OnTriggerEnter(Collider other)
    {
		// Contacts during the cooldown, with same-team colliders or with colliders lacking a
		// DamageTaker are ignored and not queued.
		if (Time.timeSinceLevelLoad > timeTillCanInjectAgain)
		{
			DamageTaker damageTaker = other.GetComponent<DamageTaker>();
			if (damageTaker != null && damageTaker.getTeam() != animalScript.getTeam())
			{
				timeTillCanInjectAgain = Time.timeSinceLevelLoad + 7f;
				injectVenom(damageTaker);
			}
		}
    }
}
