/*
 * Shows and edits the map's path-finding mode through a dropdown and a localized description. The
 * dropdown is zero-based while the main script's mode is one-based, so values shift by one each
 * way. After any read or change, the description is rebuilt from the mode now stored. Mode 1
 * selects the straight-line sentence and mode 2 the obstacle-avoiding one, each picked by the
 * language code from the game settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PathFindingPopUp : MonoBehaviour {
    public SandboxMainScript mainScript;
    public Text              descriptionText;
    public Dropdown          pathFindingDropDown;

    public void OnEnable() {
        // Dropdown index 0 stands for mode 1 and index 1 for mode 2.
        pathFindingDropDown.value = mainScript.getPathFinding() - 1;
        setText();
    }

    public void OnChange() {
        // Reverses the shift: choosing index 1 stores mode 2.
        mainScript.setPathFinding(pathFindingDropDown.value + 1);
        // The text follows the mode read back from the main script, not the dropdown value itself.
        setText();
    }

    void setText() {
        // Modes other than 1 and 2 leave the previous description in place.
        if (mainScript.getPathFinding() == 1) {
            setNoneText();
        } else if (mainScript.getPathFinding() == 2) {
            setDynamicText();
        }
    }

    void setNoneText() {
        // Language codes 1 to 10 each carry one translation of the same sentence; any other code
        // leaves the text unchanged.
        if (GameSettings.getLanguage() == 1) {
            descriptionText.text = "Animals will move in a straight line towards " +
                "the target.";
        } else if (GameSettings.getLanguage() == 2) {
            descriptionText.text = "Die Tiere bewegen sich in einer geraden Linie " +
                "auf das Ziel zu.";
        } else if (GameSettings.getLanguage() == 3) {
            descriptionText.text = "Los animales se moverán en línea recta hacia " +
                "el objetivo.";
        } else if (GameSettings.getLanguage() == 4) {
            descriptionText.text = "Os animais se moverão em linha reta em direção " +
                "ao alvo.";
        } else if (GameSettings.getLanguage() == 5) {
            descriptionText.text = "Les animaux se déplaceront en ligne droite vers la " +
                "cible.";
        } else if (GameSettings.getLanguage() == 6) {
            descriptionText.text = "Животные будут двигаться по прямой линии к цели.";
        } else if (GameSettings.getLanguage() == 7) {
            descriptionText.text = "동물은 목표를 향해 직선으로 움직입니다.";
        } else if (GameSettings.getLanguage() == 8) {
            descriptionText.text = "動物はターゲットに向かって直線的に移動します。";
        } else if (GameSettings.getLanguage() == 9) {
            descriptionText.text = "动物将沿直线向目标移动。";
        } else if (GameSettings.getLanguage() == 10) {
            descriptionText.text = "Gli animali si muoveranno in linea retta verso " +
                "il bersaglio.";
        }
    }

    void setDynamicText() {
        // Uses the same language codes as setNoneText, here with the obstacle-avoidance sentence.
        if (GameSettings.getLanguage() == 1) {
            descriptionText.text = "Animals will avoid static and dynamic objects.";
        } else if (GameSettings.getLanguage() == 2) {
            descriptionText.text = "Tiere vermeiden statische und dynamische Objekte.";
        } else if (GameSettings.getLanguage() == 3) {
            descriptionText.text = "Los animales evitarán objetos estáticos y " +
                "dinámicos.";
        } else if (GameSettings.getLanguage() == 4) {
            descriptionText.text = "Os animais evitarão objetos estáticos e dinâmicos.";
        } else if (GameSettings.getLanguage() == 5) {
            descriptionText.text = "Les animaux éviteront les objets statiques et " +
                "dynamiques.";
        } else if (GameSettings.getLanguage() == 6) {
            descriptionText.text = "Животные будут избегать статических и динамических" +
                " объектов.";
        } else if (GameSettings.getLanguage() == 7) {
            descriptionText.text = "동물은 정적 및 동적 물체를 피합니다.";
        } else if (GameSettings.getLanguage() == 8) {
            descriptionText.text = "動物は静的および動的オブジェクトを避けます。";
        } else if (GameSettings.getLanguage() == 9) {
            descriptionText.text = "动物会避免使用静态和动态物体。";
        } else if (GameSettings.getLanguage() == 10) {
            descriptionText.text = "Gli animali eviteranno oggetti statici e dinamici.";
        }
    }
}
