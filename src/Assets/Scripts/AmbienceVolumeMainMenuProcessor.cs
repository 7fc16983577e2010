/*
 * Lets the arrow buttons lower or raise the ambience music volume in steps of 0.1, kept within 0
 * to 1. The value is saved in GameSettings and shown as a whole percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmbienceVolumeMainMenuProcessor : MonoBehaviour, IArrowProcessor {

    public Text text;

    private void OnEnable() {
        text.text = Mathf.RoundToInt(GameSettings.getAmbienceMusicVolume() * 100) + "%" ;
    }

    public void processLeftArrowClick() {
        changeVolume(-0.1f);
    }

    public void processRightArrowClick() {
        changeVolume(0.1f);
    }

    /// <summary>
    /// The result is clamped before it is saved, so from 0.95 a right click stores 1.0 (shown as
    /// 100%) rather than 1.05.
    /// </summary>
    private void changeVolume(float change) {
        float volume = GameSettings.getAmbienceMusicVolume() + change;
        if (volume > 1.0f) {
            volume = 1.0f;
        }
        if (volume < 0.0f) {
            volume = 0.0f;
        }

        GameSettings.setAmbienceMusicVolume(volume);
        text.text = Mathf.RoundToInt(volume * 100) + "%";
    }
}
