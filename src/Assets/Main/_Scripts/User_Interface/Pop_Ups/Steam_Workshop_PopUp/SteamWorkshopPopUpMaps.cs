/*
 * Lists the saved sandbox maps in nine fixed slots per page and sends the one the user picks to
 * the Workshop uploader. OnEnable loads the maps and shows page 0, and the previous and next
 * buttons move the page and refill the slots. Picking a slot writes a fresh copy of that map into
 * an emptied upload folder and opens the details popup. Once a description is entered, the icon
 * popup appears, and submitting there hides it, captures a cropped screenshot as the preview and,
 * 0.1 s later, creates the Workshop item. The fields maps, page and maxPage tie the paging and the
 * selection together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SteamWorkshopPopUpMaps : MonoBehaviour
{
    /// <summary>
    /// Must match the nine slot objects wired below, because a slot's list position is page *
    /// numPerPage + slot.
    /// </summary>
    private readonly int numPerPage = 9;
 
    public ButtonPingAtCam buttonPingAtCam;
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
    public Text pageInfo;
    public InputField mapName;
    public InputField mapDescription;
    public SandboxMainScript mainScript;
    public WorkshopUploader workshopUploader;

    public GameObject steamWorkshopPopUpContent;
    public GameObject newMapDetailsPopUp;
    public GameObject mapIconSavePopUp;
    public GameObject submittingToWorkshopPopUp;

    /// <summary>
    /// Slots show Keys[position] but upload uses Values[position]; both come from the same sorted
    /// position, so each name matches its map.
    /// </summary>
    private SortedList<string, SandBoxMap> maps;
    private int page;
    private int maxPage;

    /// <summary>
    /// Reloading from disk on each opening picks up maps saved since the last time, and paging
    /// restarts at page 0.
    /// </summary>
    private void OnEnable()
    {
        steamWorkshopPopUpContent.SetActive(true);
        page = 0;
        loadMapsInfo();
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

    public void selectMapToBeUploaded(int i)
    {
        buttonPingAtCam.playClickSound();

        // Slot 4 on page 2 gives 2 * 9 + 4 = 22; setMapInfo hides slots past the end, so only
        // visible slots can reach here.
        int index = page * numPerPage + i;

        //remove other files if they exist
        if (Directory.Exists(WorkshopUploader.fileUploadFolder()))
        {
            // Emptying the folder first means each upload holds only the one map saved below.
            Directory.Delete(WorkshopUploader.fileUploadFolder(), true);
        }

        //create the folder
        Directory.CreateDirectory(WorkshopUploader.fileUploadFolder());

        //save the file there
        SandBoxMapPersister.saveMap(maps.Values[index],
            WorkshopUploader.fileUploadFolder() + "//"
                                                + SandBoxMapPersister.MAP_PREFIX + maps.Values[index].mapName + "_" + DateTime.Now.Year + "-" + DateTime.Now.DayOfYear + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Second + "-" + DateTime.Now.Millisecond
        );

        // The name is prefilled, but the description is cleared so newMapDetailsProceed will not
        // continue until the user types one.
        mapName.text = maps.Values[index].mapName;
        mapDescription.text = "";

        //show the popup that let's the user enter the map description and select the icon (and other details)
        newMapDetailsPopUp.SetActive(true);
    }

    public void newMapDetailsProceed()
    {
        buttonPingAtCam.playClickSound();
        // Only an empty string is rejected; a description of spaces passes.
        if (mapDescription.text != "")
        {
            // Hiding the list and the details popup keeps them off the screen that snapImage later
            // captures.
            steamWorkshopPopUpContent.SetActive(false);
            newMapDetailsPopUp.SetActive(false);
            mapIconSavePopUp.SetActive(true);
        }
    }

    public void submitMapToWorkshop()
    {
        buttonPingAtCam.playClickSound();
        // The icon popup is hidden before the capture at the end of this frame, so it is not in
        // the preview image.
        mapIconSavePopUp.SetActive(false);
        StartCoroutine(snapImage());
        // Both coroutines run side by side; the 0.1 s wait gives the end-of-frame capture time to
        // write the preview before the item is created.
        StartCoroutine(submitMapToWorkshop(0.1f));
    }

    private System.Collections.IEnumerator submitMapToWorkshop(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        submittingToWorkshopPopUp.SetActive(true);
        workshopUploader.createNewItem(mapName.text, mapDescription.text, ItemTag.MAP);
    }

    private System.Collections.IEnumerator snapImage()
    {
        yield return new WaitForEndOfFrame();
        // CaptureScreenshotAsTexture needs the frame fully rendered, which is why the coroutine
        // first waits for WaitForEndOfFrame.
        Texture2D texture = ScreenCapture.CaptureScreenshotAsTexture();

        //grab the middle rectangle
        var croppedTexture = texture.GetPixels(Mathf.RoundToInt(texture.width * 0.2f), Mathf.RoundToInt(texture.height * 0.2f), Mathf.RoundToInt(texture.width * 0.6f), Mathf.RoundToInt(texture.height * 0.7f));
        // Texture coordinates start at the bottom left, so the block starts 20% in and 20% up and
        // is 60% wide and 70% high; for 1920x1080 that is origin (384, 216) and size 1152x756,
        // leaving out the top 10%. The width and height use the same rounding as GetPixels, so the
        // pixel count matches SetPixels.
        var tempTexture = new Texture2D(Mathf.RoundToInt(texture.width * 0.6f), Mathf.RoundToInt(texture.height * 0.7f));
        tempTexture.SetPixels(croppedTexture);
        tempTexture.Apply();
        byte[] bytes = tempTexture.EncodeToJPG();

        //save to a file, reference that on the label
        File.WriteAllBytes(WorkshopUploader.previewImageLocation(), bytes);
    }

    private void loadMapsInfo()
    {
        maps = SandBoxMapPersister.loadMaps();
        // The division is done on integers before flooring: 9 maps give 8 / 9 = 0, one page; 10
        // give 1, two pages; 0 maps give -1 / 9 = 0.
        maxPage = Mathf.FloorToInt((maps.Keys.Count - 1) / numPerPage);
        if (maxPage < 0)
        {
            maxPage = 0;
        }
        updatePageInfo();
        loadPage();
    }

    private void updatePageInfo()
    {
        // Pages are shown 1-based, so page 1 of 3 reads "2/3".
        pageInfo.text = (page + 1) + "/" + (maxPage + 1);
    }

    private void loadPage()
    {
        // All nine slots are refreshed each time, so entries from the page before never stay
        // visible.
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

    private void setMapInfo(GameObject mapPlate, Text mapName, int i)
    {
        int index = page * numPerPage + i;
        // Slots past the last map are hidden; on the final page of 22 maps, slots 4 to 8 are
        // switched off.
        if (index < maps.Keys.Count)
        {
            mapPlate.SetActive(true);
            mapName.text = maps.Keys[index];
        }
        else
        {
            mapPlate.SetActive(false);
        }
    }
}
