using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The main menu's FPS maze challenge, in its plainest form:
// - a "Challenge" button in the main part opens challengePart (MainMenu.Start also opens it on the way back from the
//   maze; its back button returns to the main part), which holds the MazePopUp: the maze coins banked in the save
//   file, one MazeAnimalDisplay per animal that maze coins buy (copied from a template by MazePopUp.Awake; its Exchange
//   is the entry's button), the "not enough coins"
//   pop-up, and the Battle button;
// - the main menu's FPSMazeBattleManage (isSandbox false): Battle → StartMazeBattle → the "Sandbox" scene plays the map
//   StreamingAssets/Maps/SandBoxMap_Maze.
// Maze coins buy the pteranodon, whose skin the sandbox's skins menu locks until then (AnimalLock).
public partial class MainMenuScene
{
    public const int MAZE_SKIN_PRICE = 100;

    public TransitionButton challengeButton, challengeBackButton;
    public MazePopUp mazePopUp;
    public MazeAnimalDisplay mazeAnimalDisplayTemplate;
    public Transform mazeAnimalDisplayParent;
    public Text mazeCoinsText;
    public GameObject notEnoughCoinPopUp;
    public Button mazeBattleButton;
    public FPSMazeBattleManage fpsMazeBattleManage;

    partial void buildMaze()
    {
        challengeButton = transition(mainPart.transform, "ChallengeButton", null, challengePart);
        challengeBackButton = transition(challengePart.transform, "BackButton", null, mainPart, challengePart);

        GameObject popUp = inactive("MazePopUp", challengePart.transform);
        mazeCoinsText = text("TotalMazeCoins", popUp.transform, "");
        notEnoughCoinPopUp = inactive("NotEnoughCoinPopUp", popUp.transform);
        transition(notEnoughCoinPopUp.transform, "OKButton", null, null, notEnoughCoinPopUp);
        mazeAnimalDisplayParent = child("Animals", popUp.transform).transform;

        GameObject template = inactive("MazeAnimalDisplay", popUp.transform);
        template.AddComponent<RectTransform>();
        mazeAnimalDisplayTemplate = template.AddComponent<MazeAnimalDisplay>();
        mazeAnimalDisplayTemplate.ExchangeBtn = child("ExchangeBtn", template.transform);
        mazeAnimalDisplayTemplate.ExchangeBtn.AddComponent<Button>().onClick.AddListener(mazeAnimalDisplayTemplate.Exchange);
        mazeAnimalDisplayTemplate.OwnBtn = inactive("OwnBtn", template.transform);
        mazeAnimalDisplayTemplate.AnimalIcon = child("AnimalIcon", template.transform).AddComponent<Image>();
        mazeAnimalDisplayTemplate.NeedCoinTxt = text("NeedCoin", template.transform, "");

        mazePopUp = popUp.AddComponent<MazePopUp>();
        mazePopUp.TotalScoreTxt = mazeCoinsText;
        mazePopUp.MazeAnimalDisplay = mazeAnimalDisplayTemplate;
        mazePopUp.MazeAnimalDisplayParent = mazeAnimalDisplayParent;
        mazePopUp.NotEnoughCoin = notEnoughCoinPopUp;
        AnimalIDAndSprite pteranodon = new AnimalIDAndSprite();
        pteranodon.AnimalID = UnitPrefabs.PTERANODON;
        pteranodon.AnimalSprite = new Sprite();
        pteranodon.NeedCoin = MAZE_SKIN_PRICE;
        mazePopUp.ExchangeAnimalInfo = new AnimalIDAndSprite[] { pteranodon };

        GameObject manager = child("FPSMazeBattleManage", canvas.transform);
        fpsMazeBattleManage = manager.AddComponent<FPSMazeBattleManage>();
        setSerialized(fpsMazeBattleManage, "isSandbox", false);
        setSerialized(fpsMazeBattleManage, "loadingScreen", loadingScreen);

        mazeBattleButton = child("BattleButton", popUp.transform).AddComponent<Button>();
        mazeBattleButton.onClick.AddListener(mazePopUp.Battle);
        popUp.SetActive(true);
    }
}
