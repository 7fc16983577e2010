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
        if (costLimitInput.text.Length > 0) {
            mainScript.setPlayerBudgetLimit(int.Parse(costLimitInput.text));
        }
        if (countLimitInput.text.Length > 0) {
            mainScript.setPlayerUnitCountLimit(int.Parse(countLimitInput.text));
        }
        mainScript.setMapAreaLock(areaBlockInput.value);
        landscapeManager.showPlacementBlocker();
        limitsBox.updateLimits(mainScript.getPlayerBudgetLimit(),
            mainScript.getPlayerUnitCountLimit());
        popUp.SetActive(false);
    }

}
