using System;
using System.IO;
using Steamworks;
using UnityEngine;

// The folders (under persistentDataPath) that hold the files of the subscribed Steam Workshop items, one folder per kind.
// Asking for a folder brings in the subscribed items of that kind: each item's files, and beside each its preview image
// named <file> + IMAGE_SUFFIX, as the map and prefab loaders expect.
public class WorkshopDownloader : MonoBehaviour
{
    public static string workshopMapsFolder()
    {
        return downloadedItemsFolder("WorkshopMaps", ItemTag.MAP, SandBoxMapPersister.MAP_PREFIX);
    }

    public static string workshopPrefabsFolder()
    {
        return downloadedItemsFolder("WorkshopBuildingPrefabs", ItemTag.BUILDING_PREFAB, BuildingPrefabManager.PREFAB_PREFIX);
    }

    public static string workshopWeaponisedAnimalPrefabsFolder()
    {
        return downloadedItemsFolder("WorkshopWeaponisedAnimalPrefabs", ItemTag.WEAPONISED_ANIMAL_PREFAB, WeaponisedAnimalPrefabManager.PREFAB_PREFIX);
    }

    private static string downloadedItemsFolder(string folderName, ItemTag tag, string filePrefix)
    {
        string folder = Path.Combine(Application.persistentDataPath, folderName);
        Directory.CreateDirectory(folder);
        if (!SteamManager.Initialized)
        {
            return folder;
        }
        foreach (ulong item in SteamUGC.GetSubscribedItems())
        {
            string itemFolder;
            if (Array.IndexOf(SteamUGC.GetItemTags(item), tag.getName()) < 0 || !SteamUGC.GetItemInstallInfo(item, out itemFolder))
            {
                continue;
            }
            string preview = SteamUGC.GetItemPreviewFile(item);
            foreach (string file in Directory.GetFiles(itemFolder))
            {
                string fileName = Path.GetFileName(file);
                if (!fileName.Contains(filePrefix) || fileName.Contains(BuildingPrefabManager.IMAGE_SUFFIX))
                {
                    continue;
                }
                File.Copy(file, Path.Combine(folder, fileName), true);
                if (preview != null)
                {
                    File.Copy(preview, Path.Combine(folder, fileName + BuildingPrefabManager.IMAGE_SUFFIX), true);
                }
            }
        }
        return folder;
    }
}
