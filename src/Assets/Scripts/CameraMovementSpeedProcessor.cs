/*
 * Steps the camera panning speed by 0.25 between 0.5 and 2 with the arrow buttons. It saves the
 * value in GameSettings and shows it as a multiplier such as x1.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMovementSpeedProcessor : MonoBehaviour, IArrowProcessor{

    public Text text;

    public void OnEnable() {
        setValueText();
    }

    public void processLeftArrowClick() {
        float speed = GameSettings.getCameraPanningSpeed();
        speed -= 0.25f;

        // Clamps at 0.5, so at 0.5 a left click stores 0.5 again.
        if (speed < 0.5f) {
            speed = 0.5f;
        }

        GameSettings.setCameraPanningSpeed(speed);

        setValueText();
    }

    public void processRightArrowClick() {
        float speed = GameSettings.getCameraPanningSpeed();
        speed += 0.25f;

        // Clamps at 2, so from 2 a right click stores 2 again rather than 2.25.
        if (speed > 2f) {
            speed = 2f;
        }

        GameSettings.setCameraPanningSpeed(speed);

        setValueText();
    }

    private void setValueText() {

        // These exact float comparisons match every value these steps can reach, because multiples
        // of 0.25 are exact in binary floating point. A stored value off this grid matches no
        // branch and leaves the text unchanged.
        if (GameSettings.getCameraPanningSpeed() == 0.5f) {
            text.text = "x0.5";
        }

        else if (GameSettings.getCameraPanningSpeed() == 0.75f) {
            text.text = "x0.75";
        }

        else if (GameSettings.getCameraPanningSpeed() == 1f) {
            text.text = "x1"; 
        }

        else if (GameSettings.getCameraPanningSpeed() == 1.25f) {
            text.text = "x1.25";
        }

        else if (GameSettings.getCameraPanningSpeed() == 1.5f) {
            text.text = "x1.5";
        }

        else if (GameSettings.getCameraPanningSpeed() == 1.75f) {
            text.text = "x1.75";
        }

        else if (GameSettings.getCameraPanningSpeed() == 2f) {
            text.text = "x2";
        }
    }
}
