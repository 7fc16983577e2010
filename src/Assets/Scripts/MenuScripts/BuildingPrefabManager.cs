/*
 * Saves the blocks in the current sandbox as a named building prefab. createBuildingPrefab
 * collects one record per block, takes the bounding box from every block's snap points, serializes
 * the prefab with BinaryFormatter into the persistent data folder, and saves a cropped screenshot
 * next to it as its icon. The save popup is then hidden, and after 0.1 seconds the saved popup
 * opens and the player prefab list is rebuilt, so the new file and its image are on disk before
 * init runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class BuildingPrefabManager : MonoBehaviour
{
    public static readonly string PREFAB_PREFIX = "BUILD_PREF_";
    /// <summary>
    /// Appended to the prefab's own file path to name its icon image.
    /// </summary>
    public static readonly string IMAGE_SUFFIX = "-IMEG.jpg";
    public ButtonPingAtCam buttonPingAtCam;
    public SandboxMainScript mainscript;
    public PlayerPrefabsManager playerPrefabsManager;
    public InputField nameField;
    public GameObject prefabIconSavePopUp;
    public GameObject prefabSavedPopUp;

    public void createBuildingPrefab()
    {
        buttonPingAtCam.playClickSound();
        saveBuildingPrefab();
        // Hidden in the same frame the screenshot coroutine starts, before it captures at the end
        // of that frame, so the popup does not appear in the icon.
        prefabIconSavePopUp.SetActive(false);
        StartCoroutine(showSavedPopUp(0.1f));
        StartCoroutine(reloadPlayerPrefabs(0.1f));
    }

    void saveBuildingPrefab()
    {
        // Starts the bounds at large opposite values so the first snap point replaces each one.
        // With no blocks, nothing replaces them: the origin stays at 1000000 on each axis and
        // every length is -2000000.
        float minX = 1000000f;
        float maxX = -1000000f;
        float minY = 1000000f;
        float maxY = -1000000f;
        float minZ = 1000000f;
        float maxZ = -1000000f;
        List<SandBoxMap.MapUnitRecord> buildingRecords = new List<SandBoxMap.MapUnitRecord>();
        foreach (Transform buildingBlock in mainscript.buildingBlockItems.transform)
        {
            BuildingBlock buildingBlockScript = buildingBlock.GetComponent<BuildingBlock>();
            // Only the block's yaw is kept, so any tilt around x or z is dropped from the saved
            // record.
            SandBoxMap.MapUnitRecord r = new SandBoxMap.MapUnitRecord(
                buildingBlockScript.prefabIndex, buildingBlock.position,
                Quaternion.Euler(0, buildingBlock.eulerAngles.y, 0), 
                new Dictionary<int, int>(), 0);
            MapUnitRecordUtil.setIsStatic(ref r, buildingBlockScript.isStatic());
            MapUnitRecordUtil.setBuildingScale(ref r, buildingBlockScript.Scale);
            Spawner spawnerComponent = buildingBlock.GetComponent<Spawner>();
            // Spawner settings are copied only for blocks that have a Spawner, and the detection
            // range is rounded to a whole number.
            if (spawnerComponent != null)
            {
                MapUnitRecordUtil.setSpawnerTeam(ref r, spawnerComponent.team);
                MapUnitRecordUtil.setSpawnerPrefabIndex(ref r, spawnerComponent.unitPrefabIndex);
                MapUnitRecordUtil.setSpawnerTotalCount(ref r, spawnerComponent.maxUnitsToBeSpawned);
                MapUnitRecordUtil.setMaxSimultaneous(ref r, spawnerComponent.maxUnitsOfThisTypeAtAGivenTime);
                MapUnitRecordUtil.setMaxTeamCount(ref r, spawnerComponent.maxUnitsOfAnyTypeAtAGivenTime);
                MapUnitRecordUtil.setInitialDelay(ref r, spawnerComponent.initialSpawnDelay);
                MapUnitRecordUtil.setDelay(ref r, spawnerComponent.spawnPeriod);
                MapUnitRecordUtil.setRemoveCorpses(ref r, spawnerComponent.removeCorpses);
                MapUnitRecordUtil.setCanBeDeactivated(ref r, spawnerComponent.canBeDeactivated);
                MapUnitRecordUtil.setSpawnerAIOverride(ref r, spawnerComponent.AIMode);
                MapUnitRecordUtil.setSpawnerMaxDetectionRange(ref r, Mathf.RoundToInt(spawnerComponent.maxDetectionRange));
                MapUnitRecordUtil.setSpawnerHPMultiplier(ref r, spawnerComponent.HPMultiplier);
                MapUnitRecordUtil.setSpawnerDamageMultiplier(ref r, spawnerComponent.damageMultiplier);
            }
            buildingRecords.Add(r);
            // The bounds use snap point positions, not block positions, so the box reaches the
            // blocks' outer edges as their snappers mark them.
            foreach(Transform snapper in buildingBlockScript.snappers.transform)
            {
                if(snapper.position.x < minX)
                {
                    minX = snapper.position.x;
                }
                if (snapper.position.x > maxX)
                {
                    maxX = snapper.position.x;
                }
                if (snapper.position.y < minY)
                {
                    minY = snapper.position.y;
                }
                if (snapper.position.y > maxY)
                {
                    maxY = snapper.position.y;
                }
                if (snapper.position.z < minZ)
                {
                    minZ = snapper.position.z;
                }
                if (snapper.position.z > maxZ)
                {
                    maxZ = snapper.position.z;
                }
            }
        }
        // The prefab's name comes straight from the input field, and the minimum corner becomes
        // its origin.
        BuildingPrefab prefab = new BuildingPrefab(nameField.text, buildingRecords, new Vector3(minX, minY, minZ),
            maxX - minX, maxY - minY, maxZ - minZ);
        saveBuildingPrefab(prefab);
    }

    void saveBuildingPrefab(BuildingPrefab prefab)
    {
        // The file name is the prefix, the prefab name, and a time stamp of year, day of year,
        // hour, second and millisecond.
        string path = Application.persistentDataPath + "/" + PREFAB_PREFIX + prefab.getName() + "_" + DateTime.Now.Year
            + "-" + DateTime.Now.DayOfYear + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Second + "-" + DateTime.Now.Millisecond;
        BinaryFormatter bf = new BinaryFormatter();
        // CreateNew throws if a file with this exact path already exists.
        FileStream file = File.Open(path, FileMode.CreateNew);
        bf.Serialize(file, prefab);
        file.Close();
        // The icon is written under the same path plus IMAGE_SUFFIX, which is how the two files
        // are paired.
        StartCoroutine(snapImage(path));
    }

    IEnumerator snapImage(string filePath)
    {
        // Waiting for the end of the frame makes the capture hold the fully rendered frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenImage = ScreenCapture.CaptureScreenshotAsTexture();
        // Crops a region 65% of the screen's width and height, starting at 17.5% from the left and
        // 20% from the bottom. On a 1920x1080 screen it starts at (336, 216) and is 1248x702
        // pixels.
        Color[] pixels = screenImage.GetPixels(Mathf.RoundToInt(screenImage.width * 0.175f), Mathf.RoundToInt(screenImage.height * 0.2f), 
            Mathf.RoundToInt(screenImage.width * 0.65f), Mathf.RoundToInt(screenImage.height * 0.65f));
        Texture2D saveImage = new Texture2D(Mathf.RoundToInt(screenImage.width * 0.65f), Mathf.RoundToInt(screenImage.height * 0.65f));
        saveImage.SetPixels(pixels);
        saveImage.Apply();
        byte[] bytes = saveImage.EncodeToJPG();
        File.WriteAllBytes(filePath + IMAGE_SUFFIX, bytes);
    }

    IEnumerator showSavedPopUp(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        prefabSavedPopUp.SetActive(true);
    }

    IEnumerator reloadPlayerPrefabs(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        playerPrefabsManager.init();
    }
}
