/*
 * Sets the static sandbox flag capturedTheFlag when a collider carrying an IAnimalInfo of team 1
 * enters this trigger.
 */
using UnityEngine;

public class CaptureTheFlag : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        IAnimalInfo animalInfo = other.GetComponent<IAnimalInfo>();
        if(animalInfo != null)
        {
            if(animalInfo.getTeam() == 1)
            {
                SandboxVictoryChecker.capturedTheFlag = true; 
            }
        }
    }
}
