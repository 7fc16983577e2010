/*
 * Binds an input field to the FPS key. The field shows the stored key in upper case, and each edit
 * is saved in lower case and shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSSetting : MonoBehaviour {

    public InputField input;

    public void Start() {
        input.onValueChanged.AddListener(delegate {
            ValueChangeCheck();
        });
    }

    public void OnEnable() {
        input.text = GameSettings.getFPSKey().ToUpper();
    }
    
    public void ValueChangeCheck() {
        // If the field is emptied, it is refilled with the stored key rather than saving an empty
        // binding.
        if (input.text == "") {
            input.text = GameSettings.getFPSKey().ToUpper();
            return;
        }

        GameSettings.setFPSKey(input.text.ToLower());
        input.text = GameSettings.getFPSKey().ToUpper();
    }
}
