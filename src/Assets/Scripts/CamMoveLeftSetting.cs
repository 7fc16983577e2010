/*
 * Binds an input field to the key for panning left. The field shows the stored key in upper case,
 * and each edit is saved in lower case and then shown again from GameSettings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamMoveLeftSetting : MonoBehaviour {

    public InputField input;

    public void Start() {
        input.onValueChanged.AddListener(delegate {
            ValueChangeCheck();
        });
    }

    public void OnEnable() {
        input.text = GameSettings.getLeftPanningKey().ToUpper();
    }
    
    public void ValueChangeCheck() {
        // If the field is emptied, it is refilled with the stored key rather than saving an empty
        // binding.
        if (input.text == "") {
            input.text = GameSettings.getLeftPanningKey().ToUpper();
            return;
        }

        GameSettings.setLeftPanningKey(input.text.ToLower());
        input.text = GameSettings.getLeftPanningKey().ToUpper();
    }
}
