/*
 * Clicking removes every registered animal on this team and every weapon under the weapons
 * transform with the same team. The animal register is replaced with the survivors, then the team
 * stats are refreshed and the map and undo history saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TeamClear : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public SandboxMainScript mainScript;
    public Transform weapons;
    public int team;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A new list is built rather than removing from the register while it is being looped
        // over.
        List<IAnimal> animals = new List<IAnimal>();
        //get all the animal games objects
        foreach (IAnimal animal in IAnimal.getAnimalRegister())
        {
            if (animal.getTeam() != team)
            {
                animals.Add(animal);
            }
            else
            {
                // Destroy is deferred to the end of the frame, so the object still exists while
                // the register is swapped below.
                Destroy(animal.gameObject);
            }
        }

        IAnimal.setAnimalRegister(animals);

        //do the weapons last to prevent errors.
        foreach (Transform child in weapons)
        {
            // Each direct child of weapons is expected to carry an IWeapon component.
            if (child.GetComponent<IWeapon>().getTeam() == team)
            {
                Destroy(child.gameObject);
            }
        }

        mainScript.updateTeamStats(0.02F);

        // Saving after the clear makes the removal an undoable step.
        mainScript.saveMapAndHistory();

        buttonPingAtCam.playClickSound();
    }
}
