/*
 * Updates a description label whenever the static-setting dropdown changes. Dropdown value 0 picks
 * the moving-blocks text and value 1 picks the static-blocks text, and within each the current
 * language code from GameSettings picks the translation.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingBlocksStaticSetting : MonoBehaviour
{
    public Text descriptionText;
    public Dropdown staticSettingDown;

    /// <summary>
    /// The label is only written here, so it changes only when a dropdown change calls this.
    /// </summary>
    public void OnChange()
    {
        setText();
    }

    void setText()
    {
        // Dropdown values other than 0 and 1 leave the label unchanged.
        if (staticSettingDown.value == 0)
        {
            setDynamicText();
        }
        else if (staticSettingDown.value == 1)
        {
            setStaticText();
        }
    }

    /// <summary>
    /// Language codes 1 to 10 each have their own translation. Any other code leaves the label as
    /// it was.
    /// </summary>
    void setDynamicText()
    {
        // GameSettings.getLanguage is called again for each branch until one matches.
        if (GameSettings.getLanguage() == 1)
        {
            descriptionText.text = "Building blocks can be moved by animals and explosions.";
        }
        else if (GameSettings.getLanguage() == 2)
        {
            descriptionText.text = "Bausteine können durch Tiere und Explosionen bewegt werden.";
        }
        else if (GameSettings.getLanguage() == 3)
        {
            descriptionText.text = "Los bloques de construcción pueden ser movidos por animales y explosiones.";
        }
        else if (GameSettings.getLanguage() == 4)
        {
            descriptionText.text = "Os blocos de construção podem ser movidos por animais e explosões.";
        }
        else if (GameSettings.getLanguage() == 5)
        {
            descriptionText.text = "Les blocs de construction peuvent être déplacés par des animaux et des explosions.";
        }
        else if (GameSettings.getLanguage() == 6)
        {
            descriptionText.text = "Строительные блоки могут быть перемещены животными и взрывами.";
        }
        else if (GameSettings.getLanguage() == 7)
        {
            descriptionText.text = "빌딩 블록은 동물과 폭발에 의해 움직일 수 있습니다.";
        }
        else if (GameSettings.getLanguage() == 8)
        {
            descriptionText.text = "ビルディングブロックは、動物や爆発によって移動できます。";
        }
        else if (GameSettings.getLanguage() == 9)
        {
            descriptionText.text = "动物和爆炸可能会移动积木。";
        }
        else if (GameSettings.getLanguage() == 10)
        {
            descriptionText.text = "I mattoni possono essere mossi da animali ed esplosioni.";
        }
    }

    /// <summary>
    /// Uses the same language codes 1 to 10 as setDynamicText; any other code leaves the label as
    /// it was.
    /// </summary>
    void setStaticText()
    {
        if (GameSettings.getLanguage() == 1)
        {
            descriptionText.text = "Building blocks are static and cannot be moved by anything.";
        }
        else if (GameSettings.getLanguage() == 2)
        {
            descriptionText.text = "Bausteine sind statisch und können von nichts bewegt werden.";
        }
        else if (GameSettings.getLanguage() == 3)
        {
            descriptionText.text = "Los bloques de construcción son estáticos y no pueden ser movidos por nada.";
        }
        else if (GameSettings.getLanguage() == 4)
        {
            descriptionText.text = "Os blocos de construção são estáticos e não podem ser movidos por nada.";
        }
        else if (GameSettings.getLanguage() == 5)
        {
            descriptionText.text = "Les blocs de construction sont statiques et ne peuvent être déplacés par rien.";
        }
        else if (GameSettings.getLanguage() == 6)
        {
            descriptionText.text = "Строительные блоки статичны и не могут быть перемещены ничем.";
        }
        else if (GameSettings.getLanguage() == 7)
        {
            descriptionText.text = "빌딩 블록은 정적이며 어떤 것도 움직일 수 없습니다.";
        }
        else if (GameSettings.getLanguage() == 8)
        {
            descriptionText.text = "ビルディングブロックは静的であり、何も移動できません。";
        }
        else if (GameSettings.getLanguage() == 9)
        {
            descriptionText.text = "构建基块是静态的，不能被任何东西移动。";
        }
        else if (GameSettings.getLanguage() == 10)
        {
            descriptionText.text = "I blocchi sono statici e non possono essere spostati da nulla.";
        }
    }
}
