/*
 * Lets the arrow buttons lower or raise the global volume in steps of 0.1, kept within 0 to 1. The
 * value is saved in GameSettings, shown as a percentage and applied to the audio listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalVolumeMainMenuProcessor : MonoBehaviour, IArrowProcessor{

    public Text text;

    private void OnEnable() {
        text.text = Mathf.RoundToInt(GameSettings.getGlobalVolume() * 100) + "%" ;
    }

    public void processLeftArrowClick() {
        changeVolume(-0.1f);
    }

    public void processRightArrowClick() {
        changeVolume(0.1f);
    }

    private void changeVolume(float change) {
        float volume = GameSettings.getGlobalVolume() + change;
        if (volume > 1.0f) {
            volume = 1.0f;
        }
        if (volume < 0.0f) {
            volume = 0.0f;
        }

        GameSettings.setGlobalVolume(volume);
        text.text = Mathf.RoundToInt(volume * 100) + "%";
        // Unlike the music volume processors, this one applies the value at once to
        // AudioListener.volume, the master volume for all audio.
        AudioListener.volume = volume;
    }
}
