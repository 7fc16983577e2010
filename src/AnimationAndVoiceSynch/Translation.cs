/*
 * Loads the Steam translation asset, once per run by the first instance to wake, into static
 * tables and creates empty mobile collections for other code to fill.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Translation : MonoBehaviour
{
    public static Dictionary<int, List<string>> MobileTexts;
    public static Dictionary<int, List<string>> SteamTexts;

    public static List<string> MobileTextsMatched;
    public static Dictionary<string, List<string>> MobileTextsNotMatched;

    public TextAsset SteamTranslationFile;

    private static bool done;

    // Once: one row of SteamTranslationFile a text, its ten languages tab-separated in GameSettings' language order (1 = English).
    private void Awake()
    {
        // The flag is static, so later instances skip loading and share the first one's tables.
        if (done)
        {
            return;
        }
        done = true;
        MobileTexts = new Dictionary<int, List<string>>();
        SteamTexts = new Dictionary<int, List<string>>();
        MobileTextsMatched = new List<string>();
        MobileTextsNotMatched = new Dictionary<string, List<string>>();
        foreach (string row in SteamTranslationFile.text.Split('\n'))
        {
            if (row.Trim().Length > 0)
            {
                // Keys come from Count, so skipped blank rows take no key: rows "a", "", "b" get
                // keys 0 and 1; TrimEnd drops a CRLF carriage return before splitting on tabs.
                SteamTexts.Add(SteamTexts.Count, new List<string>(row.TrimEnd('\r').Split('\t')));
            }
        }
    }
}
