/*
 * Starts a battle on a map the user saved. On press it sets the return menu to the user battles
 * list and passes a path under the persistent data folder with empty victory key and tutorial
 * text. It then fades and loads the Sandbox scene asynchronously after a quarter second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class InitiateSandBoxCustomBattle : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;
    public GameObject blockerForAllButton;
    public GameObject loadingScreen;
    public Animator phaderAnimator;
    public Text text;

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
        OnReturnToMainMenuScript.menuToShowOnReturn = OnReturnToMainMenuScript.MENU_TO_SHOW.USER_BATTLES;
        // The path is the prefix joined to the label's text; for example, prefix P and label
        // Desert give persistentDataPath/PDesert.
        SandBoxCustomBattleInit.INIT_CUSTOM_BATTLE(Application.persistentDataPath + "/" + SandBoxMapPersister.MAP_PREFIX + text.text, "", "");
        blockerForAllButton.SetActive(true);
        phaderAnimator.Play("PhadeOut0_25");
        StartCoroutine(moveToScene(0.25f));
    }

    private IEnumerator moveToScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        loadingScreen.SetActive(true);
        // This load is asynchronous, while the campaign launcher loads the same scene
        // synchronously.
        SceneManager.LoadSceneAsync("Sandbox");
    }
}
