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
}
