/*
 * Binds an input field to the pause-battle key in GameSettings. The field shows the stored key in
 * upper case, and each edit is saved in lower case and then read back. Clearing the field restores
 * the stored key instead of saving an empty one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseBattleKeySetting : MonoBehaviour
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
        this.input.text = GameSettings.getPauseBattleKey().ToUpper();
    }

    public void ValueChangeCheck()
    {
        if (input.text == "")
        {
            input.text = GameSettings.getPauseBattleKey().ToUpper();
        }
        else
        {
            GameSettings.setPauseBattleKey(input.text.ToLower());
            input.text = GameSettings.getPauseBattleKey().ToUpper();
        }
    }
}
