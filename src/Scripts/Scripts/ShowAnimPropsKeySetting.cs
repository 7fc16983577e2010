/*
 * Binds an input field to the key that shows animation properties, stored in GameSettings. The
 * field shows the key in upper case, and each edit is saved in lower case and then read back. An
 * empty field restores the stored key instead of saving an empty one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowAnimPropsKeySetting : MonoBehaviour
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
        this.input.text = GameSettings.getShowAnimPropsKey().ToUpper();
    }

    public void ValueChangeCheck()
    {
        if (input.text == "")
        {
            input.text = GameSettings.getShowAnimPropsKey().ToUpper();
        }
        else
        {
            GameSettings.setShowAnimPropsKey(input.text.ToLower());
            input.text = GameSettings.getShowAnimPropsKey().ToUpper();
        }
    }
}
