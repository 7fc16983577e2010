/*
 * Every 0.1 seconds of level time, enables the box collider while the selected team is 1 and
 * disables it for any other team.
 */
using UnityEngine;

public class UnitPlacementBlocker : MonoBehaviour
{
    public SandboxMainScript mainScript;
    public BoxCollider boxCollider;
    float nextTimeToCheck;

    
    void Update()
    {
        if (Time.timeSinceLevelLoad > nextTimeToCheck)
        {
            nextTimeToCheck = Time.timeSinceLevelLoad + 0.1f;
            if (mainScript.getSelectedTeam() == 1)
            {
                boxCollider.enabled = true;
            }
            else
            {
                boxCollider.enabled = false;
            }
        }
    }
}
