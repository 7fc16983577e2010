/*
 * Gives campaign menus two helpers: mapWon counts a PlayerPrefs key as won only if it exists and
 * equals the victory value, and deactivateButton blocks a button's clicks and greys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ICampaign : MonoBehaviour
{
    public bool mapWon(string mapKey)
    {
        return PlayerPrefs.HasKey(mapKey) && PlayerPrefs.GetInt(mapKey) == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }
    public void deactivateButton(Transform button)
    {
        button.GetComponent<Image>().raycastTarget = false;
        button.GetComponent<Animator>().Play("ButtonDeactivated");
    }
}
