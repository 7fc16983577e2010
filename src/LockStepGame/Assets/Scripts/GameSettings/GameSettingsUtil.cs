/*
 * Pushes the stored display settings into Unity: applyAllSettings applies resolution,
 * anti-aliasing and shadows in turn, each read through GameSettings' static getters. GameSettings
 * calls it once after loading preferences; the single apply methods can be called after a setter
 * changes a value.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class GameSettingsUtil : MonoBehaviour 
{
    public void applyAllSettings() 
    {
        applyResolution();
        applyAntiAliasing();
        applyShadows();
    }

    public void applyResolution() 
    {
        // Codes map to full-screen sizes, e.g. 3 gives 1600x900; a code outside 1 to 6 leaves the
        // current resolution unchanged.
        if (GameSettings.getResolution() == 1) {
            Screen.SetResolution(1920, 1080, true);
        }
        else if (GameSettings.getResolution() == 2) {
            Screen.SetResolution(1768, 992, true);
        }
        else if (GameSettings.getResolution() == 3) {
            Screen.SetResolution(1600, 900, true);
        }
        else if (GameSettings.getResolution() == 4) {
            Screen.SetResolution(1366, 768, true);
        }
        else if (GameSettings.getResolution() == 5) {
            Screen.SetResolution(1280, 720, true);
        }
        else if (GameSettings.getResolution() == 6) {
            Screen.SetResolution(1176, 664, true);
        }
    }

    public void applyAntiAliasing() 
    {
        // Passes the stored value unchanged, e.g. the default 4 requests 4 samples.
        QualitySettings.antiAliasing = GameSettings.getAntiAliasing();
    }

    public void applyShadows() 
    {
        // Shadows are all or nothing: on selects ShadowQuality.All and off disables them.
        if (GameSettings.areShadowsOn()) {
            QualitySettings.shadows = ShadowQuality.All;
        }
        else {
            QualitySettings.shadows = ShadowQuality.Disable;
        }      
    }
}
