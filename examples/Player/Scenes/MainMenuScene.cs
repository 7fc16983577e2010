/*
 * Builds the "MainMenu" scene as a tree of GameObjects whose components are wired by setting their
 * public fields, so no scene file is needed. Create runs build() first, which makes the settings,
 * the translation, the camera and an inactive canvas, then the main menu, the update pop-up, the
 * info book and the settings screen. It then runs the campaign, workshop and maze builders, which
 * hang their objects under that same canvas and reuse its shared click sound, fader, blocker and
 * loading screen. The static helpers label, inLanguages and button are also called from the other
 * builders; inLanguages fills ten per-language fields by reflection, in Words' order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Scenes;

// The "MainMenu" scene's objects. The canvas is built inactive, its fields wired, and then switched on, as a scene loads:
// fields first, then Awake / OnEnable, then Start on the first frame.
public partial class MainMenuScene
{
    /// <summary>
    /// Set by each Create, so it always holds the latest menu; Program reads its mainPart and
    /// sandboxButton after the scene loads.
    /// </summary>
    public static MainMenuScene current;

    public GameSettings gameSettings;
    public Translation translation;
    public Camera mainCamera;
    public PostProcessingSettings postProcessingSettings;
    public GameObject canvas;
    /// <summary>
    /// One clip shared by every TransitionButton, the sandbox button, the ping component and each
    /// map button built in the other parts.
    /// </summary>
    public AudioClip click;
    /// <summary>
    /// The single ButtonPingAtCam handed to the book tabs, close buttons, booklet, page controls
    /// and community maps; it plays the shared click at the camera's position.
    /// </summary>
    public ButtonPingAtCam buttonPing;

    // The menu: its main part (6 buttons), the fader, the music, and the menus it reopens on return.
    public MainMenu mainMenu;
    /// <summary>
    /// The fader Animator given to MainMenu, the sandbox button and each campaign, user battle or
    /// community map button that changes scene.
    /// </summary>
    public Animator phader;
    public AudioSource music;
    public OnReturnToMainMenuScript onReturnToMainMenu;
    /// <summary>
    /// All four start inactive; blocker and loadingScreen are passed to every scene-changing
    /// button, and challengePart is filled by the maze builder.
    /// </summary>
    public GameObject mainPart, challengePart, blocker, loadingScreen;
    public RawImage logo;
    public TransitionButton campaignsButton, userBattlesButton, communityBattlesButton, settingsButton;
    /// <summary>
    /// The button that Program presses with OnPointerDown; its sceneToLoad is "Sandbox".
    /// </summary>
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
    /// <summary>
    /// Index-aligned with the tab names in buildInfoBook: 0 is units, 1 is sandbox, 2 is controls,
    /// and the later lines reach pages by these indexes.
    /// </summary>
    public BookPageSelect[] bookTabs;
    public BookLet controlsBooklet;
    public Button bookletPageRight, bookletPageLeft;
    public TextLanguageSet2 unitsPageTitle;
    public LabelLanguageSet sandboxGuide;
    public TransitionButton2 closeBookButton;
    public FirstClickOnSecondOff creditsButton;
    public GameObject creditsPanel;
    public CloseOnHighlight creditsCloseArea;

    // The settings screen.
    public SettingsScreen settings;


    /// <summary>
    /// The order is required: the part builders use canvas, mainPart, click, blocker and the empty
    /// menus that build() creates, and the canvas is switched on only after every field is set, so
    /// no component wakes up half-wired.
    /// </summary>
    public static MainMenuScene Create()
    {
        // current is assigned before any building, so it points at the new instance even while the
        // parts are still being added.
        current = new MainMenuScene();
        current.build();
        current.buildCampaigns();
        current.buildWorkshop();
        current.buildMaze();
        // The camera is its own root object and is already active; only what sits under the canvas
        // starts here.
        current.canvas.SetActive(true);
        return current;
    }

    /// <summary>
    /// gameSettings must exist before SettingsScreen.Create reads its gameSettingsUtil, and
    /// buildMainMenu must run before it, since it makes music and mainPart.
    /// </summary>
    void build()
    {
        gameSettings = Scenes.CreateGameSettings();
        translation = Scenes.CreateTranslation();
        click = new AudioClip();
        click.name = "Click";

        GameObject cam = new GameObject("Main Camera");
        // Tagged so that Unity's Camera.main, which looks cameras up by this tag, finds it.
        cam.tag = "MainCamera";
        mainCamera = cam.AddComponent<Camera>();
        cam.AddComponent<PostProcessVolume>();
        postProcessingSettings = cam.AddComponent<PostProcessingSettings>();
        // The PostProcessLayer is added on the same camera object and handed to the settings
        // component as its ppLayer.
        postProcessingSettings.ppLayer = cam.AddComponent<PostProcessLayer>();

        canvas = new GameObject("Canvas");
        // Deactivated before anything is added beneath it; Unity does not call Awake on components
        // under an inactive object until it is activated.
        canvas.SetActive(false);
        Transform root = canvas.transform;
        buttonPing = child("ButtonPingAtCam", root).AddComponent<ButtonPingAtCam>();
        buttonPing.click = click;
        buttonPing.cameraPosition = cam.transform;

        logo = child("Logo", root).AddComponent<RawImage>();
        TextureLanguage logoLanguage = logo.gameObject.AddComponent<TextureLanguage>();
        Texture2D[] logos = new Texture2D[10];
        // One 1×1 texture per language, named by its code, e.g. index 1 gives "Logo_DE".
        for (int i = 0; i < 10; i++) { logos[i] = new Texture2D(1, 1); logos[i].name = "Logo_" + Words.CODES[i]; }
        inLanguages(logoLanguage, logos);

        buildMainMenu(root);
        buildUpdatePopUp(root);
        buildInfoBook(root);
        settings = SettingsScreen.Create(root, click, gameSettings.gameSettingsUtil, music, logo.transform, mainPart);
        settingsButton.toActivate = settings.settingsPart.gameObject;
    }

    /// <summary>
    /// All target menus are created before any button, because each TransitionButton and
    /// OnReturnToMainMenuScript must receive them as fields.
    /// </summary>
    void buildMainMenu(Transform root)
    {
        phader = child("Phader", root).AddComponent<Animator>();
        blocker = inactive("BlockerForAllButtons", root);
        loadingScreen = inactive("LoadingScreen", root);
        challengePart = inactive("ChallengePart", root);

        campaignsMenu = inactive("CampaignsMenu", root);
        customBattlesMenu = inactive("CustomBattlesMenu", root);
        communityBattlesMenu = inactive("CommunityBattlesMenu", root);
        // The campaign menus are made empty here; buildCampaigns later adds each campaign's
        // script, map buttons and back button to them.
        tutorialCampaign = inactive("TutorialCampaign", root);
        humanSalvationCampaign = inactive("HumanSalvationCampaign", root);
        riseOfTheApesCampaign = inactive("RiseOfTheApesCampaign", root);
        fpsMapsCampaign = inactive("FPSMapsCampaign", root);
        fantasticBeastsCampaign = inactive("FantasticBeastsCampaign", root);
        deadRisingCampaign = inactive("DeadRisingCampaign", root);

        GameObject menu = child("MainMenu", root);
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
        mainPart = inactive("MainPart", root);
        MainPart part = mainPart.AddComponent<MainPart>();
        // Each time mainPart is enabled, this moves the logo to (0, 300, 0).
        MoveUIOnEnable logoPlace = mainPart.AddComponent<MoveUIOnEnable>();
        logoPlace.uiItem = logo.transform;
        logoPlace.position = new Vector3(0, 300, 0);
        // With no toDeactivate this button shows campaignsMenu and hides mainPart.
        campaignsButton = transition(mainPart.transform, "CampaignsButton", Words.CAMPAIGNS, campaignsMenu);
        sandboxButton = button(mainPart.transform, "SandboxButton", Words.SANDBOX).AddComponent<MoveToScene>();
        sandboxButton.click = click;
        sandboxButton.sceneToLoad = "Sandbox";
        sandboxButton.blockerForAllButton = blocker;
        sandboxButton.loadingScreen = loadingScreen;
        sandboxButton.phaderAnimator = phader;
        userBattlesButton = transition(mainPart.transform, "UserBattlesButton", Words.USER_BATTLES, customBattlesMenu);
        communityBattlesButton = transition(mainPart.transform, "CommunityBattlesButton", Words.COMMUNITY_BATTLES, communityBattlesMenu);
        // Built with nothing to show; build() sets toActivate once the settings screen exists.
        settingsButton = transition(mainPart.transform, "SettingsButton", Words.SETTINGS, null);
        exitButton = button(mainPart.transform, "ExitButton", Words.EXIT).AddComponent<ExitGame>();
        // button1 to button6 follow the order the buttons were created above.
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

    /// <summary>
    /// The pop-up starts inactive under UpdateSummary; the script keeps the key
    /// "UPDATE_SUMMARY_KEY", and its close button only hides the pop-up.
    /// </summary>
    void buildUpdatePopUp(Transform root)
    {
        GameObject summary = child("UpdateSummary", root);
        updateSummary = summary.AddComponent<UpdateSummaryScript>();
        updateSummary.updateKey = "UPDATE_SUMMARY_KEY";
        updateSummary.updatePopUp = inactive("UpdatePopUp", summary.transform);
        updateSummary.text = text("Text", updateSummary.updatePopUp.transform, "");
        // Each WHATS_NEW entry holds "|||" as a line break, as in the tutorial texts.
        inLanguages(updateSummary, Words.WHATS_NEW);
        TransitionButton2 close = child("CloseButton", updateSummary.updatePopUp.transform).AddComponent<TransitionButton2>();
        close.buttonPingAtCam = buttonPing;
        close.toDeactivate = updateSummary.updatePopUp;
    }

    /// <summary>
    /// The book starts inactive; the info button shows it, and the close button inside it hides it.
    /// </summary>
    void buildInfoBook(Transform root)
    {
        infoBook = inactive("InfoBook", root).AddComponent<Book>();
        infoButton = child("InfoButton", root).AddComponent<ActivateButton>();
        infoButton.buttonPingAtCam = buttonPing;
        infoButton.toActivate = infoBook.gameObject;
        closeBookButton = child("CloseButton", infoBook.transform).AddComponent<TransitionButton2>();
        closeBookButton.buttonPingAtCam = buttonPing;
        closeBookButton.toDeactivate = infoBook.gameObject;

        string[] tabs = { "UnitsTab", "SandboxTab", "ControlsTab" };
        bookTabs = new BookPageSelect[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            GameObject tab = child(tabs[i], infoBook.transform);
            bookTabs[i] = tab.AddComponent<BookPageSelect>();
            bookTabs[i].buttonPingAtCam = buttonPing;
            bookTabs[i].bookScript = infoBook;
            bookTabs[i].buttonAnimator = tab.AddComponent<Animator>();
            // The page name comes from the tab name, e.g. "ControlsTab" gives "ControlsPage",
            // which also starts inactive.
            bookTabs[i].page = inactive(tabs[i].Replace("Tab", "Page"), infoBook.transform);
        }
        // The book starts on the first tab, so the units page and its animator count as the
        // current ones.
        infoBook.currentButtonAnimator = bookTabs[0].buttonAnimator;
        infoBook.currentPage = bookTabs[0].page;

        // The controls page leafs through its sheets.
        controlsBooklet = bookTabs[2].page.AddComponent<BookLet>();
        controlsBooklet.buttonPingAtCam = buttonPing;
        controlsBooklet.pagesObject = child("Sheets", bookTabs[2].page.transform).transform;
        // Four sheets, Sheet1 to Sheet4, under the booklet's "Sheets" object.
        for (int i = 1; i <= 4; i++) child("Sheet" + i, controlsBooklet.pagesObject);
        // pageControls wires the booklet's pageRight and pageLeft to two Buttons and returns the
        // Text that becomes the booklet's pageInfo.
        controlsBooklet.pageInfo = pageControls(bookTabs[2].page.transform, controlsBooklet.pageRight, controlsBooklet.pageLeft,
            out bookletPageRight, out bookletPageLeft);

        // The units page's title, a world text; the sandbox page's guide, a picture for each language.
        unitsPageTitle = child("Title", bookTabs[0].page.transform).AddComponent<TextLanguageSet2>();
        // The TextMesh is what makes this title a world text rather than a UI Text.
        unitsPageTitle.gameObject.AddComponent<TextMesh>();
        inLanguages(unitsPageTitle, Words.UNITS);
        sandboxGuide = child("Guide", bookTabs[1].page.transform).AddComponent<LabelLanguageSet>();
        GameObject[] guides = new GameObject[10];
        // One guide object per language, e.g. index 8 is "Guide_ZH", given to the label set in
        // language order.
        for (int i = 0; i < 10; i++) guides[i] = child("Guide_" + Words.CODES[i], sandboxGuide.transform);
        inLanguages(sandboxGuide, guides);

        // The panel starts hidden; the credits button gets it as its menu, and the close area
        // inside it deactivates it.
        creditsPanel = inactive("CreditsPanel", root);
        creditsButton = child("CreditsButton", root).AddComponent<FirstClickOnSecondOff>();
        creditsButton.buttonPingAtCam = buttonPing;
        creditsButton.menu = creditsPanel;
        creditsCloseArea = child("CloseArea", creditsPanel.transform).AddComponent<CloseOnHighlight>();
        creditsCloseArea.toDeactivate = creditsPanel;
    }

    // ---- plain builders

    // A Text with its ten inspector strings (Words order: English first).
    internal static TextLanguageSet label(Transform parent, string[] words)
    {
        // Every label is a child named "Label" holding both the UI Text and the component that
        // picks its string by language.
        GameObject go = child("Label", parent);
        go.AddComponent<Text>();
        TextLanguageSet set = go.AddComponent<TextLanguageSet>();
        inLanguages(set, words);
        return set;
    }

    // Sets a localised component's ten per-language fields (english ... italian), in Words' order.
    internal static void inLanguages(Component set, object[] values)
    {
        // These names and their order must match the array order in Words; values[5], for example,
        // goes into the "russian" field.
        string[] fields = { "english", "german", "spanish", "portuguese", "french", "russian", "korean", "japanese", "chinese", "italian" };
        // Fields are looked up on the runtime type: a component without one of the ten fields
        // makes GetField return null and SetValue throw, fewer than ten values throws
        // IndexOutOfRangeException, and a value of the wrong type makes SetValue throw
        // ArgumentException.
        for (int i = 0; i < fields.Length; i++) set.GetType().GetField(fields[i]).SetValue(set, values[i]);
    }

    /// <summary>
    /// With null words the button has no label, as the back and OK buttons built in the other parts
    /// do.
    /// </summary>
    internal static GameObject button(Transform parent, string name, string[] words)
    {
        GameObject go = child(name, parent);
        if (words != null) label(go.transform, words);
        return go;
    }

    // A button that shows 'toActivate' and hides 'toDeactivate' (the main part unless another is given).
    TransitionButton transition(Transform parent, string name, string[] words, GameObject toActivate, GameObject toDeactivate = null)
    {
        TransitionButton b = button(parent, name, words).AddComponent<TransitionButton>();
        b.click = click;
        b.toActivate = toActivate;
        // A null toDeactivate means mainPart, e.g. the main menu's campaigns button;
        // campaignOpener passes campaignsMenu instead.
        b.toDeactivate = toDeactivate != null ? toDeactivate : mainPart;
        return b;
    }

    // The scene's other parts (their own files) run after build(), while the canvas is still inactive: they put their
    // objects under the canvas or the menus above; Create() then switches the canvas on.
    partial void buildCampaigns();
    /// <summary>
    /// buildWorkshop fills communityBattlesMenu, and buildMaze fills challengePart and adds a
    /// button to mainPart.
    /// </summary>
    partial void buildWorkshop();
    partial void buildMaze();

    // The scene's texts in the game's ten languages (GameSettings' order: English, German, Spanish, Portuguese, French,
    // Russian, Korean, Japanese, Chinese, Italian).
    public static class Words
    {
        /// <summary>
        /// Language codes used in object and asset names; index i matches the i-th string of every
        /// array below.
        /// </summary>
        public static readonly string[] CODES = { "EN", "DE", "ES", "PT", "FR", "RU", "KO", "JA", "ZH", "IT" };
        public static readonly string[] CAMPAIGNS = { "CAMPAIGNS", "KAMPAGNEN", "CAMPAÑAS", "CAMPANHAS", "CAMPAGNES", "КАМПАНИИ", "캠페인", "キャンペーン", "战役", "CAMPAGNE" };
        public static readonly string[] SANDBOX = { "SANDBOX", "SANDKASTEN", "SANDBOX", "SANDBOX", "BAC À SABLE", "ПЕСОЧНИЦА", "샌드박스", "サンドボックス", "沙盒", "SANDBOX" };
        public static readonly string[] USER_BATTLES = { "YOUR BATTLES", "DEINE SCHLACHTEN", "TUS BATALLAS", "SUAS BATALHAS", "VOS BATAILLES", "ВАШИ БИТВЫ", "나의 전투", "あなたの戦い", "你的战斗", "LE TUE BATTAGLIE" };
        public static readonly string[] COMMUNITY_BATTLES = { "COMMUNITY BATTLES", "COMMUNITY-SCHLACHTEN", "BATALLAS DE LA COMUNIDAD", "BATALHAS DA COMUNIDADE", "BATAILLES DE LA COMMUNAUTÉ", "БИТВЫ СООБЩЕСТВА", "커뮤니티 전투", "コミュニティの戦い", "社区战斗", "BATTAGLIE DELLA COMUNITÀ" };
        public static readonly string[] UNITS = { "UNITS", "EINHEITEN", "UNIDADES", "UNIDADES", "UNITÉS", "ЮНИТЫ", "유닛", "ユニット", "单位", "UNITÀ" };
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
