/*
 * Drives the language option behind a pair of arrow buttons. Each click moves the stored language
 * number one step, clamps it to 1–10, saves it through GameSettings, and then tells every attached
 * text and option display to redraw. All nineteen TextLanguageSet references and the four option
 * processors must be assigned, because process calls each of them directly. setLanguageText writes
 * the native name of the current language into languageText, at Start and after every change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageProcessor : MonoBehaviour, IArrowProcessor
{
    /// <summary>
    /// Shows the current language's own name; setLanguageText holds the mapping from 1–10.
    /// </summary>
    public Text languageText;
    public TextLanguageSet text1;
    public TextLanguageSet text2;
    public TextLanguageSet text3;
    public TextLanguageSet text4;
    public TextLanguageSet text5;
    public TextLanguageSet text6;
    public TextLanguageSet text7;
    public TextLanguageSet text8;
    public TextLanguageSet text9;
    public TextLanguageSet text10;
    public TextLanguageSet text11;
    public TextLanguageSet text12;
    public TextLanguageSet text13;
    public TextLanguageSet text14;
    public TextLanguageSet text15;
    public TextLanguageSet text16;
    public TextLanguageSet text17;
    public TextLanguageSet text18;
    public TextLanguageSet text19;


    /// <summary>
    /// These option processors show localized values, so their setText runs again after a language
    /// switch to redraw them in the new language.
    /// </summary>
    public GoreProcessor goreProcessor;
    public CameraInertiaProcessor inertiaProcessor;
    public CameraYInvertProcessor cameraYInvertProcessor;
    public CameraXInvertProcessor cameraXInvertProcessor;

    void Start()
    {
        setLanguageText();
    }

    public void processLeftArrowClick()
    {
        process(GameSettings.getLanguage() - 1);
    }
    public void processRightArrowClick()
    {
        process(GameSettings.getLanguage() + 1);
    }

    /// <summary>
    /// Clamps rather than wraps. At language 10 a right click asks for 11, which becomes 10 again,
    /// so the list stops at both ends. The clamped value is still saved, and every display still
    /// refreshes.
    /// </summary>
    private void process(int newLanguage)
    {
        if (newLanguage < 1)
        {
            newLanguage = 1;
        }
        else if (newLanguage > 10)
        {
            newLanguage = 10;
        }

        GameSettings.setLanguage(newLanguage);

        // The redraws come after setLanguage because each setLanguage or setText reads the
        // language back from GameSettings.
        setLanguageText();
        text1.setLanguage();
        text2.setLanguage();
        text3.setLanguage();
        text4.setLanguage();
        text5.setLanguage();
        text6.setLanguage();
        text7.setLanguage();
        text8.setLanguage();
        text9.setLanguage();
        text10.setLanguage();
        text11.setLanguage();
        text12.setLanguage();
        text13.setLanguage();
        text14.setLanguage();
        text15.setLanguage();
        text16.setLanguage();
        text17.setLanguage();
        text18.setLanguage();
        text19.setLanguage();

        goreProcessor.setText();
        inertiaProcessor.setText();
        cameraYInvertProcessor.setText();
        cameraXInvertProcessor.setText();
    }


    /// <summary>
    /// Leaves languageText unchanged when the stored number is outside 1 to 10.
    /// </summary>
    void setLanguageText()
    {
        if (GameSettings.getLanguage() == 1 )
        {
            languageText.text = "ENGLISH";
        }
        else if (GameSettings.getLanguage() == 2)
        {
            languageText.text = "DEUTSCHE";
        }
        else if (GameSettings.getLanguage() == 3)
        {
            languageText.text = "ESPAÑOL";
        }
        else if (GameSettings.getLanguage() == 4)
        {
            languageText.text = "PORTUGUÊS";
        }
        else if (GameSettings.getLanguage() == 5)
        {
            languageText.text = "FRANÇAIS";
        }
        else if (GameSettings.getLanguage() == 6)
        {
            languageText.text = "РУССКИЙ";
        }
        else if (GameSettings.getLanguage() == 7)
        {
            languageText.text = "한국어";
        }
        else if (GameSettings.getLanguage() == 8)
        {
            languageText.text = "日本語";
        }
        else if (GameSettings.getLanguage() == 9)
        {
            languageText.text = "中文";
        }
        else if (GameSettings.getLanguage() == 10)
        {
            languageText.text = "ITALIANO";
        }
    }

}
