/*
 * Restores the default control keys when pressed. It writes each default key to GameSettings in
 * lower case, then fills every linked input field with the stored key in upper case, and finally
 * plays a click sound. The settings are written before any field is updated, so the fields show
 * the new values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlsResetButton : MonoBehaviour, IPointerDownHandler {

    public AudioClip click;

    public InputField inputBack;
    public InputField inputForward;
    public InputField inputLeft;
    public InputField inputRight;
    public InputField inputUp;
    public InputField inputDown;

    public InputField inputTeamMarking;
    
    public InputField inputFPSKey;

    public InputField inputPauseBattleKey;

    public InputField inputShowAnimHPKey;
    public InputField inputShowAnimPropsKey;

    public void OnPointerDown(PointerEventData eventData) {
        
        // Defaults are stored in lower case, the same form the individual key fields save, with
        // upper case used only for display.
        GameSettings.setBackPanningKey("s");
        GameSettings.setForwardPanningKey("w");
        GameSettings.setLeftPanningKey("a");
        GameSettings.setRightPanningKey("d");
        GameSettings.setUpPanningKey("e");
        GameSettings.setDownPanningKey("q");

        GameSettings.setTeamColourToggleKey("c");

        GameSettings.setFPSKey("f");

        GameSettings.setPauseBattleKey("p");

        GameSettings.setShowHPKey("h");
        GameSettings.setShowAnimPropsKey("j");

        // The fields are filled from GameSettings rather than from the literals above, so they
        // show exactly what was stored.
        inputBack.text = GameSettings.getBackPanningKey().ToUpper();
        inputForward.text = GameSettings.getForwardPanningKey().ToUpper();
        inputLeft.text = GameSettings.getLeftPanningKey().ToUpper();
        inputRight.text = GameSettings.getRightPanningKey().ToUpper();
        inputUp.text = GameSettings.getUpPanningKey().ToUpper();
        inputDown.text = GameSettings.getDownPanningKey().ToUpper();

        inputTeamMarking.text = GameSettings.getTeamColourToggleKey().ToUpper();

        inputFPSKey.text = GameSettings.getFPSKey().ToUpper();

        inputPauseBattleKey.text = GameSettings.getPauseBattleKey().ToUpper();

        inputShowAnimHPKey.text = GameSettings.getShowHPKey().ToUpper();
        inputShowAnimPropsKey.text = GameSettings.getShowAnimPropsKey().ToUpper();

        // Plays the click at the world origin at half volume through a temporary audio source that
        // Unity creates and removes.
        AudioSource.PlayClipAtPoint(click, new Vector3(0f,0f,0f), 0.5f);
    }
    
}
