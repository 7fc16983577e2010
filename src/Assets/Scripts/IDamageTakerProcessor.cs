/*
 * Keeps an animal's health, applies incoming hits with a per-hitter cooldown, and tears the animal
 * down on death. Subclasses supply the starting health and hooks for start, for each applied hit
 * and for death. A public processDamage overload picks an enemy to retarget, checks the hitter's
 * cooldown, then calls processDamageExtra, which lowers health and calls processDeath once health
 * reaches zero. For a whole animal, processDeath unregisters it and destroys its AI, marking and
 * info objects. For a part, it only runs the subclass death hook. showBloodPool is a coroutine
 * that places a pre-made pool on the ground after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class IDamageTakerProcessor : MonoBehaviour
{
    public LayerMask groundLayers;
    public GameObject bloodPool;
    public Transform bloodPoolPosition;
    public BloodType bloodType;

    public GameObject pathFinder;
    public GameObject teamMarking;
    public GameObject enemySearcher;
    protected EnemySearcher enemySearcherScript;
    public GameObject animalScriptObject;
    protected IAnimal animalScript;
    public bool animalPart;

    /// <summary>
    /// Current health, starting at getDefaultInitHealth(). processDamageExtra clamps it at 0, but
    /// updateHealth can set any value.
    /// </summary>
    private float health;
    /// <summary>
    /// Reference value for getHealthRatio. It starts equal to the default health and changes only
    /// through updateActualInitHealth.
    /// </summary>
    private float actualInitHealth;
    public TurretEMP EMPTrigger;

    /// <summary>
    /// Maps a hitter's hash code to the level time after which that hitter may deal damage again.
    /// Entries are never removed.
    /// </summary>
    private IDictionary<int, float> nextTimeCanHitForHitter = new Dictionary<int, float>();

    private RaycastHit hit;

    public abstract void startExtraProcessing();

    public abstract void processDamageExtraExtra(float damage);

    public abstract float getDefaultInitHealth();

    public abstract void processDeathExtra();

    private void Start()
    {
        // Both components must exist on the assigned objects. getTeam and processDeath dereference
        // animalScript without a null check.
        animalScript = animalScriptObject.GetComponent<IAnimal>();
        enemySearcherScript = enemySearcher.GetComponent<EnemySearcher>();
        health = getDefaultInitHealth();
        actualInitHealth = getDefaultInitHealth();
        // The subclass hook runs last, so health and both cached scripts are already set when it
        // executes.
        startExtraProcessing();
    }

    /// <summary>
    /// A call with three arguments binds to this overload rather than the one with the optional
    /// flag, because C# prefers a candidate that needs no default argument.
    /// </summary>
    public void processDamage(float damage, int hitterHashCode, IAnimal inflicterAnimal)
    {
        // An attacker from another team becomes the target only when the searcher currently has no
        // closest enemy, so an existing target is kept.
        if (enemySearcherScript != null && enemySearcherScript.getClosestEnemy() == null &&
            inflicterAnimal != null && animalScript.getTeam() != inflicterAnimal.getTeam())
        {
            enemySearcherScript.overrideEnemy(inflicterAnimal.animalInfo);
        }

        // Throttles each hitter to one applied hit per 0.25 s. A hit at 10.0 s sets 10.25. A hit
        // at 10.2 s is dropped, and one at 10.3 s applies. A dropped hit does not extend the
        // window.
        if (nextTimeCanHitForHitter.ContainsKey(hitterHashCode))
        {
            if (Time.timeSinceLevelLoad > nextTimeCanHitForHitter[hitterHashCode])
            {
                processDamageExtra(damage);
                nextTimeCanHitForHitter[hitterHashCode] = Time.timeSinceLevelLoad + 0.25f;
            }
        }
        else
        {
            processDamageExtra(damage);
            nextTimeCanHitForHitter[hitterHashCode] = Time.timeSinceLevelLoad + 0.25f;
        }
    }

    public void processDamage(float damage, int hitterHashCode, IAnimal inflicterAnimal, bool isBullet = false)
    {
        if (isBullet && EMPTrigger)
        {
            // Bullet damage is scaled by the factor the EMP trigger returns before throttling.
            // Non-bullet damage, or no trigger, passes through unchanged.
            damage *= EMPTrigger.processDamage(damage);
        }

        if (enemySearcherScript != null && enemySearcherScript.getClosestEnemy() == null &&
            inflicterAnimal != null && animalScript.getTeam() != inflicterAnimal.getTeam())
        {
            enemySearcherScript.overrideEnemy(inflicterAnimal.animalInfo);
        }

        if (nextTimeCanHitForHitter.ContainsKey(hitterHashCode))
        {
            if (Time.timeSinceLevelLoad > nextTimeCanHitForHitter[hitterHashCode])
            {
                processDamageExtra(damage);
                nextTimeCanHitForHitter[hitterHashCode] = Time.timeSinceLevelLoad + 0.25f;
            }
        }
        else
        {
            processDamageExtra(damage);
            nextTimeCanHitForHitter[hitterHashCode] = Time.timeSinceLevelLoad + 0.25f;
        }
    }

    /// <summary>
    /// Ignored once health is 0, so death fires only once. Example: health 10 and damage 15 gives
    /// -5, which is clamped to 0 before processDeath runs.
    /// </summary>
    public void processDamageExtra(float damage)
    {
        if (health > 0)
        {
            health -= damage;
            // The subclass hook sees the already reduced health, before the clamp and before
            // death.
            processDamageExtraExtra(damage);
            if (health <= 0f)
            {
                health = 0f;
                processDeath();
            }
        }
    }

    /// <summary>
    /// Sets health directly, with no clamp and no death check.
    /// </summary>
    public void updateHealth(float health)
    {
        this.health = health;
    }

    public float getHealth()
    {
        return health;
    }

    public bool isAlive()
    {
        return health > 0f;
    }

    public void updateActualInitHealth(float actualInitHealth)
    {
        this.actualInitHealth = actualInitHealth;
    }

    public float getActualInitHealth()
    {
        return actualInitHealth;
    }

    /// <summary>
    /// When actualInitHealth is 0, float division yields infinity or NaN rather than throwing.
    /// </summary>
    public float getHealthRatio()
    {
        return health / actualInitHealth;
    }

    public int getTeam()
    {
        return animalScript.getTeam();
    }

    public BloodType getBloodType()
    {
        return bloodType;
    }

    public IAnimal getAnimalScript()
    {
        return animalScript;
    }

    /// <summary>
    /// Run as a coroutine. After the wait, a ray is cast up to 50 units straight down onto
    /// groundLayers, and the pool is placed 0.1 above the hit. If gore is off or nothing is hit, no
    /// pool is shown.
    /// </summary>
    public IEnumerator showBloodPool(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (GameSettings.isGoreOn() &&
            Physics.Raycast(bloodPoolPosition.position, Vector3.down, out hit, 50f, groundLayers))
        {
            bloodPool.transform.position = hit.point + new Vector3(0f, 0.1f, 0f);
            bloodPool.SetActive(true);
        }
    }

    /// <summary>
    /// For a whole animal, the select circle and attached weapons are handled before the Destroy
    /// calls. Unity defers destruction to the end of the frame, so animalScript.animalInfo is still
    /// readable on the later lines.
    /// </summary>
    public virtual void processDeath()
    {
        if (!animalPart)
        {
            IAnimal.removeFromAnimalRegister(getAnimalScript());
            animalScript.hideSelectCircle();

            animalScript.rigidBodyControlScript.deactivateAttachedWeapons(animalScript.pathFindingScript
                .getMainScript().getDetachWeaponsArmorOnDeathFlag());
            Destroy(pathFinder);
            Destroy(teamMarking);
            Destroy(animalScript);
            Destroy(enemySearcher);
            // The info object's collider is removed explicitly before the info component itself is
            // destroyed.
            Destroy(animalScript.animalInfo.GetComponent<Collider>());
            Destroy(animalScript.animalInfo);
        }

        // Runs for parts and whole animals alike.
        processDeathExtra();
    }
}
