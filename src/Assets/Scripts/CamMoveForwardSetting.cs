/*
 * Binds an input field to the key for panning forward. The field shows the stored key in upper
 * case, and each edit is saved in lower case and then shown again from GameSettings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamMoveForwardSetting : MonoBehaviour {

    public InputField input;

    public void Start() {
        input.onValueChanged.AddListener(delegate {
            ValueChangeCheck();
        });
    }


    public void OnEnable() {
        input.text = GameSettings.getForwardPanningKey().ToUpper();
    }
    
    public void ValueChangeCheck() {
        // If the field is emptied, it is refilled with the stored key rather than saving an empty
        // binding.
        if (input.text == "") {
            input.text = GameSettings.getForwardPanningKey().ToUpper();
            return;
        }

        GameSettings.setForwardPanningKey(input.text.ToLower());
        input.text = GameSettings.getForwardPanningKey().ToUpper();
    }
}
