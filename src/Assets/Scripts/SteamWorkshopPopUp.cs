/*
 * Switches the workshop pop-up between three panels (maps, building prefabs and wepAnimPrefabs),
 * keeping exactly one of them visible and playing the selected animation on its tab button.
 * Enabling the pop-up always resets it to the maps panel, and redirectToLegal opens an external
 * page.
 */
using UnityEngine;

public class SteamWorkshopPopUp : MonoBehaviour
{
    public ButtonPingAtCam buttonPingAtCam;
    public Animator mapsButtonAnimator;
    public Animator buildingPrefabsButtonAnimator;
    public Animator wepAnimPrefabsButtonAnimator;
    public GameObject maps;
    public GameObject buildingPrefabs;
    public GameObject wepAnimPrefabs;

    /// <summary>
    /// Resets to the maps tab on every enable, so the tab chosen last time is not remembered.
    /// </summary>
    private void OnEnable () {
        maps.SetActive(true);
        buildingPrefabs.SetActive(false);
        wepAnimPrefabs.SetActive(false);
        mapsButtonAnimator.Play("ButtonSelected");
        buildingPrefabsButtonAnimator.Play("ButtonInit");
        wepAnimPrefabsButtonAnimator.Play("ButtonInit");
    }

    public void switchToMaps () {
        // Each switch method sets all three panels and all three animators, so the result does not
        // depend on which tab was open before.
        buttonPingAtCam.playClickSound();
        maps.SetActive(true);
        buildingPrefabs.SetActive(false);
        wepAnimPrefabs.SetActive(false);
        mapsButtonAnimator.Play("ButtonSelected");
        buildingPrefabsButtonAnimator.Play("ButtonInit");
        wepAnimPrefabsButtonAnimator.Play("ButtonInit");
    }

    public void switchToPrefabs () {
        buttonPingAtCam.playClickSound();
        maps.SetActive(false);
        buildingPrefabs.SetActive(true);
        wepAnimPrefabs.SetActive(false);
        mapsButtonAnimator.Play("ButtonInit");
        buildingPrefabsButtonAnimator.Play("ButtonSelected");
        wepAnimPrefabsButtonAnimator.Play("ButtonInit");
    }

    public void switchToWepAnimPrefabs () {
        buttonPingAtCam.playClickSound();
        maps.SetActive(false);
        buildingPrefabs.SetActive(false);
        wepAnimPrefabs.SetActive(true);
        mapsButtonAnimator.Play("ButtonInit");
        buildingPrefabsButtonAnimator.Play("ButtonInit");
        wepAnimPrefabsButtonAnimator.Play("ButtonSelected");
    }

    public void redirectToLegal () {
        buttonPingAtCam.playClickSound();
        // Passes a fixed web address to Application.OpenURL, which opens it outside the game.
        Application.OpenURL("https://steamcommunity.com/sharedfiles/workshoplegalagreement");
    }
}
