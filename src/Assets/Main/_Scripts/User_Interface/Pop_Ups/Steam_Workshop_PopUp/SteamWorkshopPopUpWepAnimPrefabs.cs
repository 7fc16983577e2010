/*
 * Pages through the weaponised animal prefabs saved in persistentDataPath, twelve slots at a time
 * with name and thumbnail, and uploads the chosen one as a WEAPONISED_ANIMAL_PREFAB Workshop item.
 * WeaponisedAnimalPrefabsLoader fills three key-matched lists that the slots and the selection
 * read. Selecting copies the prefab file, with a time stamp in its name, into a freshly emptied
 * upload folder and copies its thumbnail to the preview path. After a non-empty description, a 0.1
 * s coroutine shows the progress popup and calls createNewItem. currentPage and maxPage limit the
 * paging buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SteamWorkshopPopUpWepAnimPrefabs : MonoBehaviour
{
    /// <summary>
    /// Equals the twelve prefabIcon slots; changing it without changing the slots misaligns the
    /// keys.
    /// </summary>
    private readonly int numPerPage = 12;

    public ButtonPingAtCam buttonPingAtCam;
    public GameObject prefabIcon1;
    public GameObject prefabIcon2;
    public GameObject prefabIcon3;
    public GameObject prefabIcon4;
    public GameObject prefabIcon5;
    public GameObject prefabIcon6;
    public GameObject prefabIcon7;
    public GameObject prefabIcon8;
    public GameObject prefabIcon9;
    public GameObject prefabIcon10;
    public GameObject prefabIcon11;
    public GameObject prefabIcon12;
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
    /// The three lists share int keys; the indexers here look up by key, so keys are expected to
    /// run 0 to count - 1 in step across all three.
    /// </summary>
    private SortedList<int, string> prefabNames;
    private SortedList<int, string> prefabFileNames;
    private SortedList<int, Texture2D> prefabTextures;
    private int currentPage;
    private int maxPage;

    private void OnEnable()
    {
        // Paging restarts at the first page each time the popup is shown, and the data is reloaded
        // before the slots and the label are drawn.
        currentPage = 0;
        loadPrefabsInfo();
        loadPage();
        updatePageInfo();
    }

    public void loadPreviousPage()
    {
        buttonPingAtCam.playClickSound();
        if (currentPage > 0)
        {
            currentPage -= 1;
            loadPage();
            updatePageInfo();
        }
    }

    public void loadNextPage()
    {
        buttonPingAtCam.playClickSound();
        if (currentPage < maxPage)
        {
            currentPage += 1;
            loadPage();
            updatePageInfo();
        }
    }

    public void selectPrefabToBeUploaded(int i)
    {
        buttonPingAtCam.playClickSound();

        // Slot 11 on page 2 gives 2 * 12 + 11 = 35.
        int index = currentPage * numPerPage + i;

        //remove other files if they exist
        if (Directory.Exists(WorkshopUploader.fileUploadFolder()))
        {
            // Wiping the folder keeps earlier uploads from being sent with this one.
            Directory.Delete(WorkshopUploader.fileUploadFolder(), true);
        }

        //create the folder
        Directory.CreateDirectory(WorkshopUploader.fileUploadFolder());

        //put the prefab in an upload folder
        //save the file there
        string prefabFileName = prefabFileNames[index] + "_" + DateTime.Now.Year + "-" + DateTime.Now.DayOfYear + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Second + "-" + DateTime.Now.Millisecond;
        // The copy gets a stamp of Year-DayOfYear-Hour-Second-Millisecond; File.Copy without
        // overwrite only succeeds because the folder was emptied above.
        File.Copy(Application.persistentDataPath + "//" + prefabFileNames[index],
            WorkshopUploader.fileUploadFolder() + "//" + prefabFileName
        );
        // The thumbnail file, named as the prefab file plus IMAGE_SUFFIX, is used as the Workshop
        // preview image.
        File.Copy(Application.persistentDataPath + "//" + prefabFileNames[index] + BuildingPrefabManager.IMAGE_SUFFIX,
            WorkshopUploader.previewImageLocation()
        );

        // Prefilled from the loaded name; the description starts empty so it must be written
        // before submitting.
        prefabName.text = prefabNames[index];
        prefabDescription.text = "";

        //show the popup that let's the user enter the map description and select the icon (and other details)
        newPrefabDetailsPopUp.SetActive(true);
    }

    public void submitPrefabToWorkshop()
    {
        buttonPingAtCam.playClickSound();
        // An empty description leaves the details popup open and does nothing else.
        if (prefabDescription.text != "")
        {
            newPrefabDetailsPopUp.SetActive(false);
            // The details popup closes at once, and the upload begins after the delay.
            StartCoroutine(submitPrefabToWorkshop(0.1f));
        }
    }

    private System.Collections.IEnumerator submitPrefabToWorkshop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        submittingToWorkshopPopUp.SetActive(true);
        // The tag sets the Workshop item's category, unlike the BUILDING_PREFAB tag used for
        // building prefabs.
        workshopUploader.createNewItem(prefabName.text, prefabDescription.text, ItemTag.WEAPONISED_ANIMAL_PREFAB);
    }

    private void loadPage() {
        // Each call handles one slot; together they cover keys currentPage * 12 through
        // currentPage * 12 + 11.
        setPrefabInfo(prefabImage1, prefabName1, prefabIcon1, 0);
        setPrefabInfo(prefabImage2, prefabName2, prefabIcon2, 1);
        setPrefabInfo(prefabImage3, prefabName3, prefabIcon3, 2);
        setPrefabInfo(prefabImage4, prefabName4, prefabIcon4, 3);
        setPrefabInfo(prefabImage5, prefabName5, prefabIcon5, 4);
        setPrefabInfo(prefabImage6, prefabName6, prefabIcon6, 5);
        setPrefabInfo(prefabImage7, prefabName7, prefabIcon7, 6);
        setPrefabInfo(prefabImage8, prefabName8, prefabIcon8, 7);
        setPrefabInfo(prefabImage9, prefabName9, prefabIcon9, 8);
        setPrefabInfo(prefabImage10, prefabName10, prefabIcon10, 9);
        setPrefabInfo(prefabImage11, prefabName11, prefabIcon11, 10);
        setPrefabInfo(prefabImage12, prefabName12, prefabIcon12, 11);
    }

    private void setPrefabInfo(RawImage prefabImage, Text prefabName, GameObject prefab, int i)
    {
        int index = currentPage * numPerPage + i;
        // Slots at or past Count are switched off, so with 14 prefabs page 1 shows keys 12 and 13
        // and hides ten slots.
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
        WeaponisedAnimalPrefabsLoader.loadPrefabs(Application.persistentDataPath, out prefabNames, out prefabFileNames, out prefabTextures);
        // With 24 prefabs, 23 / 12 = 1, two pages; with 25, three pages.
        maxPage = Mathf.FloorToInt((prefabNames.Keys.Count - 1) / numPerPage);
        if (maxPage < 0)
        {
            maxPage = 0;
        }
    }

    private void updatePageInfo()
    {
        // The label counts from 1, so the last of three pages reads "3/3".
        pageInfo.text = (currentPage + 1) + "/" + (maxPage + 1);
    }
}
