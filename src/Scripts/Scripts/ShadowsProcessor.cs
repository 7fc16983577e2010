/*
 * Toggles the shadow setting stored in GameSettings from either arrow and shows its state as a
 * word in the current language. Both arrows call the same toggle, so either direction flips on to
 * off and back. setText is public so LanguageProcessor can redraw it after a language change, and
 * it also runs on each enable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShadowsProcessor : MonoBehaviour, IArrowProcessor
{
    public Text text;

    void OnEnable()
    {
        setText();
    }

    public void processLeftArrowClick()
    {
        processArrow();
    }

    public void processRightArrowClick()
    {
        processArrow();
    }

    /// <summary>
    /// Reads the current state and writes the opposite, then redraws. Each click is one flip, so
    /// two clicks return to the starting state.
    /// </summary>
    private void processArrow()
    {
        if (GameSettings.areShadowsOn())
        {
            GameSettings.setShadowsOff();
        }
        else
        {
            GameSettings.setShadowsOn();
        }

        setText();
    }

    /// <summary>
    /// Chooses one of two ten-way tables, on or off, by the shadow flag, then picks the entry by
    /// language number 1 to 10. The order matches the other language scripts: 1 is English and 10
    /// is Italian. A number outside 1 to 10 leaves the text unchanged.
    /// </summary>
    public void setText()
    {
        if (GameSettings.areShadowsOn())
        {
            if (GameSettings.getLanguage() == 1)
            {
                text.text = "ON";
            }
            else if (GameSettings.getLanguage() == 2)
            {
                text.text = "ANGESCHALTET";
            }
            else if (GameSettings.getLanguage() == 3)
            {
                text.text = "ENCENDIDO";
            }
            else if (GameSettings.getLanguage() == 4)
            {
                text.text = "LIGADAS";
            }
            else if (GameSettings.getLanguage() == 5)
            {
                text.text = "ALLUMÉ";
            }
            else if (GameSettings.getLanguage() == 6)
            {
                text.text = "ВКЛЮЧЕННЫЙ";
            }
            else if (GameSettings.getLanguage() == 7)
            {
                text.text = "사용";
            }
            else if (GameSettings.getLanguage() == 8)
            {
                text.text = "オン";
            }
            else if (GameSettings.getLanguage() == 9)
            {
                text.text = "打开";
            }
            else if (GameSettings.getLanguage() == 10)
            {
                text.text = "ACCESO";
            }
        }
        else
        {
            // The off words, in the same language order as the on branch above.
            if (GameSettings.getLanguage() == 1)
            {
                text.text = "OFF";
            }
            else if (GameSettings.getLanguage() == 2)
            {
                text.text = "AUSGESCHALTET";
            }
            else if (GameSettings.getLanguage() == 3)
            {
                text.text = "APAGADO";
            }
            else if (GameSettings.getLanguage() == 4)
            {
                text.text = "DESLIGADO";
            }
            else if (GameSettings.getLanguage() == 5)
            {
                text.text = "ÉTEINDRE";
            }
            else if (GameSettings.getLanguage() == 6)
            {
                text.text = "ВЫКЛЮЧЕН";
            }
            else if (GameSettings.getLanguage() == 7)
            {
                text.text = "껐다";
            }
            else if (GameSettings.getLanguage() == 8)
            {
                text.text = "オフにしました";
            }
            else if (GameSettings.getLanguage() == 9)
            {
                text.text = "关闭";
            }
            else if (GameSettings.getLanguage() == 10)
            {
                text.text = "SPENTO";
            }
        }

    }

}
