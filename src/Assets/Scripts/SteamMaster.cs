/*
 * Wraps Steam achievement calls behind the static steamEnabled switch and
 * SteamManager.Initialized, so callers can use them safely when Steam is off or not ready.
 * OnEnable turns on the SteamManager script only when steamEnabled is true.
 */
using UnityEngine;

public class SteamMaster : MonoBehaviour
{
    public SteamManager steamManagerScript;
    public static bool steamEnabled = true;

    private void OnEnable()
    {
        if (steamEnabled)
        {
            steamManagerScript.enabled = true;
        }
        
    }


    public static void setAchievement(string achievementName)
    {
        if (steamEnabled)
        {
            if (SteamManager.Initialized)
            {
                Steamworks.SteamUserStats.SetAchievement(achievementName);
                // Stats are stored right after the achievement is set, so the change is sent to
                // Steam at once.
                Steamworks.SteamUserStats.StoreStats();
            }
        }
        
    }

    public static bool getAchievementStatus(string achievementName)
    {
        bool b = false;
        if (steamEnabled)
        {
            if (SteamManager.Initialized)
            {
                
                Steamworks.SteamUserStats.GetAchievement(achievementName, out b);
            }
        }

        // Returns false whenever Steam is disabled or not initialized.
        return b;
        
    }

    public static void resetAllAchievements()
    {
        if (steamEnabled)
        {
            if (SteamManager.Initialized)
            {
               
                // Passing true also clears achievements, not just stats.
                Steamworks.SteamUserStats.ResetAllStats(true);
            }
        }
    }
}
