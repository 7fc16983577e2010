/*
 * Binds an input field to the key for panning down. The field shows the stored key in upper case,
 * and each edit is saved in lower case and then shown again from GameSettings.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamMoveDownSetting : MonoBehaviour {

    public InputField input;

    public void Start() {
        input.onValueChanged.AddListener(delegate {
            ValueChangeCheck();
        });
    }

    public void OnEnable() {
        input.text = GameSettings.getDownPanningKey().ToUpper();
    }
    
    public void ValueChangeCheck() {

        // If the field is emptied, it is refilled with the stored key rather than saving an empty
        // binding.
        if (input.text == "") {
            input.text = GameSettings.getDownPanningKey().ToUpper();
            return;
        }

        GameSettings.setDownPanningKey(input.text.ToLower());
        input.text = GameSettings.getDownPanningKey().ToUpper();
    }
}
