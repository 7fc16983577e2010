/*
 * Drives a paged load-map dialog that shows saved sandbox maps nine at a time on nine fixed
 * plates. Each time the dialog is enabled, it reloads the sorted map list, recomputes the page
 * count and fills the plates for the current page. A plate's slot number becomes a list index as
 * page * 9 + slot. Deleting takes two calls: deleteSelectedMap records the slot, then
 * confirmDeleteSelectedMap removes that map and reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadSandBoxMapManager : MonoBehaviour {
    public GameObject         loadMapPopUp;
    public GameObject         map1;
    public GameObject         map2;
    public GameObject         map3;
    public GameObject         map4;
    public GameObject         map5;
    public GameObject         map6;
    public GameObject         map7;
    public GameObject         map8;
    public GameObject         map9;
    public Text               map1Name;
    public Text               map2Name;
    public Text               map3Name;
    public Text               map4Name;
    public Text               map5Name;
    public Text               map6Name;
    public Text               map7Name;
    public Text               map8Name;
    public Text               map9Name;
    public Text               pageInfo;
    public SandboxMainScript mainScript;

    /// <summary>
    /// Maps keyed by name; positional access through Keys follows the list's sort order, which is
    /// what page and slot indexes refer to.
    /// </summary>
    SortedList<string, SandBoxMap> maps;
    int                            page;
    int                            maxPage;
    int                            deleteIndex;

    void OnEnable() {
        page = 0;
        loadMapsInfo();
    }

    public void loadPreviousPage() {
        if (page > 0) {
            page--;
            loadPage();
            updatePageInfo();
        }
    }

    public void loadNextPage() {
        if (page < maxPage) {
            page++;
            loadPage();
            updatePageInfo();
        }
    }

    public void loadSelectedMap(int i) {
        // Slot 2 on the third page (page 2) gives index 2 * 9 + 2 = 20.
        int index = page * 9 + i;
        SandBoxMap map = maps[maps.Keys[index]];
        mainScript.restoreSavedMap(map, true);
        mainScript.saveMapAndHistory();
        loadMapPopUp.SetActive(false);
    }

    public void deleteSelectedMap(int i)
    {
        // Only remembers the slot; the index is computed later in confirmDeleteSelectedMap, using
        // the page current at that time.
        deleteIndex = i;
    }

    public void confirmDeleteSelectedMap()
    {
        int index = page * 9 + deleteIndex;
        SandBoxMapPersister.deleteMap(maps[maps.Keys[index]]);
        loadMapsInfo();
    }

    void loadMapsInfo() {
        maps     = SandBoxMapPersister.loadMaps();
        // Nine maps per page, counted from zero: 19 maps give (19 - 1) / 9 = 2, shown as 3 pages,
        // and an empty list still shows 1/1.
        maxPage  = Mathf.FloorToInt((maps.Keys.Count - 1) / 9);
        if (maxPage < 0) {
            maxPage = 0;
        }
        // After a deletion shrinks the list, this pulls the current page back onto the last page
        // that still exists.
        if (page > maxPage) {
            page = maxPage;
        }
        updatePageInfo();
        loadPage();
    }

    void updatePageInfo() {
        pageInfo.text = (page + 1) + "/" + (maxPage + 1);
    }

    void loadPage() {
        setMapInfo(map1, map1Name, 0);
        setMapInfo(map2, map2Name, 1);
        setMapInfo(map3, map3Name, 2);
        setMapInfo(map4, map4Name, 3);
        setMapInfo(map5, map5Name, 4);
        setMapInfo(map6, map6Name, 5);
        setMapInfo(map7, map7Name, 6);
        setMapInfo(map8, map8Name, 7);
        setMapInfo(map9, map9Name, 8);
    }

    void setMapInfo(GameObject mapPlate, Text mapName, int i) {
        int index = page * 9 + i;
        if (index < maps.Keys.Count) {
            mapPlate.SetActive(true);
            mapName.text = maps.Keys[index];
        } else {
            mapPlate.SetActive(false);
        }
    }
}
