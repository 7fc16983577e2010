/*
 * Starts a campaign battle when its UI element is pressed. It records which menu to reopen on
 * return and hands SandBoxCustomBattleInit a map path under streaming assets, the victory key and
 * any tutorial text. It then blocks other buttons, fades out and loads the Sandbox scene
 * synchronously after a quarter second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InitiateSandBoxCampaignBattle : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;
    public GameObject blockerForAllButton;
    public GameObject loadingScreen;
    public Animator phaderAnimator;

    public OnReturnToMainMenuScript.MENU_TO_SHOW menuToShowOnReturn;

    public string mapName;
    public string victoryKey;

    /// <summary>
    /// Stays empty unless setTutorialText runs before the press, because it is read only inside
    /// OnPointerDown.
    /// </summary>
    private string tutorialText = "";

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
        OnReturnToMainMenuScript.menuToShowOnReturn = menuToShowOnReturn;
        SandBoxCustomBattleInit.INIT_CUSTOM_BATTLE(Application.streamingAssetsPath + "/" + mapName, victoryKey, tutorialText);
        // Raising the blocker stops a second press from starting another launch while the fade
        // plays.
        blockerForAllButton.SetActive(true);
        phaderAnimator.Play("PhadeOut0_25");
        // The coroutine delays the scene swap so the fade can play first.
        StartCoroutine(moveToScene(0.25f));
    }

    public void setTutorialText(string text) {
        this.tutorialText = text;
    }

    private IEnumerator moveToScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        loadingScreen.SetActive(true);
        SceneManager.LoadScene("Sandbox");
    }
}
