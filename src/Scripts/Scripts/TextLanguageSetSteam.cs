/*
 * Fills a UI Text from row Index of Translation.SteamTexts, taking the column for the current
 * language. Language number n is read as column n - 1, so language 1 uses column 0. It runs at
 * Start and on each enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextLanguageSetSteam : MonoBehaviour
{
    public int Index;
    private Text text;
    

    void Start()
    {       
        text = GetComponent<Text>();
        setLanguage();

    }
    public void OnEnable()
    {
        setLanguage();

    }
    /// <summary>
    /// Static helper that needs no component; it returns an empty string when index is at or past
    /// the end of the table.
    /// </summary>
    public static string GetTranslateTextByIndex(int index)
    {
        if (index < Translation.SteamTexts.Count)
        {
            return Translation.SteamTexts[index][GameSettings.getLanguage() - 1];
        }
        else
        {
            return "";
        }
    }

    public void setLanguage()
    {
        // A negative Index is skipped without any message; an Index past the end logs an error and
        // leaves the text unchanged.
        if (text != null && Index >= 0)
        {
            if (Index < Translation.SteamTexts.Count)
            {
                text.text = Translation.SteamTexts[Index][GameSettings.getLanguage() - 1];
            }
            else
            {
                Debug.LogError("index  is overflow:"+ Index);
            }
        }
    }
}
