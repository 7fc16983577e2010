/*
 * Pressing the button picks its team: it closes the team list, copies its label onto the main team
 * button and tells the main script to use and show stats for that team.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TeamSelectButton : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public int team;
    public GameObject teamSelectPart;
    public SandboxMainScript mainScript;
    public Text teamButtonText;
    public Text teamText;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        buttonPingAtCam.playClickSound();
        selectTeam();
    }

    public void selectTeam()
    {
        // selectTeam is public, so the team can also be picked without a click sound.
        teamSelectPart.SetActive(false);
        teamButtonText.text = teamText.text;
        mainScript.setSelectedTeam(team);
        mainScript.updateTeamStats();
    }
}
