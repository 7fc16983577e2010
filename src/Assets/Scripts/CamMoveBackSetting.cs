/*
 * Binds an input field to the key for panning back. The field shows the stored key in upper case,
 * and each edit is saved in lower case and then shown again from GameSettings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamMoveBackSetting : MonoBehaviour {

    public InputField input;

    public void Start() {
        input.onValueChanged.AddListener(delegate {
            ValueChangeCheck();
        });
    }

    public void OnEnable() {
        input.text = GameSettings.getBackPanningKey().ToUpper();
    }
    
    public void ValueChangeCheck() {
        // If the field is emptied, it is refilled with the stored key rather than saving an empty
        // binding.
        if (input.text == "") {
            input.text = GameSettings.getBackPanningKey().ToUpper();
            return;
        }

        GameSettings.setBackPanningKey(input.text.ToLower());
        input.text = GameSettings.getBackPanningKey().ToUpper();
    }
}
