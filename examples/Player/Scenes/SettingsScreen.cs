/*
 * Builds the settings screen's object tree in code and wires each setting's processor, arrow and
 * key field to the fields the scene file would otherwise fill. Create stores the click sound, then
 * build makes the settings part and its three inactive pages, fills each page with rows through
 * row, adds the key fields and the OK button, and finally hands the collected labels to the
 * language processor. The helpers share the click field and the settingsLabels list, so click must
 * be set before build, and labels must be added in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static MainMenuScene;
using static Scenes;

// The settings screen, as the main menu and the sandbox hold it: three pages (gameplay, graphics, camera) and OK.
public class SettingsScreen
{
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

    /// <summary>
    /// Collects every TextLanguageSet in creation order: SETTINGS, then one per row on each page,
    /// CONTROLS, RESET_CONTROLS and OK. The order fixes which languageN field each label lands in.
    /// </summary>
    readonly List<TextLanguageSet> settingsLabels = new List<TextLanguageSet>();
    /// <summary>
    /// Read by pageArrow, row and the buttons while build runs, so it has to be set before build is
    /// called.
    /// </summary>
    AudioClip click;

    // Builds the screen under 'root', inactive; OK applies the settings, hides the screen and shows 'back'. The logo,
    // where there is one, moves up while the screen is shown.
    public static SettingsScreen Create(Transform root, AudioClip click, GameSettingsUtil gameSettingsUtil, AudioSource music,
        Transform logo, GameObject back)
    {
        // The instance is built before it is returned, so callers only ever get a fully wired
        // screen.
        SettingsScreen screen = new SettingsScreen();
        // Must come before build, whose arrows and buttons copy this clip when they are made.
        screen.click = click;
        screen.build(root, gameSettingsUtil, music, logo, back);
        return screen;
    }

    void build(Transform root, GameSettingsUtil gameSettingsUtil, AudioSource music, Transform logo, GameObject back)
    {
        // The part starts inactive, so its components' Awake waits until the screen is first
        // shown.
        settingsPart = inactive("SettingsPart", root).AddComponent<SettingsPart>();
        Transform settings = settingsPart.transform;
        if (logo != null)
        {
            // It sits on the settings part itself, so it triggers whenever that object is switched
            // on. It places the logo at local height 450.
            MoveUIOnEnable logoPlace = settingsPart.gameObject.AddComponent<MoveUIOnEnable>();
            logoPlace.uiItem = logo;
            logoPlace.position = new Vector3(0, 450, 0);
        }
        settingsLabels.Add(label(settings, Words.SETTINGS));
        // All three pages start inactive. The page arrows are what switch between them.
        Transform gameplay = inactive("Gameplay", settings).transform;
        Transform graphics = inactive("Graphics", settings).transform;
        Transform cameraPage = inactive("Camera", settings).transform;
        // These three must be set before the pageArrow calls below, which copy them from
        // settingsPart.
        settingsPart.gameplay = gameplay.gameObject;
        settingsPart.graphics = graphics.gameObject;
        settingsPart.cameraPart = cameraPage.gameObject;
        settingsPageLeft = pageArrow(settings, "PageLeft", true);
        settingsPageRight = pageArrow(settings, "PageRight", false);

        Text t;
        // row returns the row's own object, and its arrows point at that object. Adding the
        // processor there lets the arrows find it. The out Text becomes the processor's value
        // text.
        language = row(gameplay, "Language", Words.LANGUAGE, out t).AddComponent<LanguageProcessor>(); language.languageText = t;
        gore = row(gameplay, "Gore", Words.GORE, out t).AddComponent<GoreProcessor>(); gore.text = t;
        globalVolume = row(gameplay, "GlobalVolume", Words.GLOBAL_VOLUME, out t).AddComponent<GlobalVolumeMainMenuProcessor>(); globalVolume.text = t;
        mainMenuVolume = row(gameplay, "MainMenuVolume", Words.MENU_MUSIC, out t).AddComponent<MainMenuVolumeMainMenuProcessor>(); mainMenuVolume.text = t;
        // The menu-volume row also gets the music source it adjusts.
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
        Transform keys = child("Controls", cameraPage).transform;
        // keys is an active child of the camera page, so the bindings show and hide with that
        // page.
        settingsLabels.Add(label(keys, Words.CONTROLS));
        InputField f;
        // Each binding is its own object, holding an InputField and the setting that reads it.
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
        // No action is passed to the button. The ControlsResetButton component added to it
        // supplies the behaviour.
        controlsReset = button(keys, "ResetControlsButton", null).AddComponent<ControlsResetButton>();
        settingsLabels.Add(label(controlsReset.transform, Words.RESET_CONTROLS));
        controlsReset.click = click;
        // The reset button gets every binding's field, so it can rewrite all of them at once. It
        // must run after all the keyField calls above.
        controlsReset.inputBack = backKey.input; controlsReset.inputForward = forwardKey.input;
        controlsReset.inputLeft = leftKey.input; controlsReset.inputRight = rightKey.input;
        controlsReset.inputUp = upKey.input; controlsReset.inputDown = downKey.input;
        controlsReset.inputTeamMarking = teamColoursKey.input; controlsReset.inputFPSKey = fpsKey.input;
        // showHPKey's field goes to inputShowAnimHPKey, as named.
        controlsReset.inputPauseBattleKey = pauseKey.input; controlsReset.inputShowAnimHPKey = showHPKey.input;
        controlsReset.inputShowAnimPropsKey = showAnimPropsKey.input;

        // OK applies the settings through gameSettingsUtil, then swaps the settings part for
        // 'back'.
        settingsOK = button(settings, "OKButton", null).AddComponent<SettingsOKButton>();
        settingsLabels.Add(label(settingsOK.transform, Words.OK));
        settingsOK.click = click;
        settingsOK.gameSettingsUtil = gameSettingsUtil;
        settingsOK.toActivate = back;
        settingsOK.toDeactivate = settingsPart.gameObject;

        // The language processor re-labels the screen's 19 labels and the on/off texts shown in words.
        TextLanguageSet[] l = settingsLabels.ToArray();
        // The mapping follows build order. For example, l[0] is SETTINGS, l[1] to l[6] are the
        // gameplay rows Language to Ambience, and l[18] is OK. Inserting a row shifts every later
        // index. With fewer than 19 labels, l[18] throws.
        language.text1 = l[0]; language.text2 = l[1]; language.text3 = l[2]; language.text4 = l[3]; language.text5 = l[4];
        language.text6 = l[5]; language.text7 = l[6]; language.text8 = l[7]; language.text9 = l[8]; language.text10 = l[9];
        language.text11 = l[10]; language.text12 = l[11]; language.text13 = l[12]; language.text14 = l[13];
        language.text15 = l[14]; language.text16 = l[15]; language.text17 = l[16]; language.text18 = l[17];
        language.text19 = l[18];
        // These four processors show their values in words, so a language change has to refresh
        // them.
        language.goreProcessor = gore;
        language.inertiaProcessor = cameraInertia;
        language.cameraYInvertProcessor = cameraYInvert;
        language.cameraXInvertProcessor = cameraXInvert;
    }

    /// <summary>
    /// Every arrow receives the same three pages. isLeft is the only thing that tells the left
    /// arrow from the right one.
    /// </summary>
    SettingsArrow pageArrow(Transform settings, string name, bool isLeft)
    {
        SettingsArrow arrow = child(name, settings).AddComponent<SettingsArrow>();
        arrow.click = click;
        arrow.isLeftArrow = isLeft;
        // The pages are read from settingsPart, so this helper works only after build has assigned
        // them.
        arrow.gameplay = settingsPart.gameplay;
        arrow.graphics = settingsPart.graphics;
        arrow.cameraSettings = settingsPart.cameraPart;
        return arrow;
    }

    // A settings row: its label, the value text, and the two arrows that drive the row's IArrowProcessor.
    GameObject row(Transform page, string name, string[] words, out Text value)
    {
        // The label is added to settingsLabels before anything else, which keeps the row's place
        // in the language order.
        GameObject go = child(name, page);
        settingsLabels.Add(label(go.transform, words));
        value = text("Value", go.transform, "");
        // Both arrows name the row object rather than a component. The processor the caller adds
        // later on that same object is what they drive.
        LeftArrow left = child("LeftArrow", go.transform).AddComponent<LeftArrow>();
        left.click = click;
        left.arrowProcessorObject = go;
        RightArrow right = child("RightArrow", go.transform).AddComponent<RightArrow>();
        right.click = click;
        right.arrowProcessorObject = go;
        return go;
    }

    /// <summary>
    /// It is static because, unlike row, it reads neither click nor settingsLabels. The caller adds
    /// the matching key setting to the returned object.
    /// </summary>
    static GameObject keyField(Transform parent, string name, out InputField field)
    {
        GameObject go = child(name, parent);
        field = go.AddComponent<InputField>();
        return go;
    }
}
