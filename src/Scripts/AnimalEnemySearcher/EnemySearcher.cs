/*
 * Tracks the nearest enemy of this animal and that enemy's closest damage point. Update runs
 * scanForEnemies once every detectionPeriod seconds, and Start staggers the first scan through a
 * static offset shared by all searchers. A scan picks the nearest registered animal on another
 * team within detectionRange. If nothing is in range, the scan keeps the previous target while it
 * is alive, then caches a damage point chosen at this object's height plus maxAttackHeightAdj. The
 * getters only read these cached results.
 */
using UnityEngine;

public class EnemySearcher : MonoBehaviour
{
	public float maxAttackHeightAdj;
	public float detectionPeriod;
	public GameObject animalScriptObject;

	private IAnimal animalScript;

	private float nextTimeToDetectEnemy;

	private IAnimalInfo closestEnemy;
	private GameObject closestDamagePoint;

	private float detectionRange = 100f;


	/// <summary>
	/// Shared by every searcher. Each Start uses the current value as its first-scan delay, then
	/// advances it by 0.02 s, resetting to 0 once it exceeds 1, so searchers spawned together scan
	/// on different frames (0, 0.02, 0.04 s, and so on).
	/// </summary>
	private static float detectionSeparation;

	void Start()
	{
		animalScript = animalScriptObject.GetComponent<IAnimal>();
		nextTimeToDetectEnemy = Time.timeSinceLevelLoad + detectionSeparation;
		//0.02 second increments more or less
		if (detectionSeparation > 1f)
		{
			detectionSeparation = 0.00f;
		}
		else
		{
			detectionSeparation += 0.02f;
		}

	}

	void Update()
	{
		//This is to regulated how frequently we search for enemies.
		if (Time.timeSinceLevelLoad > nextTimeToDetectEnemy)
		{
			// The next deadline is measured from now, not from the old deadline, so the actual
			// interval is detectionPeriod plus up to one frame.
			nextTimeToDetectEnemy = Time.timeSinceLevelLoad + detectionPeriod;
			scanForEnemies();
		}
	}

	public void overrideEnemy(IAnimalInfo closestEnemyOverride)
	{
		closestEnemy = closestEnemyOverride;
		// The damage point is recomputed at once so the getters match the new target.
		// closestEnemyOverride must not be null.
		closestDamagePoint = closestEnemy.getClosestDamagePoint(
			transform.position, transform.position.y + maxAttackHeightAdj);
	}

	public void reset()
	{
		closestEnemy = null;
		closestDamagePoint = null;
	}

	public IAnimalInfo getClosestEnemy()
	{
		return closestEnemy;
	}

	/// <summary>
	/// Prefers the enemy's body midpoint object and falls back to the cached damage point. A target
	/// must exist, because closestEnemy is dereferenced without a check.
	/// </summary>
	public GameObject getEnemyMidPoint()
	{
		if (closestEnemy.getBodyMidPointObject() != null)
		{
			return closestEnemy.getBodyMidPointObject();
		}
		else
		{
			return closestDamagePoint;
		}
	}

	public Vector3 getClosestEnemyMidPointPosition()
	{
		if (closestEnemy.getBodyMidPointObject() != null)
		{
			return closestEnemy.getBodyMidPointObject().transform.position;
		}
		else
		{
			return closestDamagePoint.transform.position;
		}
	}

	public GameObject getClosestDamagePoint()
	{
		return closestDamagePoint;
	}

	public Vector3 getClosestDamagePointPosition()
	{
		return closestDamagePoint.transform.position;
	}

	public float getDetectionRange()
	{
		return detectionRange;
	}

	public void setDetectionRange(float range)
	{
		detectionRange = range;
	}

	public void scanForEnemies()
	{
		IAnimalInfo originalEnemy = closestEnemy;
		closestEnemy = null;
		// Comparing squared distances avoids a square root. With range 100 the cutoff is 10000,
		// and the strict less-than excludes an enemy at exactly 100.
		float currentClosestEnemyStoredSquaredDistance = detectionRange * detectionRange;
		// Candidates are all registered animals whose team differs from this animal's team. The
		// nearest one found so far shrinks the cutoff.
		foreach (IAnimal animal in IAnimal.getAnimalRegister())
		{
			if (animal.getTeam() != animalScript.getTeam())
			{
				//A raycast would be a better alternative
				float currentEnemySquaredDistance = getSquaredDistance(transform.position, animal.animalInfo.transform.position);
				if (currentEnemySquaredDistance < currentClosestEnemyStoredSquaredDistance)
				{
					currentClosestEnemyStoredSquaredDistance = currentEnemySquaredDistance;
					closestEnemy = animal.animalInfo;
				}
			}
		}

		//interestingly there is no need to call getDamageIndex method since it already returns the closest damage point.
		if (closestEnemy == null && originalEnemy != null && originalEnemy.isAlive())
		{
			closestEnemy = originalEnemy;
		}

		if (closestEnemy != null)
		{
			closestDamagePoint = closestEnemy.getClosestDamagePoint(
				transform.position, transform.position.y + maxAttackHeightAdj);
		}
		else
		{
			closestDamagePoint = null;
		}
	}

	/// <summary>
	/// Same value as (pos1 - pos2).sqrMagnitude. For example, (3,4,0) against the origin gives 25.
	/// </summary>
	private float getSquaredDistance(Vector3 pos1, Vector3 pos2)
	{
		Vector3 dif = pos1 - pos2;
		return dif.x * dif.x + dif.y * dif.y + dif.z * dif.z;
	}
}
