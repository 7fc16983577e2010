/*
 * Shows at most one team colour marker. Every marker is hidden first; then, if team colours are
 * switched on, teams 2 to 7 show red, green, violet, yellow, orange and dark blue, and any other
 * team number shows none.
 */
using UnityEngine;

public class TeamColourSetter : MonoBehaviour
{
	public GameObject red;
	public GameObject green;
	public GameObject violet;
	public GameObject yellow;
	public GameObject orange;
	public GameObject darkBlue;

	public void setTeamColour(int team){
		red.SetActive(false);
		green.SetActive(false);
		violet.SetActive(false);
		yellow.SetActive(false);
		orange.SetActive(false);
		darkBlue.SetActive(false);
		if(HotKeysScript.showTeamColours){
			if(team == 2){
				red.SetActive(true);
			}
			if(team == 3){
				green.SetActive(true);
			}
			if(team == 4){
				violet.SetActive(true);
			}
			if(team == 5){
				yellow.SetActive(true);
			}
			if(team == 6){
				orange.SetActive(true);
			}
			if(team == 7){
				darkBlue.SetActive(true);
			}
		}
	}
}
