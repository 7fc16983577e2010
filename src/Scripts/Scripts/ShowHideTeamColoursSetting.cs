/*
 * Binds an input field to the key that toggles team colours, stored in GameSettings. Edits are
 * saved in lower case and the stored key is written back in upper case. An empty field is refilled
 * with the stored key instead of being saved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowHideTeamColoursSetting : MonoBehaviour
{
    public InputField input;

    public void Start()
    {
        this.input.onValueChanged.AddListener(delegate (string a)
        {
            this.ValueChangeCheck();
        });
    }

    public void OnEnable()
    {
        this.input.text = GameSettings.getTeamColourToggleKey().ToUpper();
    }

    public void ValueChangeCheck()
    {
        if (input.text == "")
        {
            input.text = GameSettings.getTeamColourToggleKey().ToUpper();
        }
        else
        {
            GameSettings.setTeamColourToggleKey(input.text.ToLower());
            input.text = GameSettings.getTeamColourToggleKey().ToUpper();
        }
    }
}
