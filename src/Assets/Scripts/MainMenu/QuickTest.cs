/*
 * Logs, each time it is enabled, a separator line and then the team, health values, detection
 * range and default idle state of every registered animal.
 */
using UnityEngine;

public class QuickTest : MonoBehaviour
{
    void OnEnable()
    {
        foreach (IAnimal animal in IAnimal.getAnimalRegister())
        {
            Debug.Log("===================================================================================");
            Debug.Log("Team: " + animal.getTeam());
            Debug.Log("Init Health: " + animal.getDamageProcessor().getDefaultInitHealth());
            Debug.Log("Health: " + animal.getDamageProcessor().getHealth());
            Debug.Log("Detection Range: " + animal.enemySearcher.getDetectionRange());
            Debug.Log("Default Idle State: " + animal.defaultIdleState);
        }
    }
}
