// Stand-in for Steamworks.NET's SteamManager and SteamUserStats (the Steam client is a sign-in and distribution service, not rebuilt).
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    private void OnEnable() { Initialized = true; }
    private void OnDisable() { Initialized = false; }
    private void OnDestroy() { Initialized = false; }
}

namespace Steamworks
{
    // The achievements of the run, kept in memory.
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool SetAchievement(string name) { achieved.Add(name); return true; }
        public static bool GetAchievement(string name, out bool achievedFlag) { achievedFlag = achieved.Contains(name); return true; }
        public static bool StoreStats() { return true; }
        public static bool ResetAllStats(bool achievementsToo) { if (achievementsToo) { achieved.Clear(); } return true; }
    }
}
