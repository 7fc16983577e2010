/*
 * Toggles the camera Y invert setting in GameSettings from either arrow button and shows its state
 * as ON or OFF in the selected language. Both arrow handlers call one private toggle, so the
 * direction clicked does not matter. The label is refreshed after each toggle and whenever the
 * object is enabled, which keeps it in line with the stored flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraYInvertProcessor : MonoBehaviour, IArrowProcessor{

    public Text text;

    /// <summary>
    /// Runs each time the object becomes active, so reopening the menu shows the current value.
    /// </summary>
    public void OnEnable() {
        setText();
    }

    public void processLeftArrowClick() {

        process();
    }

    public void processRightArrowClick() {

        process();
    }

    /// <summary>
    /// Writes the opposite of the current flag and then redraws the label; two clicks restore the
    /// original state.
    /// </summary>
    private void process() {
        if (GameSettings.isCameraYInvertOn()) {
            GameSettings.setCameraYInvertOff();
        }
        else {
            GameSettings.setCameraYInvertOn();
        }

        setText();
    }

    /// <summary>
    /// Public, so the label can be redrawn without toggling. It reads the flag and the language
    /// afresh on every call.
    /// </summary>
    public void setText() {
        if (GameSettings.isCameraYInvertOn()) {
            // There is one branch per language; a language with no branch here leaves the old text
            // unchanged.
            if (GameSettings.getLanguage() == Language.ENGLISH_UK) {
                text.text = "ON";
            }
            else if (GameSettings.getLanguage() == Language.GERMAN) {
                text.text = "ANGESCHALTET";
            }
            else if (GameSettings.getLanguage() == Language.SPANISH) {
                text.text = "ENCENDIDO";
            }
            else if (GameSettings.getLanguage() == Language.PORTUGUESE) {
                text.text = "LIGADAS";
            }
            else if (GameSettings.getLanguage() == Language.FRENCH) {
                text.text = "ALLUMÉ";
            }
            else if (GameSettings.getLanguage() == Language.RUSSIAN) {
                text.text = "ВКЛЮЧЕННЫЙ";
            }
            else if (GameSettings.getLanguage() == Language.KOREAN) {
                text.text = "사용";
            }
            else if (GameSettings.getLanguage() == Language.JAPANESE) {
                text.text = "オン";
            }
            else if (GameSettings.getLanguage() == Language.CHINESE) {
                text.text = "打开";
            }
            else if (GameSettings.getLanguage() == Language.ITALIAN) {
                text.text = "ACCESO";
            }
        }
        else {
            // The off words match the on branch, language by language.
            if (GameSettings.getLanguage() == Language.ENGLISH_UK) {
                text.text = "OFF";
            }
            else if (GameSettings.getLanguage() == Language.GERMAN) {
                text.text = "AUSGESCHALTET";
            }
            else if (GameSettings.getLanguage() == Language.SPANISH) {
                text.text = "APAGADO";
            }
            else if (GameSettings.getLanguage() == Language.PORTUGUESE) {
                text.text = "DESLIGADO";
            }
            else if (GameSettings.getLanguage() == Language.FRENCH) {
                text.text = "ÉTEINDRE";
            }
            else if (GameSettings.getLanguage() == Language.RUSSIAN) {
                text.text = "ВЫКЛЮЧЕН";
            }
            else if (GameSettings.getLanguage() == Language.KOREAN) {
                text.text = "껐다";
            }
            else if (GameSettings.getLanguage() == Language.JAPANESE) {
                text.text = "オフにしました";
            }
            else if (GameSettings.getLanguage() == Language.CHINESE) {
                text.text = "关闭";
            }
            else if (GameSettings.getLanguage() == Language.ITALIAN) {
                text.text = "SPENTO";
            }
        }
    }
}
