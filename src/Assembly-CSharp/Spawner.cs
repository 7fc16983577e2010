/*
 * Spawns units of one prefab for a team on a jittered timer, within caps on total spawns,
 * same-type units and team size. Each spawner joins the static spawners list in Start and leaves
 * it in OnDestroy, which lets victory checks ask whether a side can still produce units. New units
 * start with AI off, are counted 0.05 s later and get AI and a first order at 0.1 s. An enemy
 * entering its trigger can shut it down for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public Animator lightAnimator;

	public AudioClip turnOffSound;

	public Transform spawnPosition;

	public Transform spawnedItems;

	public PrefabsManager prefabsManager;

	public SandboxMainScript mainScript;

	public int unitPrefabIndexSelf;

	public int team;

	public int unitPrefabIndex;

	public int maxUnitsToBeSpawned;

	public int maxUnitsOfThisTypeAtAGivenTime;

	public int maxUnitsOfAnyTypeAtAGivenTime;

	public float initialSpawnDelay;

	public float spawnPeriod;

	public bool removeCorpses;

	public bool canBeDeactivated;

	public int AIMode;

	public float maxDetectionRange;

	public float HPMultiplier;

	public float damageMultiplier;

	[Tooltip("Only Use in FPS maze. Auto enable when start.")]
	public bool mazeSpawner;

	[Tooltip("Only Use in FPS maze. Random the prefab index.")]
	public int[] mazeunitPrefabIndexs;

	private Dictionary<GameObject, IAnimal> createdUnits = new Dictionary<GameObject, IAnimal>();

	/// <summary>
	/// Incremented only in updateStats, 0.05 s after creation; compared with maxUnitsToBeSpawned.
	/// </summary>
	private int spawnCount;

	private bool active;

	private float nextTimeToCreateUnits;

	private float nextTimeToRemoveCorpses;

	public static List<Spawner> spawners = new List<Spawner>();

	private void Start()
	{
		spawners.Add(this);
		if (mainScript == null)
		{
			mainScript = GameObject.Find("MainScript").GetComponent<SandboxMainScript>();
		}
		if (prefabsManager == null)
		{
			prefabsManager = GameObject.Find("PrefabsManagerScript").GetComponent<PrefabsManager>();
		}
		if (mazeSpawner)
		{
			// Integer Random.Range excludes the upper bound, so any element of
			// mazeunitPrefabIndexs can be picked.
			unitPrefabIndex = mazeunitPrefabIndexs[UnityEngine.Random.Range(0, mazeunitPrefabIndexs.Length)];
			enableSpawner();
		}
		showTeamLight();
	}

	private void Update()
	{
		if (active)
		{
			if (Time.timeSinceLevelLoad > nextTimeToCreateUnits)
			{
				// Example: spawnPeriod 2 schedules the next try 1.95 to 2.05 s later; the timer
				// advances even when canSpawn refuses.
				nextTimeToCreateUnits = Time.timeSinceLevelLoad + spawnPeriod + UnityEngine.Random.Range(-0.05f, 0.05f);
				if (canSpawn())
				{
					createUnit();
				}
			}
			if (Time.timeSinceLevelLoad > nextTimeToRemoveCorpses)
			{
				nextTimeToRemoveCorpses = Time.timeSinceLevelLoad + 1f;
				destroyCorpses();
			}
		}
	}

	public bool isSpawnerStillProducing()
	{
		// Hitting the spawn cap counts as no longer producing even while the light is on.
		if (spawnCount >= maxUnitsToBeSpawned)
		{
			return false;
		}
		bool result = true;
		if (lightAnimator.GetCurrentAnimatorStateInfo(0).IsName("Disabled"))
		{
			result = false;
		}
		return result;
	}

	public void animalEntered(int otherTeam)
	{
		// Only an active spawner with canBeDeactivated, entered by another team, shuts off; once
		// the light reaches Disabled, isSpawnerStillProducing returns false.
		if (active && team != otherTeam && canBeDeactivated)
		{
			active = false;
			lightAnimator.CrossFade("Disabled", 1f);
			AudioManager.addAudioJob(new AudioJob(turnOffSound, base.transform.position, 0.5f, 0.5f));
		}
	}

	public void enableSpawner()
	{
		active = true;
		nextTimeToCreateUnits = Time.timeSinceLevelLoad + initialSpawnDelay + UnityEngine.Random.Range(0f, 0.1f);
	}

	public void disableSpawner()
	{
		active = false;
	}

	private void destroyCorpses()
	{
		// Builds a new map instead of removing keys inside the foreach, which would break the
		// enumeration.
		Dictionary<GameObject, IAnimal> livingUnits = new Dictionary<GameObject, IAnimal>();
		foreach (GameObject key in createdUnits.Keys)
		{
			if (createdUnits[key] != null)
			{
				livingUnits.Add(key, createdUnits[key]);
			}
			else if (removeCorpses)
			{
				// Dead units leave the map now; their objects are destroyed 10 s later only if
				// removeCorpses is set.
				StartCoroutine(destroyCorpse(10f, key));
			}
		}
		createdUnits = livingUnits;
	}

	private IEnumerator destroyCorpse(float waitTime, GameObject animal)
	{
		yield return new WaitForSeconds(waitTime);
		UnityEngine.Object.Destroy(animal);
	}

	private bool canSpawn()
	{
		if (spawnCount >= maxUnitsToBeSpawned)
		{
			return false;
		}
		int sameTypeCount = 0;
		// Counts this team's units of this prefab from the global register, not only this
		// spawner's: cap 3 with 3 such units blocks spawning.
		foreach (IAnimal animal in IAnimal.getAnimalRegister())
		{
			if (animal.team == team && animal.getPrefabIndex() == unitPrefabIndex)
			{
				sameTypeCount++;
			}
		}
		if (sameTypeCount >= maxUnitsOfThisTypeAtAGivenTime)
		{
			return false;
		}
		int teamCount = 0;
		foreach (IAnimal animal in IAnimal.getAnimalRegister())
		{
			if (animal.team == team)
			{
				teamCount++;
			}
		}
		if (teamCount >= maxUnitsOfAnyTypeAtAGivenTime)
		{
			return false;
		}
		return true;
	}

	private void createUnit()
	{
		GameObject unit = prefabsManager.createUnit(unitPrefabIndex, spawnPosition.position, spawnPosition.rotation, 1f);
		unit.transform.parent = spawnedItems;
		IAnimal animalScript = unit.GetComponent<IAnimal>();
		animalScript.setTeam(team);
		animalScript.turnOffAI();
		animalScript.pathFindingScript.setMainScript(mainScript);
		animalScript.rigidBodyControlScript.setPrefabManager(prefabsManager);
		animalScript.rigidBodyControlScript.init();
		AnimalPropsOverride propsOverride = unit.GetComponent<AnimalPropsOverride>();
		propsOverride.forceInit();
		propsOverride.setAIMode(AIMode);
		propsOverride.setMaxDetectionRange(maxDetectionRange);
		propsOverride.setHPMultiplier(HPMultiplier);
		propsOverride.setDamageMultiplier(damageMultiplier);
		propsOverride.setScale(1f);
		StartCoroutine(updateStats(0.05f, unit, animalScript));
		StartCoroutine(turnOnAIAndMoveAnim(0.1f, animalScript));
	}

	private IEnumerator turnOnAIAndMoveAnim(float waitTime, IAnimal animalScript)
	{
		yield return new WaitForSeconds(waitTime);
		animalScript.turnOnAI();
		animalScript.enemySearcher.scanForEnemies();
		// Attacks the closest enemy if found; otherwise runs forward by a mass-based distance,
		// e.g. mass 50 runs 6 units. Maze units target the spawn point.
		if (animalScript.enemySearcher.getClosestEnemy() != null)
		{
			animalScript.forceAnimalToAttackChosenEnemy(animalScript.enemySearcher.getClosestEnemy());
		}
		else if (animalScript.getAnimalMass() < 30f)
		{
			animalScript.forceAnimalToRunToDestination(spawnPosition.position + (mazeSpawner ? Vector3.zero : (spawnPosition.forward * 5f)));
		}
		else if (animalScript.getAnimalMass() < 100f)
		{
			animalScript.forceAnimalToRunToDestination(spawnPosition.position + (mazeSpawner ? Vector3.zero : (spawnPosition.forward * 6f)));
		}
		else if (animalScript.getAnimalMass() < 300f)
		{
			animalScript.forceAnimalToRunToDestination(spawnPosition.position + (mazeSpawner ? Vector3.zero : (spawnPosition.forward * 7.5f)));
		}
		else
		{
			animalScript.forceAnimalToRunToDestination(spawnPosition.position + (mazeSpawner ? Vector3.zero : (spawnPosition.forward * 9f)));
		}
	}

	private IEnumerator updateStats(float waitTime, GameObject unit, IAnimal animalScript)
	{
		yield return new WaitForSeconds(waitTime);
		createdUnits.Add(unit, animalScript);
		spawnCount++;
	}

	private void showTeamLight()
	{
		// Teams 1 to 7 each play their own light state; other numbers leave the animator as it is.
		if (team == 1)
		{
			lightAnimator.Play("Team1");
		}
		if (team == 2)
		{
			lightAnimator.Play("Team2");
		}
		if (team == 3)
		{
			lightAnimator.Play("Team3");
		}
		if (team == 4)
		{
			lightAnimator.Play("Team4");
		}
		if (team == 5)
		{
			lightAnimator.Play("Team5");
		}
		if (team == 6)
		{
			lightAnimator.Play("Team6");
		}
		if (team == 7)
		{
			lightAnimator.Play("Team7");
		}
	}

	public void OnDestroy()
	{
		spawners.Remove(this);
	}
}
