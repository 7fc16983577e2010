/*
 * Shows building prefabs saved in persistentDataPath, twelve to a page with name and thumbnail,
 * and uploads the chosen one to the Workshop tagged BUILDING_PREFAB. The loader fills three lists
 * that share keys, and the paging and the slot fill read from all three. Picking a slot copies the
 * prefab file into an emptied upload folder and its stored thumbnail to the preview location, then
 * opens the details popup. Submitting needs a non-empty description and, after 0.1 s, shows the
 * progress popup and creates the item. Unlike the maps popup, no screenshot is taken, because the
 * saved thumbnail becomes the preview.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SteamWorkshopPopUpPrefabs : MonoBehaviour
{
    /// <summary>
    /// Must equal the twelve slot objects; a slot's key is page * numPerPage + slot.
    /// </summary>
    private readonly int numPerPage = 12;

    public ButtonPingAtCam buttonPingAtCam;
    public GameObject prefab1;
    public GameObject prefab2;
    public GameObject prefab3;
    public GameObject prefab4;
    public GameObject prefab5;
    public GameObject prefab6;
    public GameObject prefab7;
    public GameObject prefab8;
    public GameObject prefab9;
    public GameObject prefab10;
    public GameObject prefab11;
    public GameObject prefab12;
    public Text prefabName1;
    public Text prefabName2;
    public Text prefabName3;
    public Text prefabName4;
    public Text prefabName5;
    public Text prefabName6;
    public Text prefabName7;
    public Text prefabName8;
    public Text prefabName9;
    public Text prefabName10;
    public Text prefabName11;
    public Text prefabName12;
    public RawImage prefabImage1;
    public RawImage prefabImage2;
    public RawImage prefabImage3;
    public RawImage prefabImage4;
    public RawImage prefabImage5;
    public RawImage prefabImage6;
    public RawImage prefabImage7;
    public RawImage prefabImage8;
    public RawImage prefabImage9;
    public RawImage prefabImage10;
    public RawImage prefabImage11;
    public RawImage prefabImage12;
    public Text pageInfo;
    public InputField prefabName;
    public InputField prefabDescription;
    public WorkshopUploader workshopUploader;

    public GameObject newPrefabDetailsPopUp;
    public GameObject submittingToWorkshopPopUp;

    /// <summary>
    /// These lists are indexed with an int key, not a position, so the paging maths assumes the
    /// loader keys entries 0, 1, 2 and so on without gaps; a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    private SortedList<int, string> prefabNames;
    private SortedList<int, string> prefabFileNames;
    private SortedList<int, Texture2D> prefabTextures;
    private int page;
    private int maxPage;

    private void OnEnable()
    {
        // The list is rebuilt on each opening, then the page label and the slots are refreshed
        // from it.
        page = 0;
        loadPrefabsInfo();
        updatePageInfo();
        loadPage();
    }

    public void loadPreviousPage()
    {
        buttonPingAtCam.playClickSound();
        if (page > 0)
        {
            page -= 1;
            loadPage();
            updatePageInfo();
        }
    }

    public void loadNextPage()
    {
        buttonPingAtCam.playClickSound();
        if (page < maxPage)
        {
            page += 1;
            loadPage();
            updatePageInfo();
        }
    }

    public void selectPrefabToBeUploaded(int i)
    {
        buttonPingAtCam.playClickSound();

        // Slot 3 on page 1 gives 1 * 12 + 3 = 15.
        int index = page * numPerPage + i;

        //remove other files if they exist
        if (Directory.Exists(WorkshopUploader.fileUploadFolder()))
        {
            // A recursive delete, so only the prefab copied below is in the folder.
            Directory.Delete(WorkshopUploader.fileUploadFolder(), true);
        }

        //create the folder
        Directory.CreateDirectory(WorkshopUploader.fileUploadFolder());

        //put the prefab in an upload folder
        //save the file there
        string prefabFileName = prefabFileNames[index] + "_" + DateTime.Now.Year + "-" + DateTime.Now.DayOfYear + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Second + "-" + DateTime.Now.Millisecond;
        // The stamp is Year-DayOfYear-Hour-Second-Millisecond, with no minutes. File.Copy does not
        // overwrite, which works here because the folder was just recreated empty.
        File.Copy(Application.persistentDataPath + "//" + prefabFileNames[index],
            WorkshopUploader.fileUploadFolder() + "//" + prefabFileName
        );
        // The thumbnail stored beside the prefab file, under the same name plus IMAGE_SUFFIX,
        // becomes the Workshop preview.
        File.Copy(Application.persistentDataPath + "//" + prefabFileNames[index] + BuildingPrefabManager.IMAGE_SUFFIX,
            WorkshopUploader.previewImageLocation()
        );

        // The name is prefilled and the description cleared, so submitting needs the user to type
        // a description.
        prefabName.text = prefabNames[index];
        prefabDescription.text = "";

        //show the popup that let's the user enter the map description and select the icon (and other details)
        newPrefabDetailsPopUp.SetActive(true);
    }

    public void submitPrefabToWorkshop()
    {
        buttonPingAtCam.playClickSound();
        // Only an empty string stops the submit; the popup then stays open.
        if (prefabDescription.text != "")
        {
            newPrefabDetailsPopUp.SetActive(false);
            // The short delay lets the details popup close before the progress popup and the
            // upload start.
            StartCoroutine(submitPrefabToWorkshop(0.1f));
        }
    }

    private System.Collections.IEnumerator submitPrefabToWorkshop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        submittingToWorkshopPopUp.SetActive(true);
        workshopUploader.createNewItem(prefabName.text, prefabDescription.text, ItemTag.BUILDING_PREFAB);
    }

    private void loadPage()
    {
        // All twelve slots are filled or hidden again, so a shorter last page hides the leftovers.
        setPrefabInfo(prefabImage1, prefabName1, prefab1, 0);
        setPrefabInfo(prefabImage2, prefabName2, prefab2, 1);
        setPrefabInfo(prefabImage3, prefabName3, prefab3, 2);
        setPrefabInfo(prefabImage4, prefabName4, prefab4, 3);
        setPrefabInfo(prefabImage5, prefabName5, prefab5, 4);
        setPrefabInfo(prefabImage6, prefabName6, prefab6, 5);
        setPrefabInfo(prefabImage7, prefabName7, prefab7, 6);
        setPrefabInfo(prefabImage8, prefabName8, prefab8, 7);
        setPrefabInfo(prefabImage9, prefabName9, prefab9, 8);
        setPrefabInfo(prefabImage10, prefabName10, prefab10, 9);
        setPrefabInfo(prefabImage11, prefabName11, prefab11, 10);
        setPrefabInfo(prefabImage12, prefabName12, prefab12, 11);
    }

    private void setPrefabInfo(RawImage prefabImage, Text prefabName, GameObject prefab, int i)
    {
        int index = page * numPerPage + i;
        // Count is the number of entries; for keys without gaps it is one past the highest key, so
        // this test keeps the key lookups below valid.
        if (index < prefabNames.Keys.Count)
        {
            prefab.SetActive(true);
            prefabName.text = prefabNames[index];
            prefabImage.texture = prefabTextures[index];
        }
        else
        {
            prefab.SetActive(false);
        }
    }

    private void loadPrefabsInfo()
    {
        BuildingPrefabsLoader.loadPrefabs(Application.persistentDataPath, out prefabNames, out prefabFileNames, out prefabTextures);
        // Integer division: 12 prefabs give 11 / 12 = 0, one page; 13 give 1, two pages; none
        // gives 0.
        maxPage = Mathf.FloorToInt((prefabNames.Keys.Count - 1) / numPerPage);
        if (maxPage < 0)
        {
            maxPage = 0;
        }
    }

    private void updatePageInfo()
    {
        // Shown 1-based, such as "1/2".
        pageInfo.text = (page + 1) + "/" + (maxPage + 1);
    }
}
