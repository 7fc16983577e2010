/*
 * Caches the win states of six sandbox battles in static fields, so menus can query them without
 * reading PlayerPrefs. Awake loads each SBB_BATTLEn_KEY and writes 0 for any missing key. Each
 * isBattleNWon method compares the cached value with
 * SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE. The answers are only as fresh as the
 * last Awake of an instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SandBoxBattlesCampaignProgress : MonoBehaviour
{
    private static string SBB_BATTLE6_KEY = "SBB_BATTLE6_KEY";
    private static string SBB_BATTLE5_KEY = "SBB_BATTLE5_KEY";
    private static string SBB_BATTLE4_KEY = "SBB_BATTLE4_KEY";
    private static string SBB_BATTLE3_KEY = "SBB_BATTLE3_KEY";
    private static string SBB_BATTLE2_KEY = "SBB_BATTLE2_KEY";
    private static string SBB_BATTLE1_KEY = "SBB_BATTLE1_KEY";

    /// <summary>
    /// These static caches stay 0 until Awake runs. A value saved to PlayerPrefs later is not seen
    /// until another instance awakes.
    /// </summary>
    private static int SBB_BATTLE6;
    private static int SBB_BATTLE5;
    private static int SBB_BATTLE4;
    private static int SBB_BATTLE3;
    private static int SBB_BATTLE2;
    private static int SBB_BATTLE1;

    private void Awake()
    {
        initIntSetting(ref SBB_BATTLE6, SBB_BATTLE6_KEY, 0);
        initIntSetting(ref SBB_BATTLE5, SBB_BATTLE5_KEY, 0);
        initIntSetting(ref SBB_BATTLE4, SBB_BATTLE4_KEY, 0);
        initIntSetting(ref SBB_BATTLE3, SBB_BATTLE3_KEY, 0);
        initIntSetting(ref SBB_BATTLE2, SBB_BATTLE2_KEY, 0);
        initIntSetting(ref SBB_BATTLE1, SBB_BATTLE1_KEY, 0);
    }

    /// <summary>
    /// For a missing key, the default is cached and also written back, so later HasKey checks find
    /// it. For example, with no SBB_BATTLE3_KEY stored, SBB_BATTLE3 becomes 0 and 0 is saved.
    /// </summary>
    private void initIntSetting(ref int settingValue, string settingKey, int defaultVal)
    {
        if (PlayerPrefs.HasKey(settingKey))
        {
            settingValue = PlayerPrefs.GetInt(settingKey);
        }
        else
        {
            settingValue = defaultVal;
            PlayerPrefs.SetInt(settingKey, defaultVal);
        }
    }

    /// <summary>
    /// This reads the cache only, and it is true only when the stored value exactly equals the
    /// victory value.
    /// </summary>
    public static bool isBattle1Won()
    {
        return SBB_BATTLE1 == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }

    public static bool isBattle2Won()
    {
        return SBB_BATTLE2 == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }

    public static bool isBattle3Won()
    {
        return SBB_BATTLE3 == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }

    public static bool isBattle4Won()
    {
        return SBB_BATTLE4 == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }
    public static bool isBattle5Won()
    {
        return SBB_BATTLE5 == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }

    public static bool isBattle6Won()
    {
        return SBB_BATTLE6 == SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE;
    }

}
