/*
 * Sets up the main menu scene. Start accesses the SaveManager singleton, applies the stored global
 * and menu-music volumes, and snaps the fader to its faded-out state. It also shows the challenge
 * panel when GameTmpDataManager's SandboxBattleTypeToMainScene equals FPSMaze. startMainMenu then
 * shows the on-return menu, fades in, starts the music and turns mainPart back on a quarter second
 * later. Small coroutines wrap these delayed actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlasts scene reloads for the life of the process; startMainMenu only
    /// ever sets it to true.
    /// </summary>
    public static bool alreadyStartedTheGame = false;
    public GameObject mainPart;
    public GameObject challengePart;
    public Animator phaderAnimator;
    public AudioSource music;
    public OnReturnToMainMenuScript onReturnToMainMenuScript;


    void Start()
    {
        // The reference is discarded; only the access to SaveManager.Instance matters here.
        SaveManager _ = SaveManager.Instance;
        // Both volumes come from GameSettings, so values saved by the volume options are applied
        // each time the menu loads.
        AudioListener.volume = GameSettings.getGlobalVolume();
        this.music.volume = GameSettings.getMainMenuMusicVolume();
        phaderAnimator.Play("PhadedOut");
        if (GameTmpDataManager.GetInstance().SandboxBattleTypeToMainScene == GameTmpDataManager.SandboxBattleType.FPSMaze)
        {
            challengePart.gameObject.SetActive(true);
        }
    }

    public void startMainMenu()
    {
        Debug.Log("Loading Main Menu");


        // mainPart is hidden here and enabled again 0.25 s later, so it goes through a fresh
        // activation rather than staying on.
        this.mainPart.SetActive(false);
        this.onReturnToMainMenuScript.showOnReturnMenu();
        if (!alreadyStartedTheGame)
        {
            alreadyStartedTheGame = true;
        }
        this.phaderAnimator.Play("PhadeIn0_5");
        StartCoroutine(this.playMusic(0f));

        StartCoroutine(this.enable(0.25f, this.mainPart));

    }

    IEnumerator disable(float waitTime, GameObject obiekt)
    {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(false);
    }

    IEnumerator enable(float waitTime, GameObject obiekt)
    {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(true);
    }


    IEnumerator phadeIn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        phaderAnimator.Play("PhadeIn0_5");
    }
    IEnumerator playMusic(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.music.Play();
    }
}
