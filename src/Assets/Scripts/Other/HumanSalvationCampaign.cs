/*
 * Locks campaign map buttons whose preceding map has not been won, and records an achievement once
 * the last map is won. On every enable it reads PlayerPrefs keys HumanSalvation1 to
 * HumanSalvation12. When key N is missing or differs from
 * SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE, the button for map N+1 stops taking
 * clicks and plays its deactivated animation. Key HumanSalvation13 has no button; it leads to
 * SteamMaster.setAchievement when that map is won and the achievement is not yet set.
 */
using UnityEngine;
using UnityEngine.UI;

public class HumanSalvationCampaign : MonoBehaviour
{
    /// <summary>
    /// The same string is passed to both the status query and the set call, so changing it affects
    /// both.
    /// </summary>
    private static string ACHIEVEMENT_KEY = "HUMAN_SALVATION";

    /// <summary>
    /// These are the buttons for maps 2 to 13, and map 1 has none. Each needs both an Image and an
    /// Animator, because locking fetches both with GetComponent.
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
    public Transform map13Button;

    /// <summary>
    /// This runs on every enable, so the locks are rechecked each time the menu opens. No branch
    /// sets raycastTarget back to true.
    /// </summary>
    private void OnEnable()
    {
        // A missing key counts as not won, and HasKey is tested first. Each check depends only on
        // the preceding map. For example, with HumanSalvation1 absent and HumanSalvation2 won, map
        // 2 is locked while map 3 stays open.
        if (!PlayerPrefs.HasKey("HumanSalvation1") ||
            PlayerPrefs.GetInt("HumanSalvation1") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            // With raycastTarget off, the Image ignores pointer events, so the button's pointer
            // handlers no longer fire.
            map2Button.GetComponent<Image>().raycastTarget = false;
            map2Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation2") ||
            PlayerPrefs.GetInt("HumanSalvation2") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map3Button.GetComponent<Image>().raycastTarget = false;
            map3Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation3") ||
            PlayerPrefs.GetInt("HumanSalvation3") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map4Button.GetComponent<Image>().raycastTarget = false;
            map4Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation4") ||
            PlayerPrefs.GetInt("HumanSalvation4") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map5Button.GetComponent<Image>().raycastTarget = false;
            map5Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation5") ||
            PlayerPrefs.GetInt("HumanSalvation5") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map6Button.GetComponent<Image>().raycastTarget = false;
            map6Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation6") ||
            PlayerPrefs.GetInt("HumanSalvation6") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map7Button.GetComponent<Image>().raycastTarget = false;
            map7Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation7") ||
            PlayerPrefs.GetInt("HumanSalvation7") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map8Button.GetComponent<Image>().raycastTarget = false;
            map8Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation8") ||
            PlayerPrefs.GetInt("HumanSalvation8") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map9Button.GetComponent<Image>().raycastTarget = false;
            map9Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation9") ||
            PlayerPrefs.GetInt("HumanSalvation9") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map10Button.GetComponent<Image>().raycastTarget = false;
            map10Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation10") ||
            PlayerPrefs.GetInt("HumanSalvation10") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map11Button.GetComponent<Image>().raycastTarget = false;
            map11Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        if (!PlayerPrefs.HasKey("HumanSalvation11") ||
            PlayerPrefs.GetInt("HumanSalvation11") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map12Button.GetComponent<Image>().raycastTarget = false;
            map12Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        // This is the last lock: map 13 opens only after map 12 is won.
        if (!PlayerPrefs.HasKey("HumanSalvation12") ||
            PlayerPrefs.GetInt("HumanSalvation12") != SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE)
        {
            map13Button.GetComponent<Image>().raycastTarget = false;
            map13Button.GetComponent<Animator>().Play("ButtonDeactivated");
        }
        // Checking the status first means setAchievement is not called again on later enables once
        // the achievement is set.
        if (PlayerPrefs.HasKey("HumanSalvation13") &&
            PlayerPrefs.GetInt("HumanSalvation13") == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE &&
            !SteamMaster.getAchievementStatus(ACHIEVEMENT_KEY) )
        {
            SteamMaster.setAchievement(ACHIEVEMENT_KEY);
        }
    }
}
