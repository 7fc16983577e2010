/*
 * Each time the campaign menu is enabled, locks every map button whose preceding map has no
 * victory record in PlayerPrefs. It grants the Steam achievement once the fourth map is won. A map
 * counts as won only when its COMMANDO_BO key exists and equals
 * SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandoBoCompaign : MonoBehaviour
{
    public Transform map2Button;
    public Transform map3Button;
    public Transform map4Button;

    private static string ACHIEVEMENT_KEY = "ADVENTURES_OF_COMMANDO_BO";

    private void OnEnable()
    {
        if (!PlayerPrefs.HasKey("COMMANDO_BO1") || PlayerPrefs.GetInt("COMMANDO_BO1") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            // A locked button stops receiving clicks and plays its ButtonDeactivated animation
            // state; nothing here unlocks it again.
            map2Button.GetComponent<Image>().raycastTarget = false;
            map2Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }

        if (!PlayerPrefs.HasKey("COMMANDO_BO2") || PlayerPrefs.GetInt("COMMANDO_BO2") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map3Button.GetComponent<Image>().raycastTarget = false;
            map3Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }

        if (!PlayerPrefs.HasKey("COMMANDO_BO3") || PlayerPrefs.GetInt("COMMANDO_BO3") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map4Button.GetComponent<Image>().raycastTarget = false;
            map4Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        
        if (PlayerPrefs.HasKey("COMMANDO_BO4") && PlayerPrefs.GetInt("COMMANDO_BO4") == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            // Checking the status first means setAchievement is only called while the achievement
            // is still unset.
            if (!SteamMaster.getAchievementStatus(ACHIEVEMENT_KEY))
            {
                SteamMaster.setAchievement(ACHIEVEMENT_KEY);
            }
        }
    }
}
