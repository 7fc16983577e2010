/*
 * Uses the same per-language string choice as TextLanguageSet, but for a 3D TextMesh on this
 * object and with no Translation table lookup, so the ten inspector strings are used as they are.
 * The text is set at Start and again on each enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextLanguageSet2 : MonoBehaviour
{
    /// <summary>
    /// Null until Start, so an OnEnable that runs before Start skips the update, and Start applies
    /// it.
    /// </summary>
    private TextMesh text;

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
        text = GetComponent<TextMesh>();
        setLanguage();

    }
    public void OnEnable()
    {
        setLanguage();

    }


    public void setLanguage()
    {
        // Nothing happens when the object has no TextMesh component.
        if (text != null)
        {
            // Language numbers 1 to 10 map to the fields in declaration order; any other value
            // leaves the text as it was.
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
}
