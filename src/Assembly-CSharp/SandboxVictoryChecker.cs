/*
 * Decides when a sandbox battle ends and shows the matching result pop-up. Update polls about once
 * a second until battleFinished is set. Each pass runs the rule picked by mainScript's win
 * condition (1, 2 or 3), then an optional shared countdown. Every ending goes through
 * endBattleProcessing, which latches battleFinished at once and swaps the HUD for the pop-up 1.5
 * seconds later. OnEnable chooses the pop-up pair and resets the per-battle state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SandboxVictoryChecker : MonoBehaviour
{
	/// <summary>
	/// Static switch for getCountdownEnd; while false, no battle ends by countdown.
	/// </summary>
	public static bool CountdownFeature = false;
	public static float CountDownTime = 120f;

	public CursorScript cursorScript;

	public GameObject defeatPopUpSandBox;

	public GameObject victoryPopUpSandBox;

	public GameObject defeatPopUpCustomBattle;

	public GameObject victoryPopUpCustomBattle;

	public GameObject defeatPopUpMaze;

	public GameObject victoryPopUpMaze;

	public SandboxMainScript mainScript;

	/// <summary>
	/// Static, so any code can raise it; OnEnable clears it for each battle.
	/// </summary>
	public static bool capturedTheFlag;

	public Text victoryTime;

	public Text defeatTime;

	public GameObject victoryTimer;

	public GameObject defeatTimer;

	private GameObject defeatPopUp;

	private GameObject victoryPopUp;

	public SandboxBattleCountdown countDown;

	public FPSControl fPSControl;

	private bool battleFinished;

	private float nextTimeToCheckForVictory;

	private void OnEnable()
	{
		if (SandBoxCustomBattleInit.IS_CUSTOM_BATTLE())
		{
			defeatPopUp = defeatPopUpCustomBattle;
			victoryPopUp = victoryPopUpCustomBattle;
		}
		else
		{
			defeatPopUp = defeatPopUpSandBox;
			victoryPopUp = victoryPopUpSandBox;
		}
		// Runs after the custom/sandbox choice so the maze pair overrides it, and forces win
		// condition 3 so Update routes to FPSMazeMatch.
		if (!GameTmpDataManager.GetInstance().IsEnterSandboxBattle && GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze)
		{
			defeatPopUp = defeatPopUpMaze;
			victoryPopUp = victoryPopUpMaze;
			mainScript.setWinCondition(3);
		}
		battleFinished = false;
		capturedTheFlag = false;
		victoryTime.text = "";
		defeatTime.text = "";
	}

	private void Update()
	{
		if (Time.timeSinceLevelLoad > nextTimeToCheckForVictory && !battleFinished)
		{
			// Throttles the checks to one pass per second of level time.
			nextTimeToCheckForVictory = Time.timeSinceLevelLoad + 1f;
			if (mainScript.getWinCondition() == 1)
			{
				deathMatch();
			}
			else if (mainScript.getWinCondition() == 2)
			{
				captureTheFlag();
			}
			else if (mainScript.getWinCondition() == 3)
			{
				FPSMazeMatch();
			}
			// Checked after the mode rule, so a countdown that runs out ends the battle as a
			// victory.
			if (getCountdownEnd())
			{
				endBattleProcessing(victoryPopUp);
			}
		}
	}

	private bool getCountdownEnd()
	{
		bool isLayerBattle = GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.LayerBattle;
		bool isFPSMaze = GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze;
		// The countdown is skipped when the feature is off, or in a custom battle that is neither
		// a layer battle nor a maze.
		if (!CountdownFeature || (!isLayerBattle && !isFPSMaze && SandBoxCustomBattleInit.IS_CUSTOM_BATTLE()))
		{
			return false;
		}
		// Example: battleStartTime 10 and CountDownTime 120 show 80 at time 50; after 130 the
		// display is pinned to 0 and true is returned.
		if (Time.timeSinceLevelLoad > StartSandBoxBattle.battleStartTime + CountDownTime)
		{
			countDown.SetCountdown(0f);
			return true;
		}
		countDown.SetCountdown(StartSandBoxBattle.battleStartTime + CountDownTime - Time.timeSinceLevelLoad);
		return false;
	}

	private void deathMatch()
	{
		// Defeat is tested first, so if both sides are gone in the same check the player loses.
		if (!playerHasAnArmy())
		{
			endBattleProcessing(defeatPopUp);
		}
		else if (enemyArmiesDefeated())
		{
			endBattleProcessing(victoryPopUp);
		}
		else
		{
			checkTimers();
		}
	}

	private void captureTheFlag()
	{
		if (capturedTheFlag)
		{
			endBattleProcessing(victoryPopUp);
		}
		else if (!playerHasAnArmy())
		{
			endBattleProcessing(defeatPopUp);
		}
		else
		{
			checkTimers();
		}
	}

	private void FPSMazeMatch()
	{
		if (FPSMazeBattleManage.Instance.GetScore() >= FPSMazeBattleManage.TotalScoreWithCrazySandbox)
		{
			endBattleProcessing(victoryPopUp);
		}
		else if (FPSMazeBattleManage.Instance.human == null)
		{
			endBattleProcessing(defeatPopUp);
		}
		else
		{
			checkFPSMazeTimers();
		}
	}

	private void checkTimers()
	{
		// Example: start 5, win after 60, now 20.4 gives 44.6, shown as 45.
		victoryTime.text = "" + Mathf.RoundToInt(StartSandBoxBattle.battleStartTime + mainScript.getWinAfterTime() - Time.timeSinceLevelLoad);
		defeatTime.text = "" + Mathf.RoundToInt(StartSandBoxBattle.battleStartTime + mainScript.getLoseAfterTime() - Time.timeSinceLevelLoad);
		// Win time is checked first, so when both limits have passed the result is victory.
		if (Time.timeSinceLevelLoad > StartSandBoxBattle.battleStartTime + mainScript.getWinAfterTime())
		{
			endBattleProcessing(victoryPopUp);
		}
		else if (Time.timeSinceLevelLoad > StartSandBoxBattle.battleStartTime + mainScript.getLoseAfterTime())
		{
			endBattleProcessing(defeatPopUp);
		}
	}

	private void checkFPSMazeTimers()
	{
		getCountdownEnd();
	}

	private void endBattleProcessing(GameObject endBattlePopUp)
	{
		// Latched before the delayed coroutine so Update dispatches no further endings during the
		// 1.5 second wait.
		battleFinished = true;
		StartCoroutine(endBattleProcessing(1.5f, endBattlePopUp));
		if (GameTmpDataManager.GetInstance().CurSandboxBattleType != GameTmpDataManager.SandboxBattleType.LayerBattle && GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze)
		{
			if (fPSControl != null)
			{
				fPSControl.EnterLogic();
			}
			endBattlePopUp.GetComponent<MazeResultDisplay>().Score.text = FPSMazeBattleManage.Instance.GetScore().ToString();
			endBattlePopUp.GetComponent<MazeResultDisplay>().MazeCoin.text = FPSMazeBattleManage.Instance.GetMazeCoin().ToString();
		}
	}

	private IEnumerator endBattleProcessing(float waitTime, GameObject endBattlePopUp)
	{
		yield return new WaitForSeconds(waitTime);
		cursorScript.forceTurnOnCursor();
		victoryTimer.SetActive(value: false);
		defeatTimer.SetActive(value: false);
		// Deactivating this object stops Update polling; the lines below still run because no
		// yield follows.
		base.gameObject.SetActive(value: false);
		endBattlePopUp.SetActive(value: true);
		if (SandBoxCustomBattleInit.IS_CUSTOM_BATTLE() && victoryPopUp.activeSelf)
		{
			SandBoxCustomBattleInit.processVictory();
		}
	}

	/// <summary>
	/// True unless a living animal or a still-producing spawner belongs to a team other than 1;
	/// empty registers give true.
	/// </summary>
	public static bool enemyArmiesDefeated()
	{
		bool result = true;
		foreach (IAnimal animal in IAnimal.getAnimalRegister())
		{
			if (animal.getTeam() != 1 && animal.isAlive())
			{
				result = false;
				break;
			}
		}
		foreach (Spawner spawner in Spawner.spawners)
		{
			if (spawner.team != 1 && spawner.isSpawnerStillProducing())
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Mirror check for team 1; empty registers give false, so deathMatch treats an empty field as
	/// defeat.
	/// </summary>
	public static bool playerHasAnArmy()
	{
		bool result = false;
		foreach (IAnimal animal in IAnimal.getAnimalRegister())
		{
			if (animal.getTeam() == 1 && animal.isAlive())
			{
				result = true;
				break;
			}
		}
		foreach (Spawner spawner in Spawner.spawners)
		{
			if (spawner.team == 1 && spawner.isSpawnerStillProducing())
			{
				result = true;
				break;
			}
		}
		return result;
	}
}
