/*
 * On press, plays the click and turns on a blocker over all buttons. It starts a 0.25 s fade-out,
 * and after that delay shows the loading screen and loads the scene named in sceneToLoad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoveToScene : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;
    public String sceneToLoad;
    public GameObject blockerForAllButton;
    public GameObject loadingScreen;
    public Animator phaderAnimator;

    public void OnPointerDown(PointerEventData eventData)
    {

        AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
        this.blockerForAllButton.SetActive(true);
        this.phaderAnimator.Play("PhadeOut0_25");
        // The load waits in a coroutine so the fade can play first; the loading screen is turned
        // on just before LoadScene is called.
        StartCoroutine(this.moveToScene(0.25f));
    }

    IEnumerator moveToScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.loadingScreen.SetActive(true);
        SceneManager.LoadScene(this.sceneToLoad);
    }
}
