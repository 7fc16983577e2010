using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The main menu's community battles, in their plainest form: the community battles menu holds CommunityMapsManager,
// which lists the maps of the subscribed Steam Workshop items (WorkshopDownloader) on 9 plates, 9 a page, with the
// "no subscriptions" message when there are none; a plate's button plays its map as a custom battle in the "Sandbox".
// Buttons the scene wires to a method (the plates, the page arrows, the workshop link) are Buttons with onClick.
public partial class MainMenuScene
{
    public CommunityMapsManager communityMaps;
    public GameObject[] communityMapPlates;
    public Text[] communityMapNames;
    public RawImage[] communityMapImages;
    public Button[] communityMapPlayButtons;
    public Text communityMapsPageInfo;
    public GameObject noSubscriptionsMessage;
    public Button communityMapsNextPage, communityMapsPreviousPage, openSteamWorkshopButton;
    public TransitionButton communityBattlesBackButton;

    partial void buildWorkshop()
    {
        GameObject list = inactive("CommunityMaps", communityBattlesMenu.transform);
        communityMaps = list.AddComponent<CommunityMapsManager>();
        communityMaps.buttonPingAtCam = buttonPing;
        communityMaps.parentPopUp = communityBattlesMenu;
        communityMaps.communityMapsPopUp = list;
        communityMaps.blockerForAllButton = blocker;
        communityMaps.loadingScreen = loadingScreen;
        communityMaps.phaderAnimator = phader;

        communityMapPlayButtons = communityPlates(list.transform, communityMaps, communityMaps.loadMapAsCustomMap,
            out communityMapPlates, out communityMapNames, out communityMapImages);
        communityMapsPageInfo = pageControls(list.transform, communityMaps.loadNextPage, communityMaps.loadPreviousPage,
            out communityMapsNextPage, out communityMapsPreviousPage);
        communityMaps.pageInfo = communityMapsPageInfo;
        noSubscriptionsMessage = inactive("NoSubscriptionsMessage", list.transform);
        communityMaps.noSubsMessage = noSubscriptionsMessage;
        transition(noSubscriptionsMessage.transform, "OKButton", null, null, noSubscriptionsMessage);
        openSteamWorkshopButton = child("OpenSteamWorkshop", list.transform).AddComponent<Button>();
        openSteamWorkshopButton.onClick.AddListener(communityMaps.openSteamWorkshop);
        list.SetActive(true);
        communityBattlesBackButton = transition(communityBattlesMenu.transform, "BackButton", null, mainPart, communityBattlesMenu);
    }
}
