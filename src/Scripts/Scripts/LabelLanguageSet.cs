/*
 * Shows at most one of ten language-specific label objects, picked by the language number read
 * from GameSettings. Start applies the choice once. setLanguage is public, so other code can run
 * it again after the language changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LabelLanguageSet : MonoBehaviour
{
    public GameObject english;
    public GameObject german;
    public GameObject spanish;
    public GameObject portuguese;
    public GameObject french;
    public GameObject russian;
    public GameObject korean;
    public GameObject japanese;
    public GameObject chinese;
    public GameObject italian;

    void Start()
    {
        setLanguage();

    }

    public void setLanguage()
    {
        // Every label is hidden first, so a language switch never leaves the previous one visible.
        // If the stored number is not 1 to 10, all ten stay hidden.
        english.SetActive(false);
        german.SetActive(false);
        spanish.SetActive(false);
        portuguese.SetActive(false);
        french.SetActive(false);
        russian.SetActive(false);
        korean.SetActive(false);
        japanese.SetActive(false);
        chinese.SetActive(false);
        italian.SetActive(false);
        // Numbers map in field order: 1 is english, 2 is german, and so on to 10, italian. For
        // example, a stored 6 activates only the russian object.
        if (GameSettings.getLanguage() == 1)
        {
            english.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 2)
        {
            german.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 3)
        {
            spanish.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 4)
        {
            portuguese.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 5)
        {
            french.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 6)
        {
            russian.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 7)
        {
            korean.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 8)
        {
            japanese.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 9)
        {
            chinese.SetActive(true);
        }
        else if (GameSettings.getLanguage() == 10)
        {
            italian.SetActive(true);
        }
    }

    
}
