/*
 * Shows subscribed workshop maps in a nine-slot grid with paging. On enable it loads file paths,
 * map data and thumbnails into three sorted lists that share one index, works out the last page
 * and fills the slots. Slot i on page p stands for list index p*9+i, and both display and the two
 * load actions use that mapping. One action restores the map into the current sandbox for editing
 * and saves it. The other starts a custom battle from the map's file, fades out and loads the
 * Sandbox scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CommunityMapsManager : MonoBehaviour {
	public ButtonPingAtCam buttonPingAtCam;
	public GameObject parentPopUp;
	public GameObject communityMapsPopUp;
	public GameObject map1;
	public GameObject map2;
	public GameObject map3;
	public GameObject map4;
	public GameObject map5;
	public GameObject map6;
	public GameObject map7;
	public GameObject map8;
	public GameObject map9;
	public Text map1Name;
	public Text map2Name;
	public Text map3Name;
	public Text map4Name;
	public Text map5Name;
	public Text map6Name;
	public Text map7Name;
	public Text map8Name;
	public Text map9Name;
	public RawImage mapImage1;
	public RawImage mapImage2;
	public RawImage mapImage3;
	public RawImage mapImage4;
	public RawImage mapImage5;
	public RawImage mapImage6;
	public RawImage mapImage7;
	public RawImage mapImage8;
	public RawImage mapImage9;
	public Text pageInfo;
	public GameObject noSubsMessage;

	public SandboxMainScript mainScript;
	public GameObject blockerForAllButton;
	public GameObject loadingScreen;
	public Animator phaderAnimator;

	private SortedList<int, string> mapFileLocations;
	private SortedList<int, SandBoxMap> maps;
	private SortedList<int, Texture2D> mapTextures;
	private int page;
	private int maxPage;

	void OnEnable() {
		// Every opening starts again from the first page and reloads the map lists from disk.
		page = 0;
		loadMapsInfo ();
		updatePageInfo ();
		loadPage ();

		//show notification message about steam workshop if no maps subscribed
		if (maps.Count == 0) {
			noSubsMessage.SetActive (true);
		}
	}

	public void loadPreviousPage() {
		buttonPingAtCam.playClickSound ();
		// On the first page only the click plays; the page stays at 0.
		if (page > 0) {
			page--;
			loadPage ();
			updatePageInfo ();
		}
	}

	public void loadNextPage() {
		buttonPingAtCam.playClickSound ();
		if (page < maxPage) {
			page++;
			loadPage ();
			updatePageInfo ();
		}
	}

	public void loadMapAsEditableSandbox(int i) {
		buttonPingAtCam.playClickSound ();

		// For example, page 1, slot 2 gives index 11.
		int index = page * 9 + i;
		SandBoxMap map = maps[index];
		mainScript.restoreSavedMap (map, true);
		// Saves right after the restore, so the loaded map becomes the saved sandbox state.
		mainScript.saveMapAndHistory ();

		//close menu
		parentPopUp.SetActive(false);
		communityMapsPopUp.SetActive(false);
	}

	public void loadMapAsCustomMap(int i) {
		buttonPingAtCam.playClickSound ();

		int index = page * 9 + i;
		// Sets which menu to show on return before leaving for the battle scene.
		OnReturnToMainMenuScript.menuToShowOnReturn = OnReturnToMainMenuScript.MENU_TO_SHOW.COMMUNITY_BATTLES;
		SandBoxCustomBattleInit.INIT_CUSTOM_BATTLE (mapFileLocations [index], "", "");
		blockerForAllButton.SetActive (true);
		phaderAnimator.Play ("PhadeOut0_25");
		// The 0.25 second wait matches the fade clip, and the blocker stays active so no other
		// button can be pressed meanwhile.
		StartCoroutine(moveToScene(0.25f));
	}

	//Open web page link
	public void openSteamWorkshop() {
		buttonPingAtCam.playClickSound ();
		Application.OpenURL("https://steamcommunity.com/app/STEAM_APP_ID/workshop/");
	}

	private IEnumerator moveToScene(float waitTime) {
		// Waits for the fade before showing the loading screen and starting the async load.
		yield return new WaitForSeconds(waitTime);
		loadingScreen.SetActive(true);
		SceneManager.LoadSceneAsync ("Sandbox");	
	}

	private void loadMapsInfo() {
		SandBoxMapPersister.loadWorkshopMaps (out mapFileLocations, out maps, out mapTextures);
		// Integer division runs before the float cast. For example, 9 maps give 8/9 = 0, one page;
		// 10 maps give 1, two pages; 0 maps give -1/9, which truncates to 0.
		maxPage = Mathf.FloorToInt((float)((maps.Keys.Count - 1) / 9));
		if (maxPage < 0) {
			maxPage = 0;
		}
	}

	private void updatePageInfo() {
		// Shown 1-based, e.g. "1/2" for the first of two pages.
		pageInfo.text = "" + (page + 1) + "/" + (maxPage + 1);
	}

	private void loadPage() {
		setMapInfo (mapImage1, map1, map1Name, 0);
		setMapInfo (mapImage2, map2, map2Name, 1);
		setMapInfo (mapImage3, map3, map3Name, 2);
		setMapInfo (mapImage4, map4, map4Name, 3);
		setMapInfo (mapImage5, map5, map5Name, 4);
		setMapInfo (mapImage6, map6, map6Name, 5);
		setMapInfo (mapImage7, map7, map7Name, 6);
		setMapInfo (mapImage8, map8, map8Name, 7);
		setMapInfo (mapImage9, map9, map9Name, 8);
	}

	private void setMapInfo(RawImage mapImage, GameObject mapPlate, Text mapName, int i) {
		int index = page * 9 + i;
		// Slots past the end of the list are hidden, e.g. with 10 maps page 1 shows only slot 0.
		if (index < maps.Keys.Count) {
			mapPlate.SetActive (true);
			mapName.text = maps [index].mapName;
			mapImage.texture = mapTextures [index];
		} else {
			mapPlate.SetActive (false);
		}
	}
}
