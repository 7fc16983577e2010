/*
 * Locks the tutorial map buttons each time this menu is enabled. Button N+1 is made unclickable
 * and plays its ButtonDeactivated animation unless PlayerPrefs key TutorialMapN holds exactly
 * SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE. Map 1 is never locked here. Buttons are
 * only ever switched off in this method. If map 10 is also won, the tutorial-completed achievement
 * is granted through SteamMaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCampaign : MonoBehaviour
{
    public Transform map2Button;
    public Transform map3Button;
    public Transform map4Button;
    public Transform map5Button;
    public Transform map6Button;
    public Transform map7Button;
    public Transform map8Button;
    public Transform map9Button;
    public Transform map10Button;

    /// <summary>
    /// Achievement name passed to both SteamMaster calls.
    /// </summary>
    private static string TUTORIAL_COMPLETED_ACHIEVEMENT_KEY = "TUTORIAL_COMPLETED";

    private void OnEnable()
    {
        // Map 2 stays locked when the key is absent or holds any value other than the victory
        // value.
        if (!PlayerPrefs.HasKey("TutorialMap1") || PlayerPrefs.GetInt("TutorialMap1") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            // Turning off raycastTarget stops the button's Image from receiving clicks; the
            // animator state gives the locked look.
            map2Button.GetComponent<Image>().raycastTarget = false;
            map2Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap2") || PlayerPrefs.GetInt("TutorialMap2") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map3Button.GetComponent<Image>().raycastTarget = false;
            map3Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap3") || PlayerPrefs.GetInt("TutorialMap3") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map4Button.GetComponent<Image>().raycastTarget = false;
            map4Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap4") || PlayerPrefs.GetInt("TutorialMap4") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map5Button.GetComponent<Image>().raycastTarget = false;
            map5Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap5") || PlayerPrefs.GetInt("TutorialMap5") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map6Button.GetComponent<Image>().raycastTarget = false;
            map6Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap6") || PlayerPrefs.GetInt("TutorialMap6") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map7Button.GetComponent<Image>().raycastTarget = false;
            map7Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap7") || PlayerPrefs.GetInt("TutorialMap7") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map8Button.GetComponent<Image>().raycastTarget = false;
            map8Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap8") || PlayerPrefs.GetInt("TutorialMap8") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map9Button.GetComponent<Image>().raycastTarget = false;
            map9Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("TutorialMap9") || PlayerPrefs.GetInt("TutorialMap9") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map10Button.GetComponent<Image>().raycastTarget = false;
            map10Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        // Opposite test: map 10 must be present and won before the achievement is considered.
        if (PlayerPrefs.HasKey("TutorialMap10") && PlayerPrefs.GetInt("TutorialMap10") == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            // Status is checked first, so setAchievement runs only while the achievement is still
            // unset.
            if (!SteamMaster.getAchievementStatus(TUTORIAL_COMPLETED_ACHIEVEMENT_KEY))
            {
                SteamMaster.setAchievement(TUTORIAL_COMPLETED_ACHIEVEMENT_KEY);
            }
        }
    }
}
