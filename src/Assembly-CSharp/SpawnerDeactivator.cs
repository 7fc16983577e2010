/*
 * Reports the team of any entering animal to its spawner, which may then shut down.
 */
using UnityEngine;

public class SpawnerDeactivator : MonoBehaviour
{
	public Spawner spawner;

	private void OnTriggerEnter(Collider other)
	{
		IAnimalInfo animalInfo = other.GetComponent<IAnimalInfo>();
		if (animalInfo != null)
		{
			spawner.animalEntered(animalInfo.getTeam());
		}
	}
}
