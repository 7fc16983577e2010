/*
 * Steps the anti-aliasing setting in GameSettings through 0, 2, 4 and 8 with the arrow buttons and
 * shows it in the linked Text. The left arrow moves one step down and the right arrow one step up.
 * The label is rebuilt from the stored value after each click and whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AAProcessor : MonoBehaviour, IArrowProcessor {

    public Text text;

    private void OnEnable() {
        setValueText();
    }

    public void processLeftArrowClick() {
        // At the lowest step, 0, no branch matches, so the value stays 0.
        if (GameSettings.getAntiAliasing() == 2) {
            GameSettings.setAntiAliasing(0);
        }
        else if (GameSettings.getAntiAliasing() == 4) {
            GameSettings.setAntiAliasing(2);
        }
        else if (GameSettings.getAntiAliasing() == 8) {
            GameSettings.setAntiAliasing(4);
        }

        setValueText();
    }

    public void processRightArrowClick() {
        // At 8 no branch matches, so further right clicks leave it at 8.
        if (GameSettings.getAntiAliasing() == 0) {
            GameSettings.setAntiAliasing(2);
        }
        else if (GameSettings.getAntiAliasing() == 2) {
            GameSettings.setAntiAliasing(4);
        }
        else if (GameSettings.getAntiAliasing() == 4) {
            GameSettings.setAntiAliasing(8);
        }

        setValueText();
    }


    private void setValueText() {

        // A stored value other than 0, 2, 4 or 8 matches no branch and leaves the old text in
        // place.
        if (GameSettings.getAntiAliasing() == 0) {
            text.text = "OFF";
        }

        else if (GameSettings.getAntiAliasing() == 2) {
            text.text = "x2";
        }

        else if (GameSettings.getAntiAliasing() == 4) {
            text.text = "x4"; 
        }

        else if (GameSettings.getAntiAliasing() == 8) {
            text.text = "x8";
        }
    }
}
