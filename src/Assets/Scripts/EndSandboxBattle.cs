/*
 * Ends a sandbox battle. It clears the static battle flag, returns the camera to bird's-eye view
 * and disables unit selection; everything after that runs only when IsEnterSandboxBattle is false.
 * The FPS maze battle type unpauses, credits the consumed maze coins to the save and loads
 * MainMenu after 0.25 seconds. Every other type stays in the scene: it closes the victory and
 * defeat UI, brings the menu back, stops the landscape battle and restores the map.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndSandboxBattle : MonoBehaviour {

	public SandboxMainScript mainScript;
	public Animator mainMenuAnimator;
	public GameObject defeatPopUp;
    public GameObject victoryPopUp;
	public GameObject endBattlePopUp;
    public GameObject victoryChecker;
	public FPSControl fpsControl;
	public UnitSelector unitSelector;
	public TimeSpeedControl timeSpeedControl;
	public LandscapeMapManager landscapesManager;
    public GameObject victoryTimer;
    public GameObject defeatTimer;
    
	[SerializeField]
	private GameObject loadingScreen;
	public HotKeysScript HotKeysScript;
	public void endBattle() {
		// Cleared first, since CursorScript and other readers of this static flag treat the battle
		// as over from here on.
		SandboxMainScript.BATTLE_IN_PROGRESS = false;

		//turn off birds view camera
		fpsControl.switchBackToBirdsView(true);
		FPSControl.instance.unitSelector.enabled = false;
		if (!GameTmpDataManager.GetInstance().IsEnterSandboxBattle)
		{
			if(GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze)//FPS迷宫
			{
				this.HotKeysScript.showAnimalHPForce(false);
				timeSpeedControl.unpauseTime ();
				StartCoroutine(moveToScene(0.25f));
				// Records FPSMaze as the battle type handed to the main scene.
				GameTmpDataManager.GetInstance().SandboxBattleTypeToMainScene = GameTmpDataManager.SandboxBattleType.FPSMaze;

				// Adds the coins returned by ConsumeMazeCoin to the saved maze coin total.
				SaveManager.Instance.IncreaseMazeCoin(FPSMazeBattleManage.Instance.ConsumeMazeCoin());
			}
			else
			{
			//unpause battle
				timeSpeedControl.unpauseTime ();

			//close all end battle popups
			victoryChecker.SetActive(false);
			defeatPopUp.SetActive (false);
			victoryPopUp.SetActive (false);
			endBattlePopUp.SetActive (false);
            victoryTimer.SetActive(false);
            defeatTimer.SetActive(false);

			//disable battle related scripts
			unitSelector.enabled = false;
			mainMenuAnimator.Play ("MenuMoveIn");
			landscapesManager.stopBattle ();

			//set sanboxmainscript info
				mainScript.movePlayerToInitPosition();
				// Runs after the player is moved to the start position.
				mainScript.restoreMap(true);
			}
		}
	}

	private IEnumerator moveToScene(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		// The loading screen is optional; the scene loads either way.
		if (loadingScreen != null) {
			loadingScreen.SetActive(true);
		}
		SceneManager.LoadSceneAsync ("MainMenu");	
	}

	//set all animals to idle state
	public void SetAnimalsIdleState() {
		// For every registered animal, clears the default idle AI, turns AI off, sets idle
		// activity and deactivates each attached weapon with the argument true.
		foreach (IAnimal animal in IAnimal.getAnimalRegister ()) {
			animal.defaultIdleState = AIMode.NONE;
			animal.turnOffAI ();
			animal.activityMode = ActivityMode.IDLE;
			animal.mode = AIMode.NONE;

			foreach (IAttachedWeapon weapon in animal.rigidBodyControlScript.getAttachedWeapons().Keys) {
				weapon.deactivate (true);
			}
		}
	}
}
