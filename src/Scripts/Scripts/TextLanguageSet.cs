/*
 * Localizes a UI Text. It holds one string per language and writes the one matching GameSettings'
 * language number into the Text on this object. At Start it first looks up its english string in
 * the Translation tables, trying MobileTexts and then SteamTexts only if nothing matched. On a
 * match, the table row replaces the other nine strings. Keys found in neither table are recorded
 * once in Translation.MobileTextsNotMatched with their inspector strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextLanguageSet : MonoBehaviour
{
    /// <summary>
    /// Set in Start and null until then. An OnEnable that runs before Start therefore does nothing,
    /// and Start fills the text instead.
    /// </summary>
    private Text text;

    public String english;
    public String german;
    public String spanish;
    public String portuguese;
    public String french;
    public String russian;
    public String korean;
    public String japanese;
    public String chinese;
    public String italian;

    void Start()
    {
        text = GetComponent<Text>();
        // The table lookup comes before setLanguage so the first display already uses the table
        // strings rather than the inspector ones.
        TryMatchMobileTrans();
        setLanguage();

    }
    public void OnEnable()
    {
        setLanguage();

    }
    

    public void setLanguage()
    {
        if (text != null)
        {
            if (GameSettings.getLanguage() == 1)
            {
                text.text = english;
            }
            else if (GameSettings.getLanguage() == 2)
            {
                text.text = german;
            }
            else if (GameSettings.getLanguage() == 3)
            {
                text.text = spanish;
            }
            else if (GameSettings.getLanguage() == 4)
            {
                text.text = portuguese;
            }
            else if (GameSettings.getLanguage() == 5)
            {
                text.text = french;
            }
            else if (GameSettings.getLanguage() == 6)
            {
                text.text = russian;
            }
            else if (GameSettings.getLanguage() == 7)
            {
                text.text = korean;
            }
            else if (GameSettings.getLanguage() == 8)
            {
                text.text = japanese;
            }
            else if (GameSettings.getLanguage() == 9)
            {
                text.text = chinese;
            }
            else if (GameSettings.getLanguage() == 10)
            {
                text.text = italian;
            }
        }
    }

    /// <summary>
    /// english is the lookup key. A row matches when its element 0 equals the key, and elements 1
    /// to 9 supply german through italian in field order. Rows with no elements are skipped.
    /// </summary>
    private void TryMatchMobileTrans()
    {
        String key = english;
        bool isMatchMobile = false;

        foreach (var item in Translation.MobileTexts)
        {
            if (item.Value.Count > 0)
            {
                var value = item.Value[0];
                // The loop does not stop at a match, so if several rows share the key, the last
                // one wins.
                if (key.Equals(value))
                {
                    german = item.Value[1];                    
                    spanish = item.Value[2];                    
                    portuguese = item.Value[3];                    
                    french = item.Value[4];                    
                    russian = item.Value[5];                    
                    korean = item.Value[6];                    
                    japanese = item.Value[7];                    
                    chinese = item.Value[8];                    
                    italian = item.Value[9];
                    isMatchMobile = true;

                    // Matched keys go into a shared list without duplicates, even when many
                    // objects carry the same english text.
                    if (!Translation.MobileTextsMatched.Contains(key))
                    {
                        Translation.MobileTextsMatched.Add(key);
                    }                    
                }
            }
        }
        if (!isMatchMobile)
        {
            foreach (var item in Translation.SteamTexts)
            {
                if (item.Value.Count > 0)
                {
                    var value = item.Value[0];
                    if (key.Equals(value))
                    {
                        german = item.Value[1];                        
                        spanish = item.Value[2];                        
                        portuguese = item.Value[3];
                        french = item.Value[4];                        
                        russian= item.Value[5];                        
                        korean= item.Value[6];                        
                        japanese= item.Value[7];                        
                        chinese= item.Value[8];                        
                        italian= item.Value[9];
                        isMatchMobile = true;

                        // Steam matches are recorded in the same MobileTextsMatched list as mobile
                        // matches.
                        if (!Translation.MobileTextsMatched.Contains(key))
                        {
                            Translation.MobileTextsMatched.Add(key);
                        }

                    }
                }
            }
        }

        // Example: a key found in neither table is stored as a ten-item row of its own strings,
        // key first. A second object with the same key adds nothing but still logs the current
        // count.
        if (!isMatchMobile)
        {
            if (!Translation.MobileTextsNotMatched.ContainsKey(key))
            {
                var list = new List<string>();
                list.Add(key);
                list.Add(german);
                list.Add(spanish);
                list.Add(portuguese);
                list.Add(french);
                list.Add(russian);
                list.Add(korean);
                list.Add(japanese);
                list.Add(chinese);
                list.Add(italian);
                Translation.MobileTextsNotMatched.Add(key, list);
            }
            // Logs the key and the number of unmatched keys recorded so far.
            Debug.Log("匹配不成功, Key: " + key + ", 匹配不成功的有" + Translation.MobileTextsNotMatched.Count + "个");
        }
    }

}
