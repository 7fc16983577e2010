using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

// The "MainMenu" scene's objects. The canvas is built inactive, its fields wired, and then switched on, as a scene loads:
// fields first, then Awake / OnEnable, then Start on the first frame.
public partial class MainMenuScene
{
    public static MainMenuScene current;

    public GameSettings gameSettings;
    public Translation translation;
    public Camera mainCamera;
    public PostProcessingSettings postProcessingSettings;
    public GameObject canvas;
    public AudioClip click;
    public ButtonPingAtCam buttonPing;

    // The menu: its main part (6 buttons), the fader, the music, and the menus it reopens on return.
    public MainMenu mainMenu;
    public Animator phader;
    public AudioSource music;
    public OnReturnToMainMenuScript onReturnToMainMenu;
    public GameObject mainPart, challengePart, blocker, loadingScreen;
    public RawImage logo;
    public TransitionButton campaignsButton, userBattlesButton, communityBattlesButton, settingsButton;
    public MoveToScene sandboxButton;
    public ExitGame exitButton;
    // Menus filled by the scene's other parts (campaigns, workshop, maze).
    public GameObject campaignsMenu, customBattlesMenu, communityBattlesMenu, tutorialCampaign, humanSalvationCampaign,
        riseOfTheApesCampaign, fpsMapsCampaign, fantasticBeastsCampaign, deadRisingCampaign;

    // The "what's new" popup.
    public UpdateSummaryScript updateSummary;

    // The info book and the credits.
    public ActivateButton infoButton;
    public Book infoBook;
    public BookPageSelect[] bookTabs;
    public BookLet controlsBooklet;
    public TransitionButton2 closeBookButton;
    public FirstClickOnSecondOff creditsButton;
    public GameObject creditsPanel;
    public CloseOnHighlight creditsCloseArea;

    // The settings screen: three pages (gameplay, graphics, camera) and OK.
    public SettingsPart settingsPart;
    public SettingsArrow settingsPageLeft, settingsPageRight;
    public SettingsOKButton settingsOK;
    public LanguageProcessor language;
    public GoreProcessor gore;
    public GlobalVolumeMainMenuProcessor globalVolume;
    public MainMenuVolumeMainMenuProcessor mainMenuVolume;
    public BattleVolumeMainMenuProcessor battleVolume;
    public AmbienceVolumeMainMenuProcessor ambienceVolume;
    public ResolutionProcessor resolution;
    public AAProcessor antiAliasing;
    public ShadowsProcessor shadows;
    public BloomProcessor bloom;
    public CameraInertiaProcessor cameraInertia;
    public CameraXInvertProcessor cameraXInvert;
    public CameraYInvertProcessor cameraYInvert;
    public CameraMovementSpeedProcessor panningSpeed;
    public CameraRotationSpeedProcessor rotationSpeed;
    public CamMoveForwardSetting forwardKey;
    public CamMoveBackSetting backKey;
    public CamMoveLeftSetting leftKey;
    public CamMoveRightSetting rightKey;
    public CamMoveUpSetting upKey;
    public CamMoveDownSetting downKey;
    public ShowHideTeamColoursSetting teamColoursKey;
    public FPSSetting fpsKey;
    public PauseBattleKeySetting pauseKey;
    public ShowHPKeySetting showHPKey;
    public ShowAnimPropsKeySetting showAnimPropsKey;
    public ControlsResetButton controlsReset;

    readonly List<TextLanguageSet> settingsLabels = new List<TextLanguageSet>();

    public static MainMenuScene Create()
    {
        current = new MainMenuScene();
        current.build();
        current.buildCampaigns();
        current.buildWorkshop();
        current.buildMaze();
        current.canvas.SetActive(true);
        return current;
    }

    void build()
    {
        gameSettings = Scenes.CreateGameSettings();
        translation = Scenes.CreateTranslation();
        click = new AudioClip();
        click.name = "Click";

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        mainCamera = cam.AddComponent<Camera>();
        cam.AddComponent<PostProcessVolume>();
        postProcessingSettings = cam.AddComponent<PostProcessingSettings>();
        postProcessingSettings.ppLayer = cam.AddComponent<PostProcessLayer>();

        canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        Transform root = canvas.transform;
        buttonPing = node("ButtonPingAtCam", root).AddComponent<ButtonPingAtCam>();
        buttonPing.click = click;
        buttonPing.cameraPosition = cam.transform;

        logo = node("Logo", root).AddComponent<RawImage>();
        TextureLanguage logoLanguage = logo.gameObject.AddComponent<TextureLanguage>();
        Texture2D[] logos = new Texture2D[10];
        for (int i = 0; i < 10; i++) { logos[i] = new Texture2D(1, 1); logos[i].name = "Logo_" + Words.CODES[i]; }
        logoLanguage.english = logos[0]; logoLanguage.german = logos[1]; logoLanguage.spanish = logos[2];
        logoLanguage.portuguese = logos[3]; logoLanguage.french = logos[4]; logoLanguage.russian = logos[5];
        logoLanguage.korean = logos[6]; logoLanguage.japanese = logos[7]; logoLanguage.chinese = logos[8];
        logoLanguage.italian = logos[9];

        buildMainMenu(root);
        buildUpdatePopUp(root);
        buildInfoBook(root);
        buildSettings(root);
    }

    void buildMainMenu(Transform root)
    {
        phader = node("Phader", root).AddComponent<Animator>();
        blocker = node("BlockerForAllButtons", root, false);
        loadingScreen = node("LoadingScreen", root, false);
        challengePart = node("ChallengePart", root, false);

        campaignsMenu = node("CampaignsMenu", root, false);
        customBattlesMenu = node("CustomBattlesMenu", root, false);
        communityBattlesMenu = node("CommunityBattlesMenu", root, false);
        tutorialCampaign = node("TutorialCampaign", root, false);
        humanSalvationCampaign = node("HumanSalvationCampaign", root, false);
        riseOfTheApesCampaign = node("RiseOfTheApesCampaign", root, false);
        fpsMapsCampaign = node("FPSMapsCampaign", root, false);
        fantasticBeastsCampaign = node("FantasticBeastsCampaign", root, false);
        deadRisingCampaign = node("DeadRisingCampaign", root, false);

        GameObject menu = node("MainMenu", root);
        mainMenu = menu.AddComponent<MainMenu>();
        music = menu.AddComponent<AudioSource>();
        onReturnToMainMenu = menu.AddComponent<OnReturnToMainMenuScript>();
        onReturnToMainMenu.customBattlesMenu = customBattlesMenu;
        onReturnToMainMenu.communityBattlesMenu = communityBattlesMenu;
        onReturnToMainMenu.tutorialCampaign = tutorialCampaign;
        onReturnToMainMenu.humanSalvationCampaign = humanSalvationCampaign;
        onReturnToMainMenu.riseOfTheApesCampaign = riseOfTheApesCampaign;
        onReturnToMainMenu.fpsMapsCampaign = fpsMapsCampaign;
        onReturnToMainMenu.fantasticBeastsCampaign = fantasticBeastsCampaign;
        onReturnToMainMenu.deadRisingCampaign = deadRisingCampaign;

        // The main part: shown by startMainMenu, its buttons staggered in by MainPart.
        mainPart = node("MainPart", root, false);
        MainPart part = mainPart.AddComponent<MainPart>();
        MoveUIOnEnable logoPlace = mainPart.AddComponent<MoveUIOnEnable>();
        logoPlace.uiItem = logo.transform;
        logoPlace.position = new Vector3(0, 300, 0);
        campaignsButton = transition(mainPart.transform, "CampaignsButton", Words.CAMPAIGNS, campaignsMenu);
        sandboxButton = button(mainPart.transform, "SandboxButton", Words.SANDBOX).AddComponent<MoveToScene>();
        sandboxButton.click = click;
        sandboxButton.sceneToLoad = "Sandbox";
        sandboxButton.blockerForAllButton = blocker;
        sandboxButton.loadingScreen = loadingScreen;
        sandboxButton.phaderAnimator = phader;
        userBattlesButton = transition(mainPart.transform, "UserBattlesButton", Words.USER_BATTLES, customBattlesMenu);
        communityBattlesButton = transition(mainPart.transform, "CommunityBattlesButton", Words.COMMUNITY_BATTLES, communityBattlesMenu);
        settingsButton = transition(mainPart.transform, "SettingsButton", Words.SETTINGS, null);
        exitButton = button(mainPart.transform, "ExitButton", Words.EXIT).AddComponent<ExitGame>();
        part.button1 = campaignsButton.gameObject; part.button2 = sandboxButton.gameObject;
        part.button3 = userBattlesButton.gameObject; part.button4 = communityBattlesButton.gameObject;
        part.button5 = settingsButton.gameObject; part.button6 = exitButton.gameObject;

        mainMenu.mainPart = mainPart;
        mainMenu.challengePart = challengePart;
        mainMenu.phaderAnimator = phader;
        mainMenu.music = music;
        mainMenu.onReturnToMainMenuScript = onReturnToMainMenu;
        // startMainMenu is an inspector callback of the scene (no script calls it): the scene calls it once the menu
        // has started.
        mainMenu.Invoke("startMainMenu", 0f);
    }

    void buildUpdatePopUp(Transform root)
    {
        GameObject summary = node("UpdateSummary", root);
        updateSummary = summary.AddComponent<UpdateSummaryScript>();
        updateSummary.updateKey = "UPDATE_SUMMARY_KEY";
        updateSummary.updatePopUp = node("UpdatePopUp", summary.transform, false);
        updateSummary.text = text(updateSummary.updatePopUp.transform, "Text");
        string[] w = Words.WHATS_NEW;
        updateSummary.english = w[0]; updateSummary.german = w[1]; updateSummary.spanish = w[2];
        updateSummary.portuguese = w[3]; updateSummary.french = w[4]; updateSummary.russian = w[5];
        updateSummary.korean = w[6]; updateSummary.japanese = w[7]; updateSummary.chinese = w[8];
        updateSummary.italian = w[9];
        TransitionButton2 close = node("CloseButton", updateSummary.updatePopUp.transform).AddComponent<TransitionButton2>();
        close.buttonPingAtCam = buttonPing;
        close.toDeactivate = updateSummary.updatePopUp;
    }

    void buildInfoBook(Transform root)
    {
        infoBook = node("InfoBook", root, false).AddComponent<Book>();
        infoButton = node("InfoButton", root).AddComponent<ActivateButton>();
        infoButton.buttonPingAtCam = buttonPing;
        infoButton.toActivate = infoBook.gameObject;
        closeBookButton = node("CloseButton", infoBook.transform).AddComponent<TransitionButton2>();
        closeBookButton.buttonPingAtCam = buttonPing;
        closeBookButton.toDeactivate = infoBook.gameObject;

        string[] tabs = { "UnitsTab", "SandboxTab", "ControlsTab" };
        bookTabs = new BookPageSelect[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            GameObject tab = node(tabs[i], infoBook.transform);
            bookTabs[i] = tab.AddComponent<BookPageSelect>();
            bookTabs[i].buttonPingAtCam = buttonPing;
            bookTabs[i].bookScript = infoBook;
            bookTabs[i].buttonAnimator = tab.AddComponent<Animator>();
            bookTabs[i].page = node(tabs[i].Replace("Tab", "Page"), infoBook.transform, false);
        }
        infoBook.currentButtonAnimator = bookTabs[0].buttonAnimator;
        infoBook.currentPage = bookTabs[0].page;

        // The controls page leafs through its sheets.
        controlsBooklet = bookTabs[2].page.AddComponent<BookLet>();
        controlsBooklet.buttonPingAtCam = buttonPing;
        controlsBooklet.pagesObject = node("Sheets", bookTabs[2].page.transform).transform;
        for (int i = 1; i <= 4; i++) node("Sheet" + i, controlsBooklet.pagesObject);
        controlsBooklet.pageInfo = text(bookTabs[2].page.transform, "PageInfo");

        creditsPanel = node("CreditsPanel", root, false);
        creditsButton = node("CreditsButton", root).AddComponent<FirstClickOnSecondOff>();
        creditsButton.buttonPingAtCam = buttonPing;
        creditsButton.menu = creditsPanel;
        creditsCloseArea = node("CloseArea", creditsPanel.transform).AddComponent<CloseOnHighlight>();
        creditsCloseArea.toDeactivate = creditsPanel;
    }

    void buildSettings(Transform root)
    {
        settingsPart = node("SettingsPart", root, false).AddComponent<SettingsPart>();
        settingsButton.toActivate = settingsPart.gameObject;
        Transform settings = settingsPart.transform;
        MoveUIOnEnable logoPlace = settingsPart.gameObject.AddComponent<MoveUIOnEnable>();
        logoPlace.uiItem = logo.transform;
        logoPlace.position = new Vector3(0, 450, 0);
        settingsLabels.Add(label(settings, Words.SETTINGS));
        Transform gameplay = node("Gameplay", settings, false).transform;
        Transform graphics = node("Graphics", settings, false).transform;
        Transform cameraPage = node("Camera", settings, false).transform;
        settingsPart.gameplay = gameplay.gameObject;
        settingsPart.graphics = graphics.gameObject;
        settingsPart.cameraPart = cameraPage.gameObject;
        settingsPageLeft = pageArrow(settings, "PageLeft", true);
        settingsPageRight = pageArrow(settings, "PageRight", false);

        Text t;
        language = row(gameplay, "Language", Words.LANGUAGE, out t).AddComponent<LanguageProcessor>(); language.languageText = t;
        gore = row(gameplay, "Gore", Words.GORE, out t).AddComponent<GoreProcessor>(); gore.text = t;
        globalVolume = row(gameplay, "GlobalVolume", Words.GLOBAL_VOLUME, out t).AddComponent<GlobalVolumeMainMenuProcessor>(); globalVolume.text = t;
        mainMenuVolume = row(gameplay, "MainMenuVolume", Words.MENU_MUSIC, out t).AddComponent<MainMenuVolumeMainMenuProcessor>(); mainMenuVolume.text = t;
        mainMenuVolume.mainMenuMusic = music;
        battleVolume = row(gameplay, "BattleVolume", Words.BATTLE_MUSIC, out t).AddComponent<BattleVolumeMainMenuProcessor>(); battleVolume.text = t;
        ambienceVolume = row(gameplay, "AmbienceVolume", Words.AMBIENCE, out t).AddComponent<AmbienceVolumeMainMenuProcessor>(); ambienceVolume.text = t;

        resolution = row(graphics, "Resolution", Words.RESOLUTION, out t).AddComponent<ResolutionProcessor>(); resolution.text = t;
        antiAliasing = row(graphics, "AntiAliasing", Words.ANTI_ALIASING, out t).AddComponent<AAProcessor>(); antiAliasing.text = t;
        shadows = row(graphics, "Shadows", Words.SHADOWS, out t).AddComponent<ShadowsProcessor>(); shadows.text = t;
        bloom = row(graphics, "Bloom", Words.BLOOM, out t).AddComponent<BloomProcessor>(); bloom.text = t;

        cameraInertia = row(cameraPage, "CameraInertia", Words.INERTIA, out t).AddComponent<CameraInertiaProcessor>(); cameraInertia.text = t;
        cameraXInvert = row(cameraPage, "CameraXInvert", Words.INVERT_X, out t).AddComponent<CameraXInvertProcessor>(); cameraXInvert.text = t;
        cameraYInvert = row(cameraPage, "CameraYInvert", Words.INVERT_Y, out t).AddComponent<CameraYInvertProcessor>(); cameraYInvert.text = t;
        panningSpeed = row(cameraPage, "PanningSpeed", Words.PANNING_SPEED, out t).AddComponent<CameraMovementSpeedProcessor>(); panningSpeed.text = t;
        rotationSpeed = row(cameraPage, "RotationSpeed", Words.ROTATION_SPEED, out t).AddComponent<CameraRotationSpeedProcessor>(); rotationSpeed.text = t;

        // Key bindings.
        Transform keys = node("Controls", cameraPage).transform;
        settingsLabels.Add(label(keys, Words.CONTROLS));
        InputField f;
        forwardKey = keyField(keys, "ForwardKey", out f).AddComponent<CamMoveForwardSetting>(); forwardKey.input = f;
        backKey = keyField(keys, "BackKey", out f).AddComponent<CamMoveBackSetting>(); backKey.input = f;
        leftKey = keyField(keys, "LeftKey", out f).AddComponent<CamMoveLeftSetting>(); leftKey.input = f;
        rightKey = keyField(keys, "RightKey", out f).AddComponent<CamMoveRightSetting>(); rightKey.input = f;
        upKey = keyField(keys, "UpKey", out f).AddComponent<CamMoveUpSetting>(); upKey.input = f;
        downKey = keyField(keys, "DownKey", out f).AddComponent<CamMoveDownSetting>(); downKey.input = f;
        teamColoursKey = keyField(keys, "TeamColoursKey", out f).AddComponent<ShowHideTeamColoursSetting>(); teamColoursKey.input = f;
        fpsKey = keyField(keys, "FPSKey", out f).AddComponent<FPSSetting>(); fpsKey.input = f;
        pauseKey = keyField(keys, "PauseKey", out f).AddComponent<PauseBattleKeySetting>(); pauseKey.input = f;
        showHPKey = keyField(keys, "ShowHPKey", out f).AddComponent<ShowHPKeySetting>(); showHPKey.input = f;
        showAnimPropsKey = keyField(keys, "ShowAnimPropsKey", out f).AddComponent<ShowAnimPropsKeySetting>(); showAnimPropsKey.input = f;
        controlsReset = button(keys, "ResetControlsButton", null).AddComponent<ControlsResetButton>();
        settingsLabels.Add(label(controlsReset.transform, Words.RESET_CONTROLS));
        controlsReset.click = click;
        controlsReset.inputBack = backKey.input; controlsReset.inputForward = forwardKey.input;
        controlsReset.inputLeft = leftKey.input; controlsReset.inputRight = rightKey.input;
        controlsReset.inputUp = upKey.input; controlsReset.inputDown = downKey.input;
        controlsReset.inputTeamMarking = teamColoursKey.input; controlsReset.inputFPSKey = fpsKey.input;
        controlsReset.inputPauseBattleKey = pauseKey.input; controlsReset.inputShowAnimHPKey = showHPKey.input;
        controlsReset.inputShowAnimPropsKey = showAnimPropsKey.input;

        settingsOK = button(settings, "OKButton", null).AddComponent<SettingsOKButton>();
        settingsLabels.Add(label(settingsOK.transform, Words.OK));
        settingsOK.click = click;
        settingsOK.gameSettingsUtil = gameSettings.gameSettingsUtil;
        settingsOK.toActivate = mainPart;
        settingsOK.toDeactivate = settingsPart.gameObject;

        // The language processor re-labels the screen's 19 labels and the on/off texts shown in words.
        TextLanguageSet[] l = settingsLabels.ToArray();
        language.text1 = l[0]; language.text2 = l[1]; language.text3 = l[2]; language.text4 = l[3]; language.text5 = l[4];
        language.text6 = l[5]; language.text7 = l[6]; language.text8 = l[7]; language.text9 = l[8]; language.text10 = l[9];
        language.text11 = l[10]; language.text12 = l[11]; language.text13 = l[12]; language.text14 = l[13];
        language.text15 = l[14]; language.text16 = l[15]; language.text17 = l[16]; language.text18 = l[17];
        language.text19 = l[18];
        language.goreProcessor = gore;
        language.inertiaProcessor = cameraInertia;
        language.cameraYInvertProcessor = cameraYInvert;
        language.cameraXInvertProcessor = cameraXInvert;
    }

    // ---- plain builders

    static GameObject node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Text text(Transform parent, string name)
    {
        return node(name, parent).AddComponent<Text>();
    }

    // A Text with its ten inspector strings (Words order: English first).
    static TextLanguageSet label(Transform parent, string[] words)
    {
        GameObject go = node("Label", parent);
        go.AddComponent<Text>();
        TextLanguageSet set = go.AddComponent<TextLanguageSet>();
        set.english = words[0]; set.german = words[1]; set.spanish = words[2]; set.portuguese = words[3];
        set.french = words[4]; set.russian = words[5]; set.korean = words[6]; set.japanese = words[7];
        set.chinese = words[8]; set.italian = words[9];
        return set;
    }

    static GameObject button(Transform parent, string name, string[] words)
    {
        GameObject go = node(name, parent);
        if (words != null) label(go.transform, words);
        return go;
    }

    // A button that shows 'toActivate' and hides 'toDeactivate' (the main part unless another is given).
    TransitionButton transition(Transform parent, string name, string[] words, GameObject toActivate, GameObject toDeactivate = null)
    {
        TransitionButton b = button(parent, name, words).AddComponent<TransitionButton>();
        b.click = click;
        b.toActivate = toActivate;
        b.toDeactivate = toDeactivate != null ? toDeactivate : mainPart;
        return b;
    }

    SettingsArrow pageArrow(Transform settings, string name, bool isLeft)
    {
        SettingsArrow arrow = node(name, settings).AddComponent<SettingsArrow>();
        arrow.click = click;
        arrow.isLeftArrow = isLeft;
        arrow.gameplay = settingsPart.gameplay;
        arrow.graphics = settingsPart.graphics;
        arrow.cameraSettings = settingsPart.cameraPart;
        return arrow;
    }

    // A settings row: its label, the value text, and the two arrows that drive the row's IArrowProcessor.
    GameObject row(Transform page, string name, string[] words, out Text value)
    {
        GameObject go = node(name, page);
        settingsLabels.Add(label(go.transform, words));
        value = text(go.transform, "Value");
        LeftArrow left = node("LeftArrow", go.transform).AddComponent<LeftArrow>();
        left.click = click;
        left.arrowProcessorObject = go;
        RightArrow right = node("RightArrow", go.transform).AddComponent<RightArrow>();
        right.click = click;
        right.arrowProcessorObject = go;
        return go;
    }

    static GameObject keyField(Transform parent, string name, out InputField field)
    {
        GameObject go = node(name, parent);
        field = go.AddComponent<InputField>();
        return go;
    }

    // The scene's other parts (their own files) run after build(), while the canvas is still inactive: they put their
    // objects under the canvas or the menus above; Create() then switches the canvas on.
    partial void buildCampaigns();
    partial void buildWorkshop();
    partial void buildMaze();

    // The scene's texts in the game's ten languages (GameSettings' order: English, German, Spanish, Portuguese, French,
    // Russian, Korean, Japanese, Chinese, Italian).
    public static class Words
    {
        public static readonly string[] CODES = { "EN", "DE", "ES", "PT", "FR", "RU", "KO", "JA", "ZH", "IT" };
        public static readonly string[] CAMPAIGNS = { "CAMPAIGNS", "KAMPAGNEN", "CAMPAÑAS", "CAMPANHAS", "CAMPAGNES", "КАМПАНИИ", "캠페인", "キャンペーン", "战役", "CAMPAGNE" };
        public static readonly string[] SANDBOX = { "SANDBOX", "SANDKASTEN", "SANDBOX", "SANDBOX", "BAC À SABLE", "ПЕСОЧНИЦА", "샌드박스", "サンドボックス", "沙盒", "SANDBOX" };
        public static readonly string[] USER_BATTLES = { "YOUR BATTLES", "DEINE SCHLACHTEN", "TUS BATALLAS", "SUAS BATALHAS", "VOS BATAILLES", "ВАШИ БИТВЫ", "나의 전투", "あなたの戦い", "你的战斗", "LE TUE BATTAGLIE" };
        public static readonly string[] COMMUNITY_BATTLES = { "COMMUNITY BATTLES", "COMMUNITY-SCHLACHTEN", "BATALLAS DE LA COMUNIDAD", "BATALHAS DA COMUNIDADE", "BATAILLES DE LA COMMUNAUTÉ", "БИТВЫ СООБЩЕСТВА", "커뮤니티 전투", "コミュニティの戦い", "社区战斗", "BATTAGLIE DELLA COMUNITÀ" };
        public static readonly string[] EXIT = { "EXIT", "BEENDEN", "SALIR", "SAIR", "QUITTER", "ВЫХОД", "종료", "終了", "退出", "ESCI" };
        public static readonly string[] SETTINGS = { "SETTINGS", "EINSTELLUNGEN", "AJUSTES", "CONFIGURAÇÕES", "PARAMÈTRES", "НАСТРОЙКИ", "설정", "設定", "设置", "IMPOSTAZIONI" };
        public static readonly string[] LANGUAGE = { "LANGUAGE", "SPRACHE", "IDIOMA", "IDIOMA", "LANGUE", "ЯЗЫК", "언어", "言語", "语言", "LINGUA" };
        public static readonly string[] GORE = { "GORE", "BLUT", "SANGRE", "SANGUE", "GORE", "КРОВЬ", "유혈", "流血表現", "血腥", "SANGUE" };
        public static readonly string[] GLOBAL_VOLUME = { "GLOBAL VOLUME", "GESAMTLAUTSTÄRKE", "VOLUMEN GENERAL", "VOLUME GERAL", "VOLUME GÉNÉRAL", "ОБЩАЯ ГРОМКОСТЬ", "전체 볼륨", "全体音量", "总音量", "VOLUME GENERALE" };
        public static readonly string[] MENU_MUSIC = { "MENU MUSIC", "MENÜMUSIK", "MÚSICA DEL MENÚ", "MÚSICA DO MENU", "MUSIQUE DU MENU", "МУЗЫКА МЕНЮ", "메뉴 음악", "メニュー音楽", "菜单音乐", "MUSICA DEL MENU" };
        public static readonly string[] BATTLE_MUSIC = { "BATTLE MUSIC", "KAMPFMUSIK", "MÚSICA DE BATALLA", "MÚSICA DE BATALHA", "MUSIQUE DE BATAILLE", "МУЗЫКА БИТВЫ", "전투 음악", "戦闘音楽", "战斗音乐", "MUSICA DI BATTAGLIA" };
        public static readonly string[] AMBIENCE = { "AMBIENCE", "UMGEBUNG", "AMBIENTE", "AMBIENTE", "AMBIANCE", "ОКРУЖЕНИЕ", "환경음", "環境音", "环境音", "AMBIENTE" };
        public static readonly string[] RESOLUTION = { "RESOLUTION", "AUFLÖSUNG", "RESOLUCIÓN", "RESOLUÇÃO", "RÉSOLUTION", "РАЗРЕШЕНИЕ", "해상도", "解像度", "分辨率", "RISOLUZIONE" };
        public static readonly string[] ANTI_ALIASING = { "ANTI-ALIASING", "KANTENGLÄTTUNG", "ANTIALIASING", "ANTISSERRILHAMENTO", "ANTICRÉNELAGE", "СГЛАЖИВАНИЕ", "안티 앨리어싱", "アンチエイリアス", "抗锯齿", "ANTI-ALIASING" };
        public static readonly string[] SHADOWS = { "SHADOWS", "SCHATTEN", "SOMBRAS", "SOMBRAS", "OMBRES", "ТЕНИ", "그림자", "影", "阴影", "OMBRE" };
        public static readonly string[] BLOOM = { "BLOOM", "BLOOM", "RESPLANDOR", "BRILHO", "FLOU LUMINEUX", "СВЕЧЕНИЕ", "블룸", "ブルーム", "泛光", "BAGLIORE" };
        public static readonly string[] INERTIA = { "CAMERA INERTIA", "KAMERA-TRÄGHEIT", "INERCIA DE CÁMARA", "INÉRCIA DA CÂMERA", "INERTIE DE LA CAMÉRA", "ИНЕРЦИЯ КАМЕРЫ", "카메라 관성", "カメラの慣性", "镜头惯性", "INERZIA TELECAMERA" };
        public static readonly string[] INVERT_X = { "INVERT X AXIS", "X-ACHSE UMKEHREN", "INVERTIR EJE X", "INVERTER EIXO X", "INVERSER L'AXE X", "ИНВЕРСИЯ ОСИ X", "X축 반전", "X軸反転", "反转X轴", "INVERTI ASSE X" };
        public static readonly string[] INVERT_Y = { "INVERT Y AXIS", "Y-ACHSE UMKEHREN", "INVERTIR EJE Y", "INVERTER EIXO Y", "INVERSER L'AXE Y", "ИНВЕРСИЯ ОСИ Y", "Y축 반전", "Y軸反転", "反转Y轴", "INVERTI ASSE Y" };
        public static readonly string[] PANNING_SPEED = { "PANNING SPEED", "SCHWENKTEMPO", "VELOCIDAD DE DESPLAZAMIENTO", "VELOCIDADE DE MOVIMENTO", "VITESSE DE DÉPLACEMENT", "СКОРОСТЬ ПЕРЕМЕЩЕНИЯ", "이동 속도", "移動速度", "移动速度", "VELOCITÀ DI MOVIMENTO" };
        public static readonly string[] ROTATION_SPEED = { "ROTATION SPEED", "DREHTEMPO", "VELOCIDAD DE ROTACIÓN", "VELOCIDADE DE ROTAÇÃO", "VITESSE DE ROTATION", "СКОРОСТЬ ВРАЩЕНИЯ", "회전 속도", "回転速度", "旋转速度", "VELOCITÀ DI ROTAZIONE" };
        public static readonly string[] CONTROLS = { "CONTROLS", "STEUERUNG", "CONTROLES", "CONTROLES", "COMMANDES", "УПРАВЛЕНИЕ", "조작", "操作", "控制", "COMANDI" };
        public static readonly string[] RESET_CONTROLS = { "RESET CONTROLS", "STEUERUNG ZURÜCKSETZEN", "RESTABLECER CONTROLES", "REDEFINIR CONTROLES", "RÉINITIALISER", "СБРОСИТЬ", "초기화", "リセット", "重置", "RIPRISTINA" };
        public static readonly string[] OK = { "OK", "OK", "ACEPTAR", "OK", "OK", "ОК", "확인", "OK", "确定", "OK" };
        public static readonly string[] WHATS_NEW =
        {
            "WHAT'S NEW|||New animals, maps and the FPS maze.",
            "NEUIGKEITEN|||Neue Tiere, Karten und das FPS-Labyrinth.",
            "NOVEDADES|||Nuevos animales, mapas y el laberinto FPS.",
            "NOVIDADES|||Novos animais, mapas e o labirinto FPS.",
            "NOUVEAUTÉS|||Nouveaux animaux, cartes et le labyrinthe FPS.",
            "ЧТО НОВОГО|||Новые животные, карты и FPS-лабиринт.",
            "새로운 기능|||새로운 동물, 지도, FPS 미로.",
            "新着情報|||新しい動物、マップ、FPS迷路。",
            "新内容|||新动物、地图和FPS迷宫。",
            "NOVITÀ|||Nuovi animali, mappe e il labirinto FPS.",
        };
    }
}
