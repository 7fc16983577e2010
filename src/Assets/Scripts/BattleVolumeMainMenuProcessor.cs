/*
 * Lets the arrow buttons lower or raise the battle music volume in steps of 0.1, kept within 0 to
 * 1. The value is saved in GameSettings and shown as a whole percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleVolumeMainMenuProcessor : MonoBehaviour, IArrowProcessor {

    public Text text;

    private void OnEnable() {
        text.text = Mathf.RoundToInt(GameSettings.getBattleMusicVolume() * 100) + "%" ;
    }

    public void processLeftArrowClick() {
        changeVolume(-0.1f);
    }

    public void processRightArrowClick() {
        changeVolume(0.1f);
    }

    /// <summary>
    /// The result is clamped before it is saved, so from 0.05 a left click stores 0 (shown as 0%)
    /// rather than a negative value.
    /// </summary>
    private void changeVolume(float change) {
        float volume = GameSettings.getBattleMusicVolume() + change;
        if (volume > 1.0f) {
            volume = 1.0f;
        }
        if (volume < 0.0f) {
            volume = 0.0f;
        }

        GameSettings.setBattleMusicVolume(volume);
        text.text = Mathf.RoundToInt(volume * 100) + "%";
    }
}
