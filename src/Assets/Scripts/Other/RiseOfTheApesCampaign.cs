/*
 * Locks Rise of the Apes map buttons whose preceding map is not won, and records the campaign
 * achievement. Each enable reads RISE_OF_THE_APES1 to RISE_OF_THE_APES11 from PlayerPrefs. A key
 * that is missing or unequal to SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE blocks
 * clicks on the next map's button and plays ButtonDeactivated on it. Key RISE_OF_THE_APES12
 * belongs to the final map; when it is won and SteamMaster reports the achievement unset, the
 * achievement is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiseOfTheApesCampaign : MonoBehaviour
{
    /// <summary>
    /// One string serves both the status check and the set call through SteamMaster.
    /// </summary>
    private static string ACHIEVEMENT_KEY = "RISE_OF_THE_APES";

    /// <summary>
    /// These are the buttons for maps 2 to 12, with no field for map 1. Each must carry an Image
    /// and an Animator, since locking reads both through GetComponent.
    /// </summary>
    public Transform map2Button;
    public Transform map3Button;
    public Transform map4Button;
    public Transform map5Button;
    public Transform map6Button;
    public Transform map7Button;
    public Transform map8Button;
    public Transform map9Button;
    public Transform map10Button;
    public Transform map11Button;
    public Transform map12Button;

    /// <summary>
    /// This repeats on every enable, and it only ever turns buttons off; nothing here turns
    /// raycastTarget back on.
    /// </summary>
    private void OnEnable()
    {
        // HasKey comes first, so an absent key means not won. For example, with RISE_OF_THE_APES1
        // missing, map 2 is locked.
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES1") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES1") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map2Button.GetComponent<Image>().raycastTarget = false;
            map2Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES2") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES2") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map3Button.GetComponent<Image>().raycastTarget = false;
            map3Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        // The checks are independent, so a button's lock depends only on the key of the map just
        // before it.
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES3") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES3") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map4Button.GetComponent<Image>().raycastTarget = false;
            map4Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES4") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES4") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map5Button.GetComponent<Image>().raycastTarget = false;
            map5Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES5") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES5") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map6Button.GetComponent<Image>().raycastTarget = false;
            map6Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES6") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES6") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map7Button.GetComponent<Image>().raycastTarget = false;
            map7Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES7") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES7") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map8Button.GetComponent<Image>().raycastTarget = false;
            map8Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES8") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES8") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map9Button.GetComponent<Image>().raycastTarget = false;
            map9Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES9") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES9") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map10Button.GetComponent<Image>().raycastTarget = false;
            map10Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES10") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES10") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map11Button.GetComponent<Image>().raycastTarget = false;
            map11Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        // This is the final lock: map 12 opens only after map 11 is won.
        if (!PlayerPrefs.HasKey("RISE_OF_THE_APES11") ||
            PlayerPrefs.GetInt("RISE_OF_THE_APES11") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map12Button.GetComponent<Image>().raycastTarget = false;
            map12Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        // The final map has no next button, so its win feeds only the achievement. The status
        // check avoids setting it again on every enable.
        if (PlayerPrefs.HasKey("RISE_OF_THE_APES12") &&
            PlayerPrefs.GetInt("RISE_OF_THE_APES12") == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE &&
            !SteamMaster.getAchievementStatus(ACHIEVEMENT_KEY))
        {
            SteamMaster.setAchievement(ACHIEVEMENT_KEY);
        }
    }
}
