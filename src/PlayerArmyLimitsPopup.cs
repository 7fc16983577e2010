/*
 * Edits the player's budget, unit-count and area-lock settings. Enabling the popup copies the
 * current values from the main script into its fields. A press writes them back, refreshes the
 * placement blocker and the limits box, then closes the popup.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class PlayerArmyLimitsPopup : MonoBehaviour, IPointerDownHandler {
    public ButtonPingAtCam   buttonPingAtCam;
    public SandboxMainScript mainScript;
    public InputField        costLimitInput;
    public InputField        countLimitInput;
    public Dropdown          areaBlockInput;
    public PlayerArmyLimitsBox limitsBox;
    public LandscapeMapManager landscapeManager;
    public GameObject          popUp;

    public void OnEnable() {
        costLimitInput.text = "" + mainScript.getPlayerBudgetLimit();
        countLimitInput.text = "" + mainScript.getPlayerUnitCountLimit();
        areaBlockInput.value = mainScript.getMapAreaLock();
    }

    public void OnPointerDown(PointerEventData eventData) {
        buttonPingAtCam.playClickSound();
        int value;
        // Text that is not a valid integer leaves that limit as it was.
        if (int.TryParse(costLimitInput.text, out value)) {
            mainScript.setPlayerBudgetLimit(value);
        }
        if (int.TryParse(countLimitInput.text, out value)) {
            mainScript.setPlayerUnitCountLimit(value);
        }
        mainScript.setMapAreaLock(areaBlockInput.value);
        landscapeManager.showPlacementBlocker();
        // The box gets the values read back from the main script, so a rejected entry shows the
        // previous limit.
        limitsBox.updateLimits(mainScript.getPlayerBudgetLimit(),
            mainScript.getPlayerUnitCountLimit());
        popUp.SetActive(false);
    }

}
