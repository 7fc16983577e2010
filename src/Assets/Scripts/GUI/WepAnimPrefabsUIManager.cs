/*
 * Shows saved weaponised-animal prefabs eight per page, using eight slots that each have an icon,
 * a name text and a preview image, and lets the player page through them and delete them. Start
 * picks the folder, which is either the workshop download folder or
 * Application.persistentDataPath, then calls init. init reloads the three sorted lists from disk
 * through WeaponisedAnimalPrefabsLoader, recomputes the page count, fills the slots and refreshes
 * the page label. Paging and deleting read those same lists, so init must have run before either.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WepAnimPrefabsUIManager : MonoBehaviour
{
    public ButtonPingAtCam buttonPingAtCam;

    public WeaponisedAnimalPrefabIcon prefabIcon1;
    public WeaponisedAnimalPrefabIcon prefabIcon2;
    public WeaponisedAnimalPrefabIcon prefabIcon3;
    public WeaponisedAnimalPrefabIcon prefabIcon4;
    public WeaponisedAnimalPrefabIcon prefabIcon5;
    public WeaponisedAnimalPrefabIcon prefabIcon6;
    public WeaponisedAnimalPrefabIcon prefabIcon7;
    public WeaponisedAnimalPrefabIcon prefabIcon8;

    public Text prefabName1;
    public Text prefabName2;
    public Text prefabName3;
    public Text prefabName4;
    public Text prefabName5;
    public Text prefabName6;
    public Text prefabName7;
    public Text prefabName8;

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
    /// Set in the Inspector; Start uses it to decide which folder is read from and deleted from.
    /// </summary>
    public bool isWorkshopUIManager;
    
    /// <summary>
    /// The three lists are read with the same index k, so setPrefabInfo needs an entry in all three
    /// for every k below the name count.
    /// </summary>
    SortedList<int, string> prefabNames;
    SortedList<int, string> prefabFileNames;
    SortedList<int, Texture2D> prefabTextures;
    private int currentPage;
    /// <summary>
    /// Zero-based index of the last page; it stays at least 0 even when there are no prefabs.
    /// </summary>
    private int maxPage;
    private string folderPath;

    private void Start()
    {
        currentPage = 0;

        if (isWorkshopUIManager)
        {
            folderPath = WorkshopDownloader.workshopWeaponisedAnimalPrefabsFolder();
        }
        else
        {
            folderPath = Application.persistentDataPath;
        }

        init();
    }

    public void init()
    {
        loadPrefabsInfo();
        loadPage();
        updatePageInfo();
    }

    public void loadPreviousPage()
    {
        buttonPingAtCam.playClickSound();
        if (currentPage > 0)
        {
            currentPage--;
            loadPage();
            updatePageInfo();
        }
    }

    public void loadNextPage()
    {
        buttonPingAtCam.playClickSound();
        if (currentPage < maxPage)
        {
            currentPage++;
            loadPage();
            updatePageInfo();
        }
    }

    /// <summary>
    /// i is the slot on the current page, from 0 to 7; for example, page 2 slot 3 gives n = 19. The
    /// prefab file and its image file (the name plus IMAGE_SUFFIX) are deleted, and then init
    /// reloads everything so the grid closes the gap.
    /// </summary>
    public void deletePrefab(int i)
    {
        int n = currentPage * 8 + i;
        System.IO.File.Delete(folderPath + "/" + prefabFileNames[n]);
        System.IO.File.Delete(folderPath + "/" + prefabFileNames[n] + WeaponisedAnimalPrefabManager.IMAGE_SUFFIX);

        init();
    }

    private void loadPage()
    {
        setPrefabInfo(prefabImage1,prefabName1, prefabIcon1, 0);
        setPrefabInfo(prefabImage2,prefabName2, prefabIcon2, 1);
        setPrefabInfo(prefabImage3,prefabName3, prefabIcon3, 2);
        setPrefabInfo(prefabImage4,prefabName4, prefabIcon4, 3);
        setPrefabInfo(prefabImage5,prefabName5, prefabIcon5, 4);
        setPrefabInfo(prefabImage6,prefabName6, prefabIcon6, 5);
        setPrefabInfo(prefabImage7,prefabName7, prefabIcon7, 6);
        setPrefabInfo(prefabImage8,prefabName8, prefabIcon8, 7);
    }

    private void setPrefabInfo(RawImage prefabImage, Text prefabName, WeaponisedAnimalPrefabIcon prefabIcon ,int i)
    {
        // Global index of this slot: page 1 slot 2 gives k = 10. Slots past the last prefab are
        // hidden, which also clears anything left over from a fuller page shown earlier.
        int k = currentPage * 8 + i;
        if (k < prefabNames.Keys.Count)
        {
            prefabIcon.gameObject.SetActive(true);
            prefabIcon.fileName = prefabFileNames[k];
            prefabName.text = prefabNames[k];
            prefabImage.texture = prefabTextures[k];
        }
        else
        {
            prefabIcon.gameObject.SetActive(false);
        }

    }
    

    private void loadPrefabsInfo()
    {
        WeaponisedAnimalPrefabsLoader.loadPrefabs(folderPath, out prefabNames, out prefabFileNames, out prefabTextures);

        // The integer division happens before FloorToInt: 8 prefabs give (8-1)/8 = 0, so one page;
        // 9 give 1, so two pages; 0 prefabs give -1/8, which truncates to 0.
        maxPage = Mathf.FloorToInt((prefabNames.Keys.Count - 1) / 8);

        if (maxPage < 0)
        {
            maxPage = 0;
        }
        // When a deletion empties the last page, this moves the current page back to the new last
        // one.
        if (currentPage > maxPage)
        {
            currentPage = maxPage;
        }
    }

    private void updatePageInfo()
    {
        // The label is one-based, so zero-based page 1 with maxPage 2 reads "2/3".
        pageInfo.text = (currentPage+1) + "/" + (maxPage+1);
    }
}
