/*
 * Adjusts the main menu music volume in steps of 0.1 from arrow clicks, clamped to 0–1. Each
 * change is saved in GameSettings, applied straight to the music AudioSource and shown as a
 * rounded percentage. The label is refreshed each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuVolumeMainMenuProcessor : MonoBehaviour, IArrowProcessor
{   
    public Text text;
    public AudioSource mainMenuMusic;

    void OnEnable()
    {
        text.text = Mathf.RoundToInt(GameSettings.getMainMenuMusicVolume() * 100) + "%";
    }

    public void processLeftArrowClick()
    {
        changeVolume(-0.1f);
    }
    public void processRightArrowClick()
    {
        changeVolume(0.1f);
    }

    private void changeVolume(float change)
    {
        // Example: 0.95 + 0.1 = 1.05, which clamps to 1 and shows as 100%. RoundToInt also hides
        // float drift, so 0.3000001 shows as 30%.
        float newVolume = GameSettings.getMainMenuMusicVolume() +change;
        if( newVolume> 1f)
        {
            newVolume = 1f;
        }
        if (newVolume< 0f)
        {
            newVolume = 0f;
        }

        GameSettings.setMainMenuMusicVolume(newVolume);
        this.text.text = Mathf.RoundToInt(newVolume * 100) + "%";
        this.mainMenuMusic.volume = newVolume;
    }



}
