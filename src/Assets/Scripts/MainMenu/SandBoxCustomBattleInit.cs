/*
 * Sets up a custom sandbox battle across a scene load: a caller stores the map path, victory key
 * and tutorial text in static fields through INIT_CUSTOM_BATTLE, and initSandBoxCustomBattle later
 * consumes that one-shot request. With a request pending, it keeps the screen faded, and after 0.4
 * seconds plays start music, hides the editing menus, shifts the remaining buttons, shows any
 * tutorial text and loads the saved map; the fade-in starts at 0.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SandBoxCustomBattleInit : MonoBehaviour
{

    public GameObject player;
    public Animator phaderAnimator;
    public SandboxMainScript mainScript;
    public AudioClip battleStartMusic;
    public GameObject roboticPartsExtraMenu;
    public GameObject playerWepAnimPrefabs;
    public GameObject workshopWepAnimPrefabs;
    public GameObject animalsExtraMenu;
    public GameObject attachableWeaponsExtraMenu;
    public GameObject unitCreatorExtraMenu;
    public GameObject mainMenuButton;
    public GameObject settingsButton;
    public GameObject teamButton;
    public GameObject weaponsGroups;
    public GameObject buildingsGroups;
    public GameObject landscapeGroups;
    public GameObject groupsBackground;
    public GameObject groupsCloserOnLostFocus;
    public GameObject bigAnimalsGroups;
    public GameObject ancientAnimals;
    public GameObject alienAnimals;
    public GameObject undoButton;
    public GameObject redoButton;
    public GameObject infoButton;
    public GameObject infoPart;

    public GameObject clearPlayerUnitsButton;
    public GameObject groupsBackgroundCustomBattle;
    public GameObject groupsCloserOnLostFocusCustomBattle;
    public GameObject tutorialTextPopUp;

    public static readonly int CUSTOM_BATTLE_VICTORY_KEY_VALUE = 7;

    /// <summary>
    /// One-shot flag set by INIT_CUSTOM_BATTLE and cleared on the next initSandBoxCustomBattle
    /// call, so a later call without a new request runs a normal sandbox.
    /// </summary>
    private static bool INIT_CUSTOM_SANDBOX_BATTLE = false;
    /// <summary>
    /// Tells whether the last initSandBoxCustomBattle call consumed a request; read through
    /// IS_CUSTOM_BATTLE.
    /// </summary>
    private static bool IS_CUSTOM_SANDBOX_BATTLE = false;

    private static string SAND_BOX_MAP_LOCATION;
    private static string VICTORY_KEY;
    private static string TUTORIAL_TEXT;


    public void initSandBoxCustomBattle()
    {
        if (INIT_CUSTOM_SANDBOX_BATTLE)
        {
            INIT_CUSTOM_SANDBOX_BATTLE = false;
            IS_CUSTOM_SANDBOX_BATTLE = true;
            // Both coroutines start now, so the map loads at 0.4 seconds while the screen is still
            // faded and the fade-in begins 0.1 seconds later.
            this.phaderAnimator.Play("PhadedOut");
            this.StartCoroutine(this.initBattle(0.4f));

            this.StartCoroutine(this.phadeIn(0.5f));
        } else
        {
            IS_CUSTOM_SANDBOX_BATTLE = false;
        }
    }

    /// <summary>
    /// Records a win by writing CUSTOM_BATTLE_VICTORY_KEY_VALUE to PlayerPrefs under the key given
    /// to the last INIT_CUSTOM_BATTLE call.
    /// </summary>
    public static void processVictory()
    {
        PlayerPrefs.SetInt(VICTORY_KEY, CUSTOM_BATTLE_VICTORY_KEY_VALUE);
    }

    public static void INIT_CUSTOM_BATTLE(string mapLocation, string victoryKey, string tutorialText)
    {
        INIT_CUSTOM_SANDBOX_BATTLE = true;
        SAND_BOX_MAP_LOCATION = mapLocation;
        VICTORY_KEY = victoryKey;
        TUTORIAL_TEXT = tutorialText;
    }

    public static bool IS_CUSTOM_BATTLE()
    {
        return IS_CUSTOM_SANDBOX_BATTLE;
    }

    private IEnumerator initBattle(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AudioManager.addAudioJob(new AudioJob(this.battleStartMusic, new Vector3(0, 0, 0), 0.5f, 0));
        this.roboticPartsExtraMenu.SetActive(false);
        this.playerWepAnimPrefabs.SetActive(false);
        this.workshopWepAnimPrefabs.SetActive(false);
        this.animalsExtraMenu.SetActive(false);
        this.attachableWeaponsExtraMenu.SetActive(false);
        this.unitCreatorExtraMenu.SetActive(false);
        this.mainMenuButton.SetActive(false);
        this.settingsButton.SetActive(false);
        this.teamButton.SetActive(false);
        this.weaponsGroups.SetActive(false);
        this.buildingsGroups.SetActive(false);
        this.landscapeGroups.SetActive(false);
        this.groupsBackground.SetActive(false);
        this.groupsCloserOnLostFocus.SetActive(false);
        this.bigAnimalsGroups.SetActive(false);
        this.ancientAnimals.SetActive(false);
        this.alienAnimals.SetActive(false);
        // Moves undo, redo and info each into the next button's place, info ending where the now
        // hidden settings button was; the order matters, since each position is read before it is
        // overwritten.
        this.undoButton.transform.position = this.redoButton.transform.position;
        this.redoButton.transform.position = this.infoButton.transform.position;
        this.infoButton.transform.position = this.settingsButton.transform.position;
        this.infoPart.transform.localPosition = this.infoPart.transform.localPosition + new Vector3(106, 0f, 0f);
        this.clearPlayerUnitsButton.SetActive(true);
        this.groupsBackgroundCustomBattle.SetActive(true);
        this.groupsCloserOnLostFocusCustomBattle.SetActive(true);
        // An empty tutorial string leaves the pop-up as it was; otherwise the text goes into the
        // Content/MaxBackImage/Text child.
        if (TUTORIAL_TEXT != "")
        {
            this.tutorialTextPopUp.SetActive(true);
            this.tutorialTextPopUp.transform.Find("Content").Find("MaxBackImage").Find("Text").GetComponent<Text>().text = TUTORIAL_TEXT;
        }
        this.loadMap();
    }

    private IEnumerator phadeIn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.phaderAnimator.Play("PhadeIn0_25");
    }

    /// <summary>
    /// Deserializes the map from the stored path, passes it to restoreSavedMap, then clears the
    /// history before saving map and history together.
    /// </summary>
    private void loadMap()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file = File.Open(SAND_BOX_MAP_LOCATION, FileMode.Open);
        SandBoxMap sandBoxMap = (SandBoxMap)formatter.Deserialize(file);
        file.Close();
        this.mainScript.restoreSavedMap(sandBoxMap, true);
        this.mainScript.clearHistory();
        this.mainScript.saveMapAndHistory();
    }
}
