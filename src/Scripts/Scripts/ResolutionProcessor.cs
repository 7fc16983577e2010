/*
 * Steps a stored resolution choice between 1 and 6 with the arrow buttons, saves it through
 * GameSettings and shows its size as text. Nothing in this class changes the screen itself; it
 * only stores and labels the choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResolutionProcessor : MonoBehaviour, IArrowProcessor
{
    public Text text;

    void OnEnable()
    {
        setResValueText();
    }

    public void processLeftArrowClick()
    {
        // Clamped at 1: a left click on choice 1 saves 1 again and redraws the same text.
        int newRes = GameSettings.getResolution() - 1;
        if (newRes < 1)
        {
            newRes = 1;
        }

        GameSettings.setResolution(newRes);

        setResValueText();
    }
    public void processRightArrowClick()
    {
        // Clamped at 6: a right click on choice 6 asks for 7, saves 6 and leaves the label as it
        // was.
        int newRes = GameSettings.getResolution() + 1;
        if (newRes > 6)
        {
            newRes = 6;
        }

        GameSettings.setResolution(newRes);

        setResValueText();
    }

    /// <summary>
    /// Choices run from the largest size down, with 1 being 1920x1080 and 6 being 1176x664. Any
    /// other stored value leaves the text as it was.
    /// </summary>
    void setResValueText()
    {
        if (GameSettings.getResolution() == 1)
        {
            text.text = "1920x1080";
        }
        else if (GameSettings.getResolution() == 2)
        {
            text.text = "1768x992";
        }
        else if (GameSettings.getResolution() == 3)
        {
            text.text = "1600x900";
        }
        else if (GameSettings.getResolution() == 4)
        {
            text.text = "1366x768";
        }
        else if (GameSettings.getResolution() == 5)
        {
            text.text = "1280x720";
        }
        else if (GameSettings.getResolution() == 6)
        {
            text.text = "1176x664";
        }
    }

}
