/*
 * On press, blocks all buttons, starts a quarter-second fade-out and plays a click, then loads the
 * MainMenu scene asynchronously once the fade has had 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SandBoxExitButton : MonoBehaviour, IPointerDownHandler
{

    public ButtonPingAtCam buttonPingAtCam;
    public GameObject confirmPopUp;
    public GameObject mainMenuPart;
    public GameObject blockerForAllButton;
    public Animator phaderAnimator;

    public void OnPointerDown(PointerEventData eventData)
    {
        // The blocker stays active, so no further presses get through during the wait before the
        // scene changes.
        this.blockerForAllButton.SetActive(true);
        this.phaderAnimator.Play("PhadeOut0_25");
        this.StartCoroutine(this.moveToMainMenu(0.25f));
        this.buttonPingAtCam.playClickSound();
    }

    private IEnumerator moveToMainMenu(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SceneManager.LoadSceneAsync("MainMenu");
    }
}
