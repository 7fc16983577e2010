/*
 * Loads player preferences from Unity's PlayerPrefs into static fields once per process, then
 * exposes static getters and setters for them. On the first Awake of any GameSettings instance,
 * each int, float and string setting is read from its PlayerPrefs key, or set to a default that is
 * also written back. The four music volumes are then loaded into a shared dictionary, and the
 * attached GameSettingsUtil applies the display settings. Each setter updates both the cached
 * static and its PlayerPrefs entry. Only resolution, anti-aliasing and shadows reach the engine,
 * and only through GameSettingsUtil; the other setters change the stored value alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSettings : MonoBehaviour 
{
    /// <summary>
    /// Static, so it outlives this component and stays set across scene loads and extra
    /// GameSettings instances; only the first Awake in the process loads anything.
    /// </summary>
    private static bool initiated = false;
    /// <summary>
    /// One maximum volume per BACKGROUND_MUSIC_TYPE, including GLOBAL, filled by initAudioVolumes;
    /// the volume getters index into it, so calling them before the first Awake throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<BACKGROUND_MUSIC_TYPE, float> audioMaxVolumes = new Dictionary<BACKGROUND_MUSIC_TYPE, float>();
    /// <summary>
    /// Must be assigned in the inspector on the first instance to wake, because Awake calls
    /// applyAllSettings on it after loading.
    /// </summary>
    public GameSettingsUtil gameSettingsUtil;

    /// <summary>
    /// Each setting is a const PlayerPrefs key paired with a static cache; on/off settings use 1
    /// for on and 0 for off.
    /// </summary>
    private const string CAMERA_INERTIA_KEY = "CAMERA_INERTIA_KEY";
    private static int CAMERA_INERTIA;

    private const string CAMERA_YINVERT_KEY = "CAMERA_YINVERT_KEY";
    private static int CAMERA_YINVERT;

    private const string CAMERA_XINVERT_KEY = "CAMERA_XINVERT_KEY";
    private static int CAMERA_XINVERT;

    private const string LANGUAGE_KEY = "LANGUAGE_KEY";
    private static int LANGUAGE;

    private const string ANTI_ALIASING_KEY = "ANTI_ALIASING_KEY";
    public const int AA_FXAA = 2;
    private static int ANTI_ALIASING;

    private const string RESOLUTION_KEY = "RESOLUTION_KEY";
    private static int RESOLUTION;

    private const string SHADOWS_KEY = "SHADOWS_KEY";
    private static int SHADOWS;

    private const string GORE_KEY = "GORE_KEY";
    private static int GORE;

    private const string BLOOM_KEY = "BLOOM_KEY";
    private static int BLOOM;

    private const string PATHFINDING_KEY = "PATHFINDING_KEY";
    private static int PATHFINDING;
    private const string BATTLE_MUSIC_VOLUME_KEY = "BATTLE_MUSIC_VOLUME_KEY";
    private const string AMBIENCE_MUSIC_VOLUME_KEY = "AMBIENCE_MUSIC_VOLUME_KEY";
    private const string MAINMENU_MUSIC_VOLUME_KEY = "MAINMENU_MUSIC_VOLUME_KEY";

    private const string GLOBAL_VOLUME_KEY = "GLOBAL_VOLUME_KEY";

    /// <summary>
    /// For key bindings, the *_KEY_KEY const is the PlayerPrefs name and the *_KEY static holds the
    /// bound key as a string.
    /// </summary>
    private const string TEAM_COLOUR_TOGGLE_KEY_KEY = "TEAM_COLOUR_TOGGLE_KEY_KEY";
    private static string TEAM_COLOUR_TOGGLE_KEY;

    private const string CAM_ROTATE_SPEED_KEY = "CAM_ROTATE_SPEED_KEY";
    private static float CAM_ROTATE_SPEED;

    private const string CAM_PANNING_SPEED_KEY = "CAM_PANNING_SPEED_KEY";
    private static float CAM_PANNING_SPEED;

    private const string BACK_PANNING_KEY_KEY = "BACK_PANNING_KEY_KEY";
    private static string BACK_PANNING_KEY;

    private const string FORWARD_PANNING_KEY_KEY = "FORWARD_PANNING_KEY_KEY";
    private static string FORWARD_PANNING_KEY;

    private const string LEFT_PANNING_KEY_KEY = "LEFT_PANNING_KEY_KEY";
    private static string LEFT_PANNING_KEY;

    private const string RIGHT_PANNING_KEY_KEY = "RIGHT_PANNING_KEY_KEY";
    private static string RIGHT_PANNING_KEY;

    private const string UP_PANNING_KEY_KEY = "UP_PANNING_KEY_KEY";
    private static string UP_PANNING_KEY;

    private const string DOWN_PANNING_KEY_KEY = "DOWN_PANNING_KEY_KEY";
    private static string DOWN_PANNING_KEY;

    private const string FPS_KEY_KEY = "FPS_KEY_KEY";
    private static string FPS_KEY;

    private const string PAUSE_KEY_KEY = "PAUSE_KEY_KEY";
    private static string PAUSE_KEY;

    private const string SHOW_HP_KEY_KEY = "SHOW_HP_KEY_KEY";
    private static string SHOW_HP_KEY;

    private const string SHOW_ANIM_PROPS_KEY_KEY = "SHOW_ANIM_PROPS_KEY_KEY";
    private static string SHOW_ANIM_PROPS_KEY;

    /// <summary>
    /// Default bindings, written to PlayerPrefs the first time a binding has no saved value.
    /// </summary>
    public const string TEAM_COLOUR_TOGGLE_DEFAULT_KEY = "c";
    public const string BACK_PANNING_DEFAULT_KEY = "s";
    public const string FORWARD_PANNING_DEFAULT_KEY = "w";
    public const string LEFT_PANNING_DEFAULT_KEY = "a";
    public const string RIGHT_PANNING_DEFAULT_KEY = "d";
    public const string UP_PANNING_DEFAULT_KEY = "e";
    public const string DOWN_PANNING_DEFAULT_KEY = "q";
    public const string FPS_DEFAULT_KEY = "f";
    public const string PAUSE_DEFAULT_KEY = "p";
    public const string SHOW_HP_DEFAULT_KEY = "h";
    public const string SHOW_ANIM_PROPS_DEFAULT_KEY = "j";

    void Awake() 
    {
        // The guard makes the Add calls in initAudioVolumes run only once, since Dictionary.Add
        // throws ArgumentException for a key already present.
        if (!initiated) {
            initiated = true;
            // Anti-aliasing defaults to 4, the value GameSettingsUtil passes straight to
            // QualitySettings.antiAliasing.
            initIntSetting(ref ANTI_ALIASING, ANTI_ALIASING_KEY, 4);
            initIntSetting(ref CAMERA_INERTIA, CAMERA_INERTIA_KEY, 1);
            initIntSetting(ref CAMERA_YINVERT, CAMERA_YINVERT_KEY, 0);
            initIntSetting(ref CAMERA_XINVERT, CAMERA_XINVERT_KEY, 0);
            initIntSetting(ref LANGUAGE, LANGUAGE_KEY, 1);
            // Resolution code 1 is the 1920x1080 case in GameSettingsUtil.applyResolution.
            initIntSetting(ref RESOLUTION, RESOLUTION_KEY, 1);
            initIntSetting(ref SHADOWS, SHADOWS_KEY, 1);
            initIntSetting(ref GORE, GORE_KEY, 1);
            initIntSetting(ref BLOOM, BLOOM_KEY, 1);
            initIntSetting(ref PATHFINDING, PATHFINDING_KEY, 1);
            initFloatSetting(ref CAM_PANNING_SPEED, CAM_PANNING_SPEED_KEY, 1.0f);
            initFloatSetting(ref CAM_ROTATE_SPEED, CAM_ROTATE_SPEED_KEY, 1.0f);
            initStringSetting(ref TEAM_COLOUR_TOGGLE_KEY, TEAM_COLOUR_TOGGLE_KEY_KEY, TEAM_COLOUR_TOGGLE_DEFAULT_KEY);
            initStringSetting(ref BACK_PANNING_KEY, BACK_PANNING_KEY_KEY, BACK_PANNING_DEFAULT_KEY);
            initStringSetting(ref FORWARD_PANNING_KEY, FORWARD_PANNING_KEY_KEY, FORWARD_PANNING_DEFAULT_KEY);
            initStringSetting(ref LEFT_PANNING_KEY, LEFT_PANNING_KEY_KEY, LEFT_PANNING_DEFAULT_KEY);
            initStringSetting(ref RIGHT_PANNING_KEY, RIGHT_PANNING_KEY_KEY, RIGHT_PANNING_DEFAULT_KEY);
            initStringSetting(ref UP_PANNING_KEY, UP_PANNING_KEY_KEY, UP_PANNING_DEFAULT_KEY);
            initStringSetting(ref DOWN_PANNING_KEY, DOWN_PANNING_KEY_KEY, DOWN_PANNING_DEFAULT_KEY);
            initStringSetting(ref FPS_KEY, FPS_KEY_KEY, FPS_DEFAULT_KEY);
            initStringSetting(ref PAUSE_KEY, PAUSE_KEY_KEY, PAUSE_DEFAULT_KEY);
            initStringSetting(ref SHOW_HP_KEY, SHOW_HP_KEY_KEY, SHOW_HP_DEFAULT_KEY);
            initStringSetting(ref SHOW_ANIM_PROPS_KEY, SHOW_ANIM_PROPS_KEY_KEY, SHOW_ANIM_PROPS_DEFAULT_KEY);
            initAudioVolumes();
            // Runs last because applyAllSettings reads the statics through the getters; before
            // loading they would still hold 0.
            gameSettingsUtil.applyAllSettings();
        }
    }

    /// <summary>
    /// Loads the four volumes, using the saved float when its key exists and 1.0 otherwise; unlike
    /// the init*Setting helpers, a missing volume is not written back, so its key stays absent
    /// until a volume setter runs.
    /// </summary>
    private void initAudioVolumes() 
    {
        if (PlayerPrefs.HasKey(BATTLE_MUSIC_VOLUME_KEY)) {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.BATTLE_MUSIC, PlayerPrefs.GetFloat(BATTLE_MUSIC_VOLUME_KEY));
        }
        else {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.BATTLE_MUSIC, 1.0f);
        }

        if (PlayerPrefs.HasKey(AMBIENCE_MUSIC_VOLUME_KEY)) {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.AMBIENCE_MUSIC, PlayerPrefs.GetFloat(AMBIENCE_MUSIC_VOLUME_KEY));
        }
        else {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.AMBIENCE_MUSIC, 1.0f);
        }

        if (PlayerPrefs.HasKey(MAINMENU_MUSIC_VOLUME_KEY)) {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.MAIN_MENU_MUSIC, PlayerPrefs.GetFloat(MAINMENU_MUSIC_VOLUME_KEY));
        }
        else {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.MAIN_MENU_MUSIC, 1.0f);
        }

        if (PlayerPrefs.HasKey(GLOBAL_VOLUME_KEY)) {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.GLOBAL, PlayerPrefs.GetFloat(GLOBAL_VOLUME_KEY));
        }
        else {
            audioMaxVolumes.Add(BACKGROUND_MUSIC_TYPE.GLOBAL, 1.0f);
        }
    }

    /// <summary>
    /// Reads a string setting into the ref target, or stores defaultVal both there and in
    /// PlayerPrefs so later launches find the key; the float and int helpers below follow the same
    /// pattern.
    /// </summary>
    private void initStringSetting(ref string settingValue, string settingKey, string defaultVal) 
    {
        if (PlayerPrefs.HasKey(settingKey)) {
            settingValue = PlayerPrefs.GetString(settingKey);
        }
        else {
            settingValue = defaultVal;
            PlayerPrefs.SetString(settingKey, defaultVal);
        }
    }

    private void initFloatSetting(ref float settingValue, string settingKey, float defaultVal) 
    {
        if (PlayerPrefs.HasKey(settingKey)) {
            settingValue = PlayerPrefs.GetFloat(settingKey);
        }
        else {
            settingValue = defaultVal;
            PlayerPrefs.SetFloat(settingKey, defaultVal);
        }
    }

    private void initIntSetting(ref int settingValue, string settingKey, int defaultVal) 
    {
        if (PlayerPrefs.HasKey(settingKey)) {
            settingValue = PlayerPrefs.GetInt(settingKey);
        }
        else {
            settingValue = defaultVal;
            PlayerPrefs.SetInt(settingKey, defaultVal);
        }
    }

    /// <summary>
    /// The float setters store the new value in memory and in PlayerPrefs. Nothing here applies
    /// them; callers read them back through the getters.
    /// </summary>
    public static void setCameraRotateSpeed(float camRotateSpeed) 
    {
        CAM_ROTATE_SPEED = camRotateSpeed;
        PlayerPrefs.SetFloat(CAM_ROTATE_SPEED_KEY, camRotateSpeed);
    }

    public static float getCameraRotateSpeed()
    {
        return CAM_ROTATE_SPEED;
    }

    public static void setCameraPanningSpeed(float camPanningSpeed)
    {
        CAM_PANNING_SPEED = camPanningSpeed;
        PlayerPrefs.SetFloat(CAM_PANNING_SPEED_KEY, camPanningSpeed);
    }

    public static float getCameraPanningSpeed()
    {
        return CAM_PANNING_SPEED;
    }

    /// <summary>
    /// Indexer assignment replaces the entry in the shared dictionary, so code that later calls
    /// getAmbienceMusicVolume sees the new value.
    /// </summary>
    public static void setAmbienceMusicVolume(float volume) 
    {
        audioMaxVolumes[BACKGROUND_MUSIC_TYPE.AMBIENCE_MUSIC] = volume;
        PlayerPrefs.SetFloat(AMBIENCE_MUSIC_VOLUME_KEY, volume);
    }

    /// <summary>
    /// Returns the cached value, not the PlayerPrefs copy; both agree once a setter has run.
    /// </summary>
    public static float getAmbienceMusicVolume() 
    {
        return audioMaxVolumes[BACKGROUND_MUSIC_TYPE.AMBIENCE_MUSIC];
    }

    public static void setBattleMusicVolume(float volume) 
    {
        audioMaxVolumes[BACKGROUND_MUSIC_TYPE.BATTLE_MUSIC] = volume;
        PlayerPrefs.SetFloat(BATTLE_MUSIC_VOLUME_KEY, volume);
    }

    public static float getBattleMusicVolume() 
    {
        return audioMaxVolumes[BACKGROUND_MUSIC_TYPE.BATTLE_MUSIC];
    }

    public static void setMainMenuMusicVolume(float volume) 
    {
        audioMaxVolumes[BACKGROUND_MUSIC_TYPE.MAIN_MENU_MUSIC] = volume;
        PlayerPrefs.SetFloat(MAINMENU_MUSIC_VOLUME_KEY, volume);
    }

    public static float getMainMenuMusicVolume() 
    {
        return audioMaxVolumes[BACKGROUND_MUSIC_TYPE.MAIN_MENU_MUSIC];
    }

    /// <summary>
    /// GLOBAL is kept in the same dictionary as the music types, so it is set and read like them.
    /// </summary>
    public static void setGlobalVolume(float volume)
    {
        audioMaxVolumes[BACKGROUND_MUSIC_TYPE.GLOBAL] = volume;
        PlayerPrefs.SetFloat(GLOBAL_VOLUME_KEY, volume);
    }

    public static float getGlobalVolume()
    {
        return audioMaxVolumes[BACKGROUND_MUSIC_TYPE.GLOBAL];
    }

    /// <summary>
    /// Any string is stored as given, including one already bound to another action; no check is
    /// made against the other bindings.
    /// </summary>
    public static void setTeamColourToggleKey(string toggleKey) 
    {
        TEAM_COLOUR_TOGGLE_KEY = toggleKey;
        PlayerPrefs.SetString(TEAM_COLOUR_TOGGLE_KEY_KEY, TEAM_COLOUR_TOGGLE_KEY);
    }

    public static string getTeamColourToggleKey() 
    {
        return TEAM_COLOUR_TOGGLE_KEY;
    }

    /// <summary>
    /// The panning, FPS, pause and display bindings below all follow the same store-and-persist
    /// pattern.
    /// </summary>
    public static void setBackPanningKey(string backPanningKey)
    {
        BACK_PANNING_KEY = backPanningKey;
        PlayerPrefs.SetString(BACK_PANNING_KEY_KEY, backPanningKey);
    }

    public static string getBackPanningKey()
    {
        return BACK_PANNING_KEY;
    }

    public static void setForwardPanningKey(string forwardPanningKey)
    {
        FORWARD_PANNING_KEY = forwardPanningKey;
        PlayerPrefs.SetString(FORWARD_PANNING_KEY_KEY, forwardPanningKey);
    }

    public static string getForwardPanningKey()
    {
        return FORWARD_PANNING_KEY;
    }

    public static void setLeftPanningKey(string leftPanningKey)
    {
        LEFT_PANNING_KEY = leftPanningKey;
        PlayerPrefs.SetString(LEFT_PANNING_KEY_KEY, leftPanningKey);
    }

    public static string getLeftPanningKey()
    {
        return LEFT_PANNING_KEY;
    }

    public static void setRightPanningKey(string rightPanningKey)
    {
        RIGHT_PANNING_KEY = rightPanningKey;
        PlayerPrefs.SetString(RIGHT_PANNING_KEY_KEY, rightPanningKey);
    }

    public static string getRightPanningKey()
    {
        return RIGHT_PANNING_KEY;
    }

    public static void setDownPanningKey(string downPanningKey)
    {
        DOWN_PANNING_KEY = downPanningKey;
        PlayerPrefs.SetString(DOWN_PANNING_KEY_KEY, downPanningKey);
    }

    public static string getDownPanningKey()
    {
        return DOWN_PANNING_KEY;
    }

    public static void setUpPanningKey(string upPanningKey)
    {
        UP_PANNING_KEY = upPanningKey;
        PlayerPrefs.SetString(UP_PANNING_KEY_KEY, upPanningKey);
    }

    public static string getUpPanningKey()
    {
        return UP_PANNING_KEY;
    }

    public static void setFPSKey(string fpsKey)
    {
        FPS_KEY = fpsKey;
        PlayerPrefs.SetString(FPS_KEY_KEY, fpsKey);
    }

    public static string getFPSKey()
    {
        return FPS_KEY;
    }

    /// <summary>
    /// Gore is read at hit time by PiercerScript, so toggling it affects the next hit without any
    /// apply step.
    /// </summary>
    public static void setGoreOn() 
    {
        GORE = 1;
        PlayerPrefs.SetInt(GORE_KEY, 1);
    }

    public static void setGoreOff() 
    {
        GORE = 0;
        PlayerPrefs.SetInt(GORE_KEY, 0);
    }

    /// <summary>
    /// Compares with 1, so any other stored int, such as 2, reads as off; the other is* checks work
    /// the same way.
    /// </summary>
    public static bool isGoreOn() 
    {
        return GORE == 1;
    }

    /// <summary>
    /// Bloom is only stored here; nothing in this class applies it to a post-processing component.
    /// </summary>
    public static void setBloomOn() 
    {
        BLOOM = 1;
        PlayerPrefs.SetInt(BLOOM_KEY, 1);
    }

    public static void setBoomOff() 
    {
        BLOOM = 0;
        PlayerPrefs.SetInt(BLOOM_KEY, 0);
    }

    public static bool isBloomOn() 
    {
        return BLOOM == 1;
    }

    /// <summary>
    /// Pathfinding defaults to on (1) at first load.
    /// </summary>
    public static void setPathFindingOn() 
    {
        PATHFINDING = 1;
        PlayerPrefs.SetInt(PATHFINDING_KEY, 1);
    }

    public static void setPathFindingOff() 
    {
        PATHFINDING = 0;
        PlayerPrefs.SetInt(PATHFINDING_KEY, 0);
    }
    public static bool isPathFindingOn() 
    {
        return PATHFINDING == 1;
    }

    /// <summary>
    /// Changing this does not touch QualitySettings until GameSettingsUtil.applyShadows is called.
    /// </summary>
    public static void setShadowsOn() 
    {
        SHADOWS = 1;
        PlayerPrefs.SetInt(SHADOWS_KEY, 1);
    }

    public static void setShadowsOff() 
    {
        SHADOWS = 0;
        PlayerPrefs.SetInt(SHADOWS_KEY, 0);
    }

    public static bool areShadowsOn() 
    {
        return SHADOWS == 1;
    }

    /// <summary>
    /// Codes 1 to 6 map to fixed resolutions in GameSettingsUtil.applyResolution, and other values
    /// are ignored there. The value is only stored here, so callers must call applyResolution for
    /// it to take effect.
    /// </summary>
    public static void setResolution(int resolution) 
    {
        RESOLUTION = resolution;
        PlayerPrefs.SetInt(RESOLUTION_KEY, resolution);
    }

    public static int getResolution() 
    {
        return RESOLUTION;
    }

    /// <summary>
    /// Stored unchecked and later assigned directly to QualitySettings.antiAliasing by
    /// GameSettingsUtil.applyAntiAliasing.
    /// </summary>
    public static void setAntiAliasing(int antiAliasing) 
    {
        ANTI_ALIASING = antiAliasing;
        PlayerPrefs.SetInt(ANTI_ALIASING_KEY, antiAliasing);
    }

    public static int getAntiAliasing() 
    {
        return ANTI_ALIASING;
    }

    /// <summary>
    /// Stored as a bare int defaulting to 1; this class gives the numbers no meaning.
    /// </summary>
    public static void setLanguage(int language) 
    {
        LANGUAGE = language;
        PlayerPrefs.SetInt(LANGUAGE_KEY, language);
    }

    public static int getLanguage() 
    {
        return LANGUAGE;
    }

    /// <summary>
    /// Camera inertia defaults to on (1), while both invert flags default to off (0).
    /// </summary>
    public static void setCameraInertiaOn() 
    {
        CAMERA_INERTIA = 1;
        PlayerPrefs.SetInt(CAMERA_INERTIA_KEY, 1);
    }

    public static void setCameraInertiaOff() 
    {
        CAMERA_INERTIA = 0;
        PlayerPrefs.SetInt(CAMERA_INERTIA_KEY, 0);
    }

    public static bool isCameraInertiaOn() 
    {
        return CAMERA_INERTIA == 1;
    }

    public static void setCameraYInvertOn() 
    {
        CAMERA_YINVERT = 1;
        PlayerPrefs.SetInt(CAMERA_YINVERT_KEY, 1);
    }

    public static void setCameraYInvertOff() 
    {
        CAMERA_YINVERT = 0;
        PlayerPrefs.SetInt(CAMERA_YINVERT_KEY, 0);
    }

    public static bool isCameraYInvertOn() 
    {
        return CAMERA_YINVERT == 1;
    }

    public static void setCameraXInvertOn()
    {
        CAMERA_XINVERT = 1;
        PlayerPrefs.SetInt(CAMERA_XINVERT_KEY, 1);
    }

    public static void setCameraXInvertOff()
    {
        CAMERA_XINVERT = 0;
        PlayerPrefs.SetInt(CAMERA_XINVERT_KEY, 0);
    }

    public static bool isCameraXInvertOn() 
    {
        return CAMERA_XINVERT == 1;
    }

    /// <summary>
    /// Stored under PAUSE_KEY_KEY, defaulting to "p".
    /// </summary>
    public static void setPauseBattleKey(string key)
    {
        PAUSE_KEY = key;
        PlayerPrefs.SetString(PAUSE_KEY_KEY, key);
    }

    public static string getPauseBattleKey()
    {
        return PAUSE_KEY;
    }

    /// <summary>
    /// The show-HP and show-anim-props bindings default to "h" and "j".
    /// </summary>
    public static void setShowHPKey(string key)
    {
        SHOW_HP_KEY = key;
        PlayerPrefs.SetString(SHOW_HP_KEY_KEY, key);
    }

    public static string getShowHPKey()
    {
        return SHOW_HP_KEY;
    }

    public static void setShowAnimPropsKey(string key)
    {
        SHOW_ANIM_PROPS_KEY = key;
        PlayerPrefs.SetString(SHOW_ANIM_PROPS_KEY_KEY, key);
    }

    public static string getShowAnimPropsKey()
    {
        return SHOW_ANIM_PROPS_KEY;
    }
}
