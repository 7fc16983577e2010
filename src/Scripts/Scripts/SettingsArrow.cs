/*
 * Pages through three settings panels with left and right arrows: gameplay on page 1, graphics on
 * page 2 and camera settings on page 3.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingsArrow : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;
    public GameObject graphics;
    public GameObject gameplay;
    public GameObject cameraSettings;
    public bool isLeftArrow;
    /// <summary>
    /// Static and shared by every arrow, so the left and right arrows stay in step; SettingsPart
    /// resets it to 1 when the settings open.
    /// </summary>
    static public int page = 1;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLeftArrow)
        {
            // Stepping past either end puts page back and skips openPage, so the panels stay as
            // they are. For example, left on page 1 gives 0, which is reset to 1. The click still
            // plays.
            page--;
            if( page == 0)
            {
                page = 1;
            }
            else
            {
                openPage();
            }
        }
        else
        {
            page++;
            if (page > 3)
            {
                page = 3;
            }
            else
            {
                openPage();
            }
        }
        
        AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
    }

    private void openPage()
    {
        // All three panels are hidden before one is shown, so only the current page stays visible.
        graphics.SetActive(false);
        gameplay.SetActive(false);
        cameraSettings.SetActive(false);

        if (page == 1)
        {
            gameplay.SetActive(true);
        }
        else if (page == 2)
        {
            graphics.SetActive(true);
        }
        else if (page == 3)
        {
            cameraSettings.SetActive(true);
        }
    }
}
