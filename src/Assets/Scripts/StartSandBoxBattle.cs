/*
 * Moves the sandbox from editing into a running battle. startBattle resets the maze score and coin
 * and sends FPSMaze battles straight to startFPSMazeBattle. For other battle types it checks in
 * turn that the player has an army, that enemies remain when the win condition is 1, and that a
 * capture flag exists when it is 2; it shows a pop-up and stops at the first check that fails.
 * Once past the checks it sets the shared battle flag and start time, saves the map, hides the
 * menu and enables blocks and weapons. Two chained coroutines then set up the landscape and, about
 * 0.2 seconds after the call, turn on the AI of every registered animal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartSandBoxBattle : MonoBehaviour
{
    public SandboxMainScript mainScript;
    public Animator mainMenuAnimator;
    public GameObject buildingBlockItems;
    public GameObject weaponItems;
    public GameObject victoryChecker;
    public UnitPlacer unitPlacer;
    public UnitSelector unitSelector;
    public LandscapeMapManager landscapeManager;
    public CursorScript cursorScript;
    public GameObject needAtLeastTwoArmiesPopUp;
    public GameObject playerNeedsAnArmyPopUp;
    public GameObject needACaptureFlagPopUp;
    public SandboxBattleCountdown countDown;
    public GameObject victoryTimer;
    public GameObject defeatTimer;
    /// <summary>
    /// Static, so it is shared and readable from other classes; it holds Time.timeSinceLevelLoad at
    /// the moment a battle starts.
    /// </summary>
    public static float battleStartTime;
    public HotKeysScript HotKeysScript;

    public void startBattle () {
        // Reset before the battle-type check, so both the maze path and the standard path begin
        // with zero score and coin.
        FPSMazeBattleManage.Instance.SetScore(0);
        FPSMazeBattleManage.Instance.SetMazeCoin(0);
        if( GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze ){
            startFPSMazeBattle();
            return ;
        }

        // Each failed check shows its pop-up and returns before any battle state changes, so the
        // player can correct the map and press start again.
        if (!SandboxVictoryChecker.playerHasAnArmy()) {
            playerNeedsAnArmyPopUp.SetActive(true);
            return;
        }

        if (SandboxVictoryChecker.enemyArmiesDefeated() && mainScript.getWinCondition() == 1) {
            needAtLeastTwoArmiesPopUp.SetActive(true);
            return;
        }

        if (!thereIsACaptureFlag() && mainScript.getWinCondition() == 2) {
            needACaptureFlagPopUp.SetActive(true);
            return;
        }

        // Set only after every check has passed.
        SandboxMainScript.BATTLE_IN_PROGRESS = true;
        battleStartTime = Time.timeSinceLevelLoad;

        // Only limits below 100000 show a timer: a win time of 300 activates victoryTimer, while
        // 100000 or more leaves it hidden.
        if (mainScript.getWinAfterTime() < 100000) {
            victoryTimer.SetActive(true);
        }

        if (mainScript.getLoseAfterTime() < 100000) {
            defeatTimer.SetActive(true);
        }

        mainScript.saveMap();
        unitSelector.enabled = true;
        unitPlacer.hideUnitHighlight();
        mainMenuAnimator.Play("MenuMoveOut");
        victoryChecker.SetActive(true);
        cursorScript.updateCursorState();

        foreach (Transform transform in buildingBlockItems.transform) {
            // Only direct children are visited, and each one needs a BuildingBlock component;
            // otherwise block is null and enableBlock throws.
            BuildingBlock block = transform.GetComponent<BuildingBlock>();
            block.enableBlock();
        }

        foreach (Transform transform in weaponItems.transform) {
            IWeapon weapon = transform.GetComponent<IWeapon>();
            weapon.enableWeapon();
        }

        // AI is switched on from a later coroutine, so animals start acting only after the
        // landscape has been set up.
        StartCoroutine(setUpLandscapeAndEnableAnimalAI(0.1f));
    }

    public void startFPSMazeBattle () {
        SandboxMainScript.BATTLE_IN_PROGRESS = true;
        battleStartTime = Time.timeSinceLevelLoad;

        if (mainScript.getWinAfterTime () < 100000) {
            victoryTimer.SetActive (true);
        }

        if (mainScript.getLoseAfterTime () < 100000) {
            defeatTimer.SetActive (true);
        }

        mainScript.saveMap ();
        unitSelector.enabled = true;
        unitPlacer.hideUnitHighlight ();
        mainMenuAnimator.Play ("MenuMoveOut");
        victoryChecker.SetActive (true);
        cursorScript.updateCursorState ();

        foreach (Transform transform in buildingBlockItems.transform) {
            BuildingBlock block = transform.GetComponent<BuildingBlock> ();
            block.enableBlock ();
        }

        foreach (Transform transform in weaponItems.transform) {
            IWeapon weapon = transform.GetComponent<IWeapon> ();
            weapon.enableWeapon ();
        }

        StartCoroutine (this.setUpLandscapeAndEnableAnimalAI (0.1f));


        bool isLayerBattle = GameTmpDataManager.GetInstance ().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.LayerBattle;
        bool isStandardBattle = GameTmpDataManager.GetInstance ().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze;

        // The countdown appears only when the feature flag is on and the battle is a layer or maze
        // type, or is not a custom battle.
        countDown.gameObject.SetActive (SandboxVictoryChecker.CountdownFeature && (isLayerBattle || isStandardBattle || !SandBoxCustomBattleInit.IS_CUSTOM_BATTLE()));

        // The maze path also forces the animal HP display on.
        this.HotKeysScript.showAnimalHPForce (true);
    }

    private IEnumerator setUpLandscapeAndEnableAnimalAI(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        landscapeManager.startBattle();
        // Started from here rather than alongside the first coroutine, so its 0.1 s wait begins
        // only after landscapeManager.startBattle returns.
        StartCoroutine(enableAnimalAI(0.1f));
    }

    private IEnumerator enableAnimalAI(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        foreach (IAnimal animal in IAnimal.getAnimalRegister()) {
            animal.turnOnAI();
        }
    }

    private bool thereIsACaptureFlag () {
        bool result = false;
        foreach (Transform child in buildingBlockItems.transform) {
            // Matches by a case-sensitive substring of the object name, among direct children
            // only; the first match ends the search.
            if (child.name.Contains("CaptureFlag")) {
                result = true;
                break;
            }
        }

        return result;
    }
}
