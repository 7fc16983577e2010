/*
 * Saves the weaponised animal currently in the scene as a named prefab file plus a cropped JPG
 * snapshot, then shows a saved notice and refreshes the prefab list. createWepAnimPrefab writes
 * the binary file at once. A coroutine takes the snapshot at the end of the frame, and the notice
 * and list refresh follow after 0.1 s. The loader uses the file name prefix and image suffix
 * defined here to tell prefab files from their images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class WeaponisedAnimalPrefabManager : MonoBehaviour
{
    public static readonly string PREFAB_PREFIX = "WEP_ANIM_PREF_";
    public static readonly string IMAGE_SUFFIX = "-IMEG.jpg";
    public ButtonPingAtCam buttonPingAtCam;
    public WepAnimPrefabsUIManager wepAnimPrefabsUIManager;
    public InputField nameField;
    public GameObject prefabImageSnapPopUp;
    public GameObject prefabSavedPopUp;

    public void createWepAnimPrefab()
    {
        this.buttonPingAtCam.playClickSound();

        this.saveBuildingPrefab();

        // At this point the snapshot coroutine has only reached its end-of-frame wait, so hiding
        // the pop-up now keeps it out of the captured image.
        this.prefabImageSnapPopUp.SetActive(false);

        StartCoroutine(showSavedPopUp(0.1f));
        StartCoroutine(reloadPlayerPrefabs(0.1f));
    }

    private void saveBuildingPrefab()
    {
        // Uses the first animal in the register, so that animal must exist. Its rotation is stored
        // as yaw only.
        IAnimal weaponisedAnimal = IAnimal.getAnimalRegister()[0];
        SandBoxMap.MapUnitRecord record = new SandBoxMap.MapUnitRecord(
            weaponisedAnimal.getPrefabIndex(),
            weaponisedAnimal.transform.position,
            Quaternion.Euler(0, weaponisedAnimal.transform.eulerAngles.y, 0),
            new Dictionary<int, int>(),
            weaponisedAnimal.getTeam());
        AnimalPropsOverride AIPropsOverride = weaponisedAnimal.GetComponent<AnimalPropsOverride>();
        MapUnitRecordUtil.setAIOverride(ref record, AIPropsOverride.getAIOverride());
        MapUnitRecordUtil.setMaxDetectionRange(ref record, (int)AIPropsOverride.getMaxDetectionRange());
        MapUnitRecordUtil.setHPMultiplier(ref record, AIPropsOverride.getHPMultiplier());
        MapUnitRecordUtil.setDamageMultiplier(ref record, AIPropsOverride.getDamageMultiplier());
        MapUnitRecordUtil.setAnimScale(ref record, AIPropsOverride.getScale());
        MapUnitRecordUtil.setAttachedWeapons(ref record, weaponisedAnimal.rigidBodyControlScript.getAttachedWeapons());
        WeaponisedAnimalPrefab prefab = new WeaponisedAnimalPrefab(nameField.text, record);
        this.saveWepAnimPrefab(prefab);
    }

    private void saveWepAnimPrefab(WeaponisedAnimalPrefab prefab)
    {
        // The name gets the year, day of year, hour, second and millisecond appended, so repeated
        // saves under one name usually get separate files. FileMode.Create overwrites a file whose
        // name still matches.
        string filePath = Application.persistentDataPath + "/" + WeaponisedAnimalPrefabManager.PREFAB_PREFIX + prefab.getName()
            + "_" + System.DateTime.Now.Year + "-" + System.DateTime.Now.DayOfYear + "-" + System.DateTime.Now.Hour
            + "-" + System.DateTime.Now.Second + "-" + System.DateTime.Now.Millisecond;
        FileStream file = File.Open(filePath, FileMode.Create);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(file, prefab);
        file.Close();

        this.StartCoroutine(snapImage(filePath));
    }

    private IEnumerator snapImage(string filePath)
    {
        yield return new WaitForEndOfFrame();

        Texture2D adjustedScreenshot = ScreenCapture.CaptureScreenshotAsTexture();
        // Crops the central part of the screen, starting at 17.5% of the width and 20% of the
        // height, 65% wide and 65% high. On 1920x1080 that is x 336, y 216, size 1248x702, which
        // stays inside the screenshot.
        Color[] colorArray = adjustedScreenshot.GetPixels(Mathf.RoundToInt(adjustedScreenshot.width * 0.175f),
            Mathf.RoundToInt(adjustedScreenshot.height * 0.2f),
            Mathf.RoundToInt(adjustedScreenshot.width * 0.65f),
            Mathf.RoundToInt(adjustedScreenshot.height * 0.65f));
        Texture2D croppedScreenshot = new Texture2D(
            Mathf.RoundToInt(adjustedScreenshot.width * 0.65f), Mathf.RoundToInt(adjustedScreenshot.height * 0.65f));
        croppedScreenshot.SetPixels(colorArray);
        croppedScreenshot.Apply();
        byte[] bytes = croppedScreenshot.EncodeToJPG();
        // The image is written under the prefab's own path plus the image suffix, which is how the
        // loader pairs the two.
        File.WriteAllBytes(filePath + WeaponisedAnimalPrefabManager.IMAGE_SUFFIX, bytes);
    }

    private IEnumerator showSavedPopUp(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.prefabSavedPopUp.SetActive(true);
    }

    private IEnumerator reloadPlayerPrefabs(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        wepAnimPrefabsUIManager.init();
    }
}
