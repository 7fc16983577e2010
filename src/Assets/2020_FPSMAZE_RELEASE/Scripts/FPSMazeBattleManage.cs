/*
 * Runs the maze battle mode across two scenes. In the menu scene, StartMazeBattle sets static
 * countdown and battle-type flags, prepares a custom sandbox battle and loads the Sandbox scene.
 * There, Start sees the FPSMaze type, splits the score budget into coin counts for the maze
 * generator, builds the maze and turns the GenericHuman it finds into the player with the fixed
 * weapon. Score and maze coin live in static fields, and the most recently awakened instance is
 * published as Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FPSMazeBattleManage : MonoBehaviour
{
    public static FPSWeaponEnum FIXED_WEAPON = FPSWeaponEnum.HAND_GUN;
    public static float CrazyMultiplier = 1.5f;
    public static int TotalScore = 3200;
    public static int BattleTime = 240; //sec

    [SerializeField] private bool isSandbox = false;
    [SerializeField] private GameObject loadingScreen;
    [SerializeField] private GameObject[] hiddenObjs;
    [SerializeField] private GameObject victoryNextButton;
    [SerializeField] private GameObject victoryFinishButton;
    [SerializeField] private ActivateButton backButton;
    [SerializeField] private GameObject exitFPSMazeBattle;
    [SerializeField] private FPSControl fPScontroller;
    [SerializeField] private UmbraEvolution.UmbraMazeMagician.MazeGenerator mazeGenerator;
    [SerializeField] private StartSandBoxBattle startSandBoxBattle;
    [SerializeField] private SandboxMainScript mainScript;
    [SerializeField] private PrefabsManager prefabsManager;

    [HideInInspector] public GenericHuman human;

    [HideInInspector] public GenericFPS genericFPS;

    public static FPSMazeBattleManage Instance;

    /// <summary>
    /// Both properties read Instance, so they throw until some Awake has set it. Because
    /// InCrazyMode returns false, both yield TotalScore; if it returned true, 3200 × 1.5 would give
    /// 4800.
    /// </summary>
    public static int TotalScoreWithCrazySandbox
    {
        get
        {
            if (Instance.InCrazyMode(true))
            {
                return Mathf.CeilToInt(TotalScore * CrazyMultiplier);
            }
            else
            {
                return TotalScore;
            }
        }
    }

    public static int TotalScoreWithCrazyMainMenu
    {
        get
        {
            if (Instance.InCrazyMode(false))
            {
                return Mathf.CeilToInt(TotalScore * CrazyMultiplier);
            }
            else
            {
                return TotalScore;
            }
        }
    }

    /// <summary>
    /// These values are static, so they carry between scenes and instances, while the update
    /// callbacks below belong to each instance.
    /// </summary>
    private static int score = 0;
    private static int mazeCoin = 0;

    public System.Action<int> onScoreUpdate;
    public System.Action<int> onMazeCoinUpdate;

    private int coin1Count = 0;
    private int coin2Count = 0;
    private int coin3Count = 0;
    private int diamond1Count = 0;

    private void Awake()
    {
        Instance = this;
        if (isSandbox)
        {
            // The int overload of Random.Range excludes 5, so each of the five weapons has a 1 in
            // 5 chance.
            RandomFixedWeapon();

            if (backButton != null && exitFPSMazeBattle != null)
                backButton.toActivate = exitFPSMazeBattle;
        }
        else
        {
            human = null;
            genericFPS = null;
        }
    }

    private void Start()
    {
        if (isSandbox)
        {
            // Resetting through the setters fires the update callbacks with 0.
            SetScore(0);
            SetMazeCoin(0);
            if (GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze)
            {
                foreach (GameObject obj in hiddenObjs)
                {
                    obj.SetActive(false);
                }
                if (victoryNextButton)
                {
                    victoryNextButton.SetActive(false);
                }
                if (victoryFinishButton)
                {
                    victoryFinishButton.SetActive(true);
                }
                // Must run before GenerateNewMaze, since it writes the coin counts that the
                // generator places.
                AssignScore();
                mazeGenerator.GenerateNewMaze();
                // The player is found by exact GameObject name; if no object has that name, no
                // player is registered.
                GameObject objj = GameObject.Find("Detail(GenericHuman)");
                if (objj != null)
                {
                    RegistGenericHuman(objj.GetComponent<GenericHuman>());
                }
                return;
            }
        }
        else
        {
            if (GameTmpDataManager.GetInstance().CurSandboxBattleType == GameTmpDataManager.SandboxBattleType.FPSMaze)
            {
                // In a non-sandbox scene, a leftover FPSMaze type and countdown from
                // StartMazeBattle are cleared so they do not carry into later battles.
                GameTmpDataManager.GetInstance().CurSandboxBattleType = GameTmpDataManager.SandboxBattleType.None;
                SandboxVictoryChecker.CountdownFeature = false;
            }
        }
    }

    public void StartMazeBattle()
    {
        string dirPath = "Maps/SandBoxMap_Maze";
        string sceneName = "SandboxBattle";

        // These flags are read after the scene change; the FPSMaze type is what makes Start in the
        // Sandbox scene set up the maze.
        SandboxVictoryChecker.CountdownFeature = true;
        SandboxVictoryChecker.CountDownTime = BattleTime;
        GameTmpDataManager.GetInstance().IsEnterSandboxBattle = false;
        GameTmpDataManager.GetInstance().IsSandboxBattleCreatCountdownOver = false;
        GameTmpDataManager.GetInstance().CurSandboxBattleType = GameTmpDataManager.SandboxBattleType.FPSMaze;
        SandBoxCustomBattleInit.INIT_CUSTOM_BATTLE(Application.streamingAssetsPath + "/" + dirPath, sceneName, "");
        // The scene loads 0.25 s later, while SetBattleTimes below runs at once.
        StartCoroutine(MoveToSandboxScene(0.25f));
        SetBattleTimes();
    }

    private System.Collections.IEnumerator MoveToSandboxScene(float waitTime)
    {
        yield return new UnityEngine.WaitForSeconds(waitTime);
        loadingScreen.SetActive(true);
        SceneManager.LoadSceneAsync("Sandbox");
    }

    private void RandomFixedWeapon()
    {
        int rng = Random.Range(0, 5);
        switch (rng)
        {
            case 0:
            default:
                FIXED_WEAPON = FPSWeaponEnum.HAND_GUN;
                break;
            case 1:
                FIXED_WEAPON = FPSWeaponEnum.SHOT_GUN;
                break;
            case 2:
                FIXED_WEAPON = FPSWeaponEnum.ASSAULT_RIFLE;
                break;
            case 3:
                FIXED_WEAPON = FPSWeaponEnum.GRENADE_LAUNCHER;
                break;
            case 4:
                FIXED_WEAPON = FPSWeaponEnum.PULSE_BLASTER;
                break;
        }
    }

    private System.Collections.IEnumerator MoveToMainScene(float waitTime)
    {
        yield return new UnityEngine.WaitForSeconds(waitTime);
        loadingScreen.SetActive(true);
        SceneManager.LoadSceneAsync("MainMenu");
    }

    /// <summary>
    /// Sets the human up as a team-1 unit with AI off and the sandbox references it needs, saves
    /// map state, then finishes setup in CreateHuman.
    /// </summary>
    public void RegistGenericHuman(GenericHuman human)
    {
        this.human = human;
        genericFPS = this.human.GetComponent<GenericFPS>();
        human.setTeam(1);
        human.turnOffAI();
        human.pathFindingScript.setMainScript(mainScript);
        human.rigidBodyControlScript.setPrefabManager(prefabsManager);
        human.rigidBodyControlScript.init();

        AnimalPropsOverride propOverride = human.GetComponent<AnimalPropsOverride>();
        propOverride.forceInit();
        propOverride.setAIMode(0);
        propOverride.setMaxDetectionRange(1000.0f);
        propOverride.setHPMultiplier(1.0f);
        propOverride.setDamageMultiplier(1.0f);

        mainScript.updateTeamStats(0.02f);
        mainScript.saveMapAndHistory();

        // The coroutine is started by name, so this string must match the method name.
        StartCoroutine("CreateHuman");
    }

    private System.Collections.IEnumerator CreateHuman()
    {
        loadingScreen.SetActive(true);
        yield return new WaitForSeconds(1);
        // The battle starts after a 1 s wait behind the loading screen, and control passes to the
        // FPS controller one frame later.
        startSandBoxBattle.startBattle();
        yield return new WaitForEndOfFrame();
        fPScontroller.EnterLogic1(human.gameObject.GetComponent<IFPSAnimControl>());
        // The check keeps the human from being registered twice.
        if (!IAnimal.animalRegister.Contains(human))
        {
            IAnimal.animalRegister.Add(human);
        }
        genericFPS.collectWeapon(FIXED_WEAPON, 15);
        loadingScreen.SetActive(false);
    }

    public void SetBattleTimes()
    {
        // The record is stored as "date,count" using the current culture's short date. If "D,3" is
        // stored and today is D, it becomes "D,4"; an older date resets the count to 1, and a
        // record without a comma starts at 1. A non-numeric count makes int.Parse throw.
        string pref = "Maze_BattleTimes";
        string day = System.DateTime.Now.ToShortDateString();
        string oldBattleTimesString = PlayerPrefs.GetString(pref, "");
        if (oldBattleTimesString.Contains(","))
        {
            string oldDay = oldBattleTimesString.Split(',')[0];
            int oldTimes = int.Parse(oldBattleTimesString.Split(',')[1]);
            if (oldDay.Equals(day))
            {
                oldTimes++;
            }
            else
            {
                oldTimes = 1;
            }
            PlayerPrefs.SetString(pref, string.Format("{0},{1}", day, oldTimes));
        }
        else
        {
            int newTimes = 1;
            PlayerPrefs.SetString(pref, string.Format("{0},{1}", day, newTimes));
        }
    }

    /// <summary>
    /// Returns today's count from the same record, or 0 if the record is from another day or
    /// missing.
    /// </summary>
    public int GetBattleTimes()
    {
        string pref = "Maze_BattleTimes";
        string day = System.DateTime.Now.ToShortDateString();
        string oldBattleTimesString = PlayerPrefs.GetString(pref, "");
        if (oldBattleTimesString.Contains(","))
        {
            string oldDay = oldBattleTimesString.Split(',')[0];
            int oldTimes = int.Parse(oldBattleTimesString.Split(',')[1]);
            if (oldDay.Equals(day))
            {
                return oldTimes;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    public bool InCrazyMode(bool sandbox = true)
    {
        return false;
    }

    private void AssignScore()
    {
        // With 3200, 1000 is set aside, leaving 2200. Each full set takes 50+60+60+40 = 210, so
        // ten sets leave 100, and the eleventh pass takes one 50, one 30 and one 20, ending at 0.
        // That gives 11 diamonds and 21, 31 and 40 coins, totalling 2200. Any remainder below 10
        // is dropped.
        int tempTotalScore = TotalScore;
        tempTotalScore -= 1000;

        coin1Count = 0;
        coin2Count = 0;
        coin3Count = 0;
        diamond1Count = 0;

        // The loop ends because each pass with at least 10 left subtracts at least 10.
        while (tempTotalScore >= 10)
        {
            AssignMinimumSet(ref tempTotalScore);
        }

        // The four otherDetails slots are filled in this fixed order.
        mazeGenerator.otherDetails[0].fixedCount = coin1Count;
        mazeGenerator.otherDetails[1].fixedCount = coin2Count;
        mazeGenerator.otherDetails[2].fixedCount = coin3Count;
        mazeGenerator.otherDetails[3].fixedCount = diamond1Count;
    }

    private void AssignMinimumSet(ref int tempTotalScore)
    {
        // Each pass takes at most one 50, two 30s, three 20s and four 10s, each only while the
        // remainder still covers it.
        if (tempTotalScore >= 50)
        {
            diamond1Count++;
            tempTotalScore -= 50;
        }
        for (int i = 0; i < 2; i++)
        {
            if (tempTotalScore >= 30)
            {
                coin3Count++;
                tempTotalScore -= 30;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            if (tempTotalScore >= 20)
            {
                coin2Count++;
                tempTotalScore -= 20;
            }
        }
        for (int i = 0; i < 4; i++)
        {
            if (tempTotalScore >= 10)
            {
                coin1Count++;
                tempTotalScore -= 10;
            }
        }
    }

    public int GetScore()
    {
        // Clamps the stored score down to the cap and keeps the clamped value without firing
        // onScoreUpdate. AddScore does not clamp, so callbacks can see values above the cap.
        if (score > TotalScoreWithCrazySandbox)
        {
            score = TotalScoreWithCrazySandbox;
        }

        return score;
    }

    public void SetScore(int count)
    {
        score = count;

        if (onScoreUpdate != null)
        {
            onScoreUpdate(score);
        }
    }

    public void AddScore(int count)
    {
        score += count;

        if (onScoreUpdate != null)
        {
            onScoreUpdate(score);
        }
    }

    public int ConsumeScore()
    {
        // Returns the clamped score, then resets to 0, which fires onScoreUpdate with 0.
        int tempScore = GetScore();
        SetScore(0);
        return tempScore;
    }

    public int GetMazeCoin()
    {
        return mazeCoin;
    }

    public void SetMazeCoin(int count)
    {
        mazeCoin = count;

        if (onMazeCoinUpdate != null)
        {
            onMazeCoinUpdate(mazeCoin);
        }
    }

    public void AddMazeCoin(int count)
    {
        mazeCoin += count;

        if (onMazeCoinUpdate != null)
        {
            onMazeCoinUpdate(mazeCoin);
        }
    }

    public int ConsumeMazeCoin()
    {
        // Works like ConsumeScore but with no cap.
        int tempMazeCoin = GetMazeCoin();
        SetMazeCoin(0);
        return tempMazeCoin;
    }
}
