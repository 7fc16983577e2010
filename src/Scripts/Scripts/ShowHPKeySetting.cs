/*
 * Binds an input field to the show-HP key in GameSettings. The key is shown upper case and saved
 * lower case on each edit, then read back into the field. Clearing the field puts the stored key
 * back rather than saving an empty one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowHPKeySetting : MonoBehaviour
{
    public InputField input;

    public void Start()
    {
        this.input.onValueChanged.AddListener(delegate(string a)
        {
            this.ValueChangeCheck();
        });
    }

    public void OnEnable()
    {
        this.input.text = GameSettings.getShowHPKey().ToUpper();
    }

    public void ValueChangeCheck()
    {
        if (input.text == "")
        {
            input.text = GameSettings.getShowHPKey().ToUpper();
        }
        else
        {
            GameSettings.setShowHPKey(input.text.ToLower());
            input.text = GameSettings.getShowHPKey().ToUpper();
        }    
    }
}
