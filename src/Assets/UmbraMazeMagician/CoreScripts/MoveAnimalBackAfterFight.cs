using UnityEngine;



public class MoveAnimalBackAfterFight : MonoBehaviour
{
    // Script that makes an animal to run to the goal state if it enters the battle and then it stops fighting/escaping and goes to the back position
    // Attach this script to any animal to make it return to the desired destination after fighting and escaping.

    // Variables to be set in the prefab of the animal
    public IAnimal animalScript;  // this script needs to be attached to the animal, pass the script in here
    public EnemySearcher enemySearcher; // the enemySearcher of the animal
    public Transform backPosition; //  a (possibly empty) to which the animal will run to

    /// <summary>
    /// Remembers whether an enemy was seen on an earlier frame, so the run back to backPosition is
    /// ordered once, when the battle ends, rather than on every frame without an enemy.
    /// </summary>
    private bool inBattle;



    private void Start()
    {
        inBattle = false;
    }



    private void Update()
    {
        // Check if the battle has ended and the animal leave the battle to `backPosition` 
        if (inBattle)
        {
            if (enemySearcher.getClosestEnemy() == null)
            {
                animalScript.forceAnimalToRunToDestination(backPosition.position);
                inBattle = false;
            }
        }
        else
        {
            if (enemySearcher.getClosestEnemy() != null)
            {
                // A forced run that is still in progress is stopped so the animal is free to
                // fight.
                inBattle = true;

                // if there is an ongoing `forceAnimalToRunToDestination` action this instruction stop it first (so that the animal can go to fight and then back)
                if (animalScript.getCurrentAIMode() == AIMode.FORCE_RUN_TO_DESTINATION)
                    animalScript.forceStop();
            }
        }
    }
}
