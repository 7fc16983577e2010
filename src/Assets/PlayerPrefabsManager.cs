/*
 * Lists the building prefabs saved under the persistent data path and shows them eight at a time
 * in fixed UI slots, each with a name, an image and an icon that carries its file name. The loader
 * fills three lists, and every slot reads all three at the same position. `page` and `maxPage` are
 * shared by the paging, display and delete paths. `init` reloads from disk, clamps the page, then
 * refreshes the label and slots, and deleting calls it so the view follows the files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPrefabsManager : MonoBehaviour
{
    //We need to access the audio source components for buttons r....
    public ButtonPingAtCam buttonPingAtCam;

    //Prefabs
    public BuildingPrefabUnitIcon prefab1;
    public BuildingPrefabUnitIcon prefab2;
    public BuildingPrefabUnitIcon prefab3;
    public BuildingPrefabUnitIcon prefab4;
    public BuildingPrefabUnitIcon prefab5;
    public BuildingPrefabUnitIcon prefab6;
    public BuildingPrefabUnitIcon prefab7;
    public BuildingPrefabUnitIcon prefab8;

    //Prefabs
    public Text prefabName1;
    public Text prefabName2;
    public Text prefabName3;
    public Text prefabName4;
    public Text prefabName5;
    public Text prefabName6;
    public Text prefabName7;
    public Text prefabName8;

    //Prefabs
    public RawImage prefabImage1;
    public RawImage prefabImage2;
    public RawImage prefabImage3;
    public RawImage prefabImage4;
    public RawImage prefabImage5;
    public RawImage prefabImage6;
    public RawImage prefabImage7;
    public RawImage prefabImage8;

    public Text pageInfo;

    /// <summary>
    /// The three lists share keys, and reads use a position (`page*8+slot`) as the key, so they
    /// rely on the keys running 0 to Count-1.
    /// </summary>
    private SortedList<int, string> prefabNames;
    private SortedList<int, string> prefabFileNames;
    private SortedList<int, Texture2D> prefabTextures;

    private int page;
    private int maxPage;

    // Start is called before the first frame update
    void Start()
    {
        page = 0;
        init();
    }

    public void init()
    {
        loadPrefabsInfo();
        updatePageInfo();
        loadPage();
    }

    public void loadPreviousPage()
    {
        // The click sound plays even when the page is already at its limit and nothing changes.
        buttonPingAtCam.playClickSound();
        if (page > 0)
        {
            page--;
            loadPage();
            updatePageInfo();
        }
    }

    public void loadNextPage()
    {
        buttonPingAtCam.playClickSound();
        if (page < maxPage)
        {
            page++;
            loadPage();
            updatePageInfo();
        }
    }

    public void deletePrefab(int i)
    {
        // Same slot-to-key mapping as `setPrefabInfo`; slot 2 on page 1 deletes entry 10.
        int index = page * 8 + i;
        System.IO.File.Delete(Application.persistentDataPath + "/" + prefabFileNames[index]);
        // The prefab's image is stored beside it under the same name plus `IMAGE_SUFFIX`, so both
        // files go.
        System.IO.File.Delete(Application.persistentDataPath + "/" + prefabFileNames[index] + BuildingPrefabManager.IMAGE_SUFFIX);
        // A full reload reindexes the remaining prefabs, and if the last page has emptied,
        // `loadPrefabsInfo` pulls `page` back.
        init();
    }

    private void loadPage()
    {
        setPrefabInfo(prefabImage1, prefabName1, prefab1, 0);
        setPrefabInfo(prefabImage2, prefabName2, prefab2, 1);
        setPrefabInfo(prefabImage3, prefabName3, prefab3, 2);
        setPrefabInfo(prefabImage4, prefabName4, prefab4, 3);
        setPrefabInfo(prefabImage5, prefabName5, prefab5, 4);
        setPrefabInfo(prefabImage6, prefabName6, prefab6, 5);
        setPrefabInfo(prefabImage7, prefabName7, prefab7, 6);
        setPrefabInfo(prefabImage8, prefabName8, prefab8, 7);

    }

    private void setPrefabInfo(RawImage prefabImage, Text prefabName, BuildingPrefabUnitIcon prefab, int i)
    {
        // Example: page 2, slot 5 gives index 21, shown only if at least 22 prefabs exist.
        int index = page * 8 + i;
        if (index < prefabNames.Keys.Count)
        {
            prefab.gameObject.SetActive(true);
            prefab.fileName = prefabFileNames[index];
            prefabName.text = prefabNames[index];
            prefabImage.texture = prefabTextures[index];
        }
        else
        {
            // Slots past the end are hidden, so a last page with three prefabs shows three icons.
            prefab.gameObject.SetActive(false);
        }
    }

    private void loadPrefabsInfo()
    {
        BuildingPrefabsLoader.loadPrefabs(Application.persistentDataPath, out prefabNames, out prefabFileNames, out prefabTextures);
        // Integer division gives the last zero-based page: 8 prefabs give 7/8 = 0 (one page), 9
        // give 8/8 = 1 (two pages). With no prefabs, maxPage ends as 0.
        maxPage = Mathf.FloorToInt((prefabNames.Keys.Count - 1) / 8);
        if(maxPage < 0)
        {
            maxPage = 0;
        }
        if(page > maxPage)
        {
            page = maxPage;
        }
    }

    private void updatePageInfo()
    {
        // Shown one-based, so the first of two pages reads "1/2".
        pageInfo.text = (page+1) + "/" + (maxPage+1);
    }
}
