/*
 * Reopens the submenu the player launched a battle from when the main menu comes back. Launchers
 * write the static menuToShowOnReturn before loading the Sandbox scene, and a static field keeps
 * its value across the scene change. showOnReturnMenu activates the matching menu object and then
 * resets the value to NONE.
 */
using UnityEngine;

public class OnReturnToMainMenuScript : MonoBehaviour
{
    public enum MENU_TO_SHOW {NONE, COMMUNITY_BATTLES, USER_BATTLES, TUTORIAL_CAMPAIGN, HUMAN_SALVATION_CAMPAIGN, RISE_OF_THE_APES_CAMPAIGN, FPS_MAPS, FANTASTIC_BEASTS, DEAD_RISING};
    public GameObject customBattlesMenu;
    public GameObject communityBattlesMenu;
    public GameObject tutorialCampaign;
    public GameObject humanSalvationCampaign;
    public GameObject riseOfTheApesCampaign;
    public GameObject fpsMapsCampaign;
    public GameObject fantasticBeastsCampaign;
    public GameObject deadRisingCampaign;
    /// <summary>
    /// This is shared by every instance and survives scene loads. NONE, or a value with no branch
    /// below, leaves every menu inactive.
    /// </summary>
    public static MENU_TO_SHOW menuToShowOnReturn;

    /// <summary>
    /// The branch order does not matter, since each value matches at most one branch.
    /// </summary>
    public void showOnReturnMenu()
    {
        if(menuToShowOnReturn == MENU_TO_SHOW.USER_BATTLES)
        {
            customBattlesMenu.SetActive(true);
        }else if(menuToShowOnReturn == MENU_TO_SHOW.COMMUNITY_BATTLES)
        {
            communityBattlesMenu.SetActive(true);
        } else if(menuToShowOnReturn == MENU_TO_SHOW.TUTORIAL_CAMPAIGN)
        {
            tutorialCampaign.SetActive(true);
        }
        else if(menuToShowOnReturn == MENU_TO_SHOW.HUMAN_SALVATION_CAMPAIGN)
        {
            humanSalvationCampaign.SetActive(true);
        }
        else if(menuToShowOnReturn == MENU_TO_SHOW.RISE_OF_THE_APES_CAMPAIGN)
        {
            riseOfTheApesCampaign.SetActive(true);
        }
        else if(menuToShowOnReturn == MENU_TO_SHOW.FPS_MAPS)
        {
            fpsMapsCampaign.SetActive(true);
        }
        else if (menuToShowOnReturn == MENU_TO_SHOW.FANTASTIC_BEASTS)
        {
            fantasticBeastsCampaign.SetActive(true);
        }
        else if (menuToShowOnReturn == MENU_TO_SHOW.DEAD_RISING)
        {
            deadRisingCampaign.SetActive(true);
        }
        // The reset runs whichever branch was taken, so one launch reopens its menu at most once.
        menuToShowOnReturn = MENU_TO_SHOW.NONE;
    }
}
