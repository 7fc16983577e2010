/*
 * Adjusts one animal's AI and stats from outside. Callers set an AI mode, a detection range and
 * health and damage multipliers, while FixedUpdate runs a throttled patrol check. The IAnimal and
 * AnimDamageOverride on the same GameObject are fetched in Start, or earlier through forceInit.
 * The setters use them directly, so they need one of those two to have run first. In mode 2 the
 * animal is kept near the position captured by setAIMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimalPropsOverride : MonoBehaviour
{
    private bool aiProcessingActive = true;
    /// <summary>
    /// Defaults to 1. Only mode 2 changes what processAI does.
    /// </summary>
    private int AIOverride = 1;

    private IAnimal animal;
    private AnimDamageOverride animalDamageOverride;
    private float maxDetectionRange = 100;
    private Vector3 initPosition;

    private float HPMultiplier = 1;
    private float damageMultiplier = 1;
    private float scale = 1;

    private float nextTimeToProcessAI;

    void Start()
    {
        // A random start offset of 0 to 2 seconds means animals created together do not all run
        // their check on the same step.
        nextTimeToProcessAI = Time.timeSinceLevelLoad + Random.Range(0f, 2f);
        animal = GetComponent<IAnimal>();
        animalDamageOverride = GetComponent<AnimDamageOverride>();
    }

    void FixedUpdate()
    {
        processAI();
    }

    private void processAI()
    {
        if (aiProcessingActive && Time.timeSinceLevelLoad > nextTimeToProcessAI)
        {
            // After the first check, the AI runs once per second of level time, even though
            // FixedUpdate calls this on every physics step.
            nextTimeToProcessAI = Time.timeSinceLevelLoad + 1;
            if (animal == null || animal.enemySearcher == null)
            {
                // Removes only this component, not the animal, once the animal or its enemy
                // searcher is gone.
                Destroy(this);
                return;
            }
            if (AIOverride == 2)
            {
                // Strict patrol applies when the animal is more than 2 units from home on the
                // ground plane and is not already heading back. It then returns home if no enemy
                // is known or the closest enemy is beyond detection range plus 4. With a range of
                // 10, an enemy 15 away sends it home, but one 13 away does not.
                if (Util.getDistance2D(initPosition, animal.animalInfo.transform.position) > 2 && animal.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
                {
                    if (animal.enemySearcher.getClosestEnemy() == null || Util.getDistance2D(animal.enemySearcher.getClosestEnemy().transform.position, animal.enemySearcher.transform.position) > animal.enemySearcher.getDetectionRange() + 4)
                    {
                        animal.forceAnimalToWalkToDestination(initPosition);
                        return;
                    }
                }
                // This is reached when the return branch did not fire. An animal already walking
                // home turns to attack any closest enemy.
                if (animal.getCurrentAIMode() == AIMode.FORCE_WALK_TO_DESTINATION && animal.enemySearcher.getClosestEnemy() != null)
                {
                    animal.forceAnimalToAttackChosenEnemy(animal.enemySearcher.getClosestEnemy());
                }
            }
        }
    }

    public void forceInit()
    {
        animal = gameObject.GetComponent<IAnimal>();
        animalDamageOverride = gameObject.GetComponent<AnimDamageOverride>();
    }

    //0 = normal, 1 = do not chase, 2 = strict patrol
    public void setAIMode(int aiOverride)
    {
        AIOverride = aiOverride;
        // Values other than 0, 1 and 2 leave the idle state as it was, but they are still stored
        // and still set the home position.
        if (aiOverride == 0)
        {
            animal.defaultIdleState = AIMode.ENEMY_SEARCH;
        }
        else if (aiOverride == 1)
        {
            animal.defaultIdleState = AIMode.IDLE;
        }
        else if (aiOverride == 2)
        {
            animal.defaultIdleState = AIMode.IDLE;
        }

        // The home position for mode 2 is taken now, so it is wherever the animal stands when the
        // mode is set.
        initPosition = animal.animalInfo.transform.position;
    }

    public int getAIOverride()
    {
        return AIOverride;
    }

    public void disableAIProcessing()
    {
        // Nothing in this class sets the flag back to true, so the stop lasts for the component's
        // lifetime.
        aiProcessingActive = false;
    }

    public void setMaxDetectionRange(float range)
    {
        maxDetectionRange = range;
        animal.enemySearcher.setDetectionRange(maxDetectionRange);
    }

    public float getMaxDetectionRange()
    {
        return maxDetectionRange;
    }

    public void setHPMultiplier(float multiplier)
    {
        HPMultiplier = multiplier;
        // The new health lands 0.1 seconds later. It is scaled from the default initial health,
        // not the current health: a default of 200 with multiplier 1.5 sets both health values to
        // 300.
        StartCoroutine(updateHealth(0.1f));
    }

    public IEnumerator updateHealth(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        animal.getDamageProcessor().updateHealth(animal.getDamageProcessor().getDefaultInitHealth() * HPMultiplier);
        animal.getDamageProcessor().updateActualInitHealth(animal.getDamageProcessor().getDefaultInitHealth() * HPMultiplier);
    }

    public float getHPMultiplier()
    {
        return HPMultiplier;
    }

    public void setDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
        animalDamageOverride.applyDamageMultiplier(multiplier);
    }

    public float getDamageMultiplier()
    {
        return damageMultiplier;
    }

    public void setScale(float newScale)
    {
        // The value is only stored; nothing here resizes the animal.
        scale = newScale;
    }

    public float getScale()
    {
        return scale;
    }
}
