using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The main menu's campaigns, the player's own battles and the Steam achievements, in their plainest form:
// - the campaigns menu, one button per campaign; each campaign menu holds its map buttons (InitiateSandBoxCampaignBattle,
//   with an Image and an Animator that the campaign greys out while the map before it is not won); the campaign scripts
//   unlock by the victory keys (a map button writes its own key, "TutorialMap3", "SBB_BATTLE2_KEY"...); every map button
//   plays the one campaign map that ships (StreamingAssets/Maps/SandBoxMap_Campaign; the game's own campaign maps are
//   not part of the sources);
// - the user battles menu: LoadSandBoxMapManager lists the maps saved in the sandbox (9 a page) into the plates' Texts,
//   which are the Texts that the plates' InitiateSandBoxCustomBattle read the map name from;
// - SteamMaster, which switches the Steam stand-in (SteamManager) on, so the campaigns can set their achievements.
public partial class MainMenuScene
{
    public const string CAMPAIGN_MAP = "Maps/SandBoxMap_Campaign";

    public GameObject commandoBoCampaign, sandboxBattlesCampaign;
    public TutorialCampaign tutorial;
    public HumanSalvationCampaign humanSalvation;
    public RiseOfTheApesCampaign riseOfTheApes;
    public CommandoBoCompaign commandoBo;
    public DeadRisingCampaign deadRising;
    public FantasticBeastsCampaign fantasticBeasts;
    public FPSMapsCampaign fpsMaps;
    public SandboxBattlesCampaignMenu sandboxBattles;
    public SandBoxBattlesCampaignProgress sandboxBattlesProgress;
    // The campaigns menu's buttons, by the campaign menu they open.
    public Dictionary<GameObject, TransitionButton> campaignOpeners = new Dictionary<GameObject, TransitionButton>();
    public TransitionButton campaignsBackButton;
    // Every campaign map button, by the victory key it writes.
    public Dictionary<string, InitiateSandBoxCampaignBattle> campaignMaps = new Dictionary<string, InitiateSandBoxCampaignBattle>();

    public LoadSandBoxMapManager userBattles;
    public InitiateSandBoxCustomBattle[] userBattleButtons;
    public Text[] userBattleNames;
    public Text userBattlesPageInfo;
    public LoadSandBoxMapPageChange userBattlesNextPage, userBattlesPreviousPage;

    public SteamMaster steamMaster;
    public SteamManager steamManager;

    partial void buildCampaigns()
    {
        Transform root = canvas.transform;
        commandoBoCampaign = inactive("CommandoBoCampaign", root);
        sandboxBattlesCampaign = inactive("SandboxBattlesCampaign", root);

        tutorial = campaign<TutorialCampaign>(tutorialCampaign, "TutorialMap", 1, 10,
            OnReturnToMainMenuScript.MENU_TO_SHOW.TUTORIAL_CAMPAIGN);
        for (int n = 1; n <= 10; n++)
        {
            TutorialCampaignTextSetter setter = campaignMaps["TutorialMap" + n].gameObject.AddComponent<TutorialCampaignTextSetter>();
            inLanguages(setter, CampaignWords.TUTORIAL);
        }
        humanSalvation = campaign<HumanSalvationCampaign>(humanSalvationCampaign, "HumanSalvation", 1, 13,
            OnReturnToMainMenuScript.MENU_TO_SHOW.HUMAN_SALVATION_CAMPAIGN);
        riseOfTheApes = campaign<RiseOfTheApesCampaign>(riseOfTheApesCampaign, "RISE_OF_THE_APES", 1, 12,
            OnReturnToMainMenuScript.MENU_TO_SHOW.RISE_OF_THE_APES_CAMPAIGN);
        commandoBo = campaign<CommandoBoCompaign>(commandoBoCampaign, "COMMANDO_BO", 1, 4,
            OnReturnToMainMenuScript.MENU_TO_SHOW.NONE);
        deadRising = campaign<DeadRisingCampaign>(deadRisingCampaign, "DEAD_RISING", 1, 9,
            OnReturnToMainMenuScript.MENU_TO_SHOW.DEAD_RISING);
        fantasticBeasts = campaign<FantasticBeastsCampaign>(fantasticBeastsCampaign, "FANTASTIC_BEASTS_", 1, 17,
            OnReturnToMainMenuScript.MENU_TO_SHOW.FANTASTIC_BEASTS);
        fpsMaps = campaign<FPSMapsCampaign>(fpsMapsCampaign, "FPS_MAPS_", 5, 20,
            OnReturnToMainMenuScript.MENU_TO_SHOW.FPS_MAPS);

        // The sandbox battles: their progress is read when their menu first wakes, before the menu greys its buttons.
        sandboxBattlesProgress = sandboxBattlesCampaign.AddComponent<SandBoxBattlesCampaignProgress>();
        sandboxBattles = sandboxBattlesCampaign.AddComponent<SandboxBattlesCampaignMenu>();
        campaignOpeners[sandboxBattlesCampaign] = campaignOpener(sandboxBattlesCampaign);
        for (int n = 1; n <= 7; n++)
        {
            InitiateSandBoxCampaignBattle map = campaignMap(sandboxBattlesCampaign.transform, "Map" + n, "SBB_BATTLE" + n + "_KEY",
                OnReturnToMainMenuScript.MENU_TO_SHOW.NONE);
            if (n > 1)
            {
                typeof(SandboxBattlesCampaignMenu).GetField("image" + n).SetValue(sandboxBattles, map.GetComponent<Image>());
                typeof(SandboxBattlesCampaignMenu).GetField("buttonAnimator" + n).SetValue(sandboxBattles, map.GetComponent<Animator>());
            }
        }

        campaignsBackButton = transition(campaignsMenu.transform, "BackButton", null, mainPart, campaignsMenu);
        buildUserBattles();

        GameObject steam = child("SteamMaster", root);
        steamManager = steam.AddComponent<SteamManager>();
        steamManager.enabled = false;
        steamMaster = steam.AddComponent<SteamMaster>();
        steamMaster.steamManagerScript = steamManager;
    }

    // A campaign menu: its script, a button per map (numbered first..last, writing key + number), each map button handed
    // to the script's field "map<n>Button" where it has one, a back button, and the campaigns menu's button opening it.
    T campaign<T>(GameObject menu, string keyPrefix, int first, int last, OnReturnToMainMenuScript.MENU_TO_SHOW returnTo)
        where T : MonoBehaviour
    {
        T script = menu.AddComponent<T>();
        campaignOpeners[menu] = campaignOpener(menu);
        for (int n = first; n <= last; n++)
        {
            InitiateSandBoxCampaignBattle map = campaignMap(menu.transform, "Map" + n, keyPrefix + n, returnTo);
            System.Reflection.FieldInfo field = typeof(T).GetField("map" + n + "Button");
            if (field != null) field.SetValue(script, map.transform);
        }
        return script;
    }

    TransitionButton campaignOpener(GameObject menu)
    {
        TransitionButton open = transition(campaignsMenu.transform, menu.name + "Button", null, menu, campaignsMenu);
        transition(menu.transform, "BackButton", null, campaignsMenu, menu);
        return open;
    }

    InitiateSandBoxCampaignBattle campaignMap(Transform menu, string name, string victoryKey,
        OnReturnToMainMenuScript.MENU_TO_SHOW returnTo)
    {
        GameObject go = child(name, menu);
        go.AddComponent<Image>();
        go.AddComponent<Animator>();
        text("Text", go.transform, name.Replace("Map", ""));
        InitiateSandBoxCampaignBattle map = go.AddComponent<InitiateSandBoxCampaignBattle>();
        map.click = click;
        map.blockerForAllButton = blocker;
        map.loadingScreen = loadingScreen;
        map.phaderAnimator = phader;
        map.menuToShowOnReturn = returnTo;
        map.mapName = CAMPAIGN_MAP;
        map.victoryKey = victoryKey;
        campaignMaps[victoryKey] = map;
        return map;
    }

    void buildUserBattles()
    {
        userBattles = customBattlesMenu.AddComponent<LoadSandBoxMapManager>();
        userBattles.loadMapPopUp = customBattlesMenu;
        userBattleButtons = new InitiateSandBoxCustomBattle[9];
        userBattleNames = new Text[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject plate = child("Map" + (i + 1), customBattlesMenu.transform);
            userBattleNames[i] = text("Name", plate.transform, "");
            userBattleButtons[i] = plate.AddComponent<InitiateSandBoxCustomBattle>();
            userBattleButtons[i].click = click;
            userBattleButtons[i].blockerForAllButton = blocker;
            userBattleButtons[i].loadingScreen = loadingScreen;
            userBattleButtons[i].phaderAnimator = phader;
            userBattleButtons[i].text = userBattleNames[i];
            typeof(LoadSandBoxMapManager).GetField("map" + (i + 1)).SetValue(userBattles, plate);
            typeof(LoadSandBoxMapManager).GetField("map" + (i + 1) + "Name").SetValue(userBattles, userBattleNames[i]);
        }
        userBattlesPageInfo = text("PageInfo", customBattlesMenu.transform, "");
        userBattles.pageInfo = userBattlesPageInfo;
        userBattlesNextPage = child("NextPage", customBattlesMenu.transform).AddComponent<LoadSandBoxMapPageChange>();
        userBattlesNextPage.buttonPingAtCam = buttonPing;
        userBattlesNextPage.loadSandBoxMapManager = userBattles;
        userBattlesNextPage.nextPage = true;
        userBattlesPreviousPage = child("PreviousPage", customBattlesMenu.transform).AddComponent<LoadSandBoxMapPageChange>();
        userBattlesPreviousPage.buttonPingAtCam = buttonPing;
        userBattlesPreviousPage.loadSandBoxMapManager = userBattles;
        userBattlesPreviousPage.nextPage = false;
        transition(customBattlesMenu.transform, "BackButton", null, mainPart, customBattlesMenu);
    }

    public static class CampaignWords
    {
        // The tutorial maps' text ("|||" is a line break), in GameSettings' language order.
        public static readonly string[] TUTORIAL =
        {
            "TUTORIAL|||Place your army in the blue area and press START to fight.",
            "TUTORIAL|||Stelle deine Armee im blauen Bereich auf und drücke START, um zu kämpfen.",
            "TUTORIAL|||Coloca tu ejército en la zona azul y pulsa INICIAR para luchar.",
            "TUTORIAL|||Posicione seu exército na área azul e pressione INICIAR para lutar.",
            "TUTORIEL|||Placez votre armée dans la zone bleue et appuyez sur DÉMARRER pour combattre.",
            "ОБУЧЕНИЕ|||Расставьте армию в синей зоне и нажмите СТАРТ, чтобы сразиться.",
            "튜토리얼|||파란 구역에 군대를 배치하고 시작을 눌러 싸우세요.",
            "チュートリアル|||青いエリアに軍隊を配置し、スタートを押して戦いましょう。",
            "教程|||在蓝色区域部署你的军队，然后按开始进行战斗。",
            "TUTORIAL|||Schiera il tuo esercito nell'area blu e premi AVVIA per combattere.",
        };
    }
}
