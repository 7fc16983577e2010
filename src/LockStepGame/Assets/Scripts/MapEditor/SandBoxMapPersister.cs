/*
 * Saves, lists, loads and deletes sandbox maps as BinaryFormatter files named "SandBoxMap_" plus
 * the map name. Local maps live in Application.persistentDataPath, and workshop maps in
 * WorkshopDownloader's folder, where each map may have a preview image under the same path plus
 * IMAGE_SUFFIX. Every load goes through loadMap, whose SandBoxMapBinder rejects any serialized
 * type outside a fixed set before deserializing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class SandBoxMapPersister : MonoBehaviour 
{   
    public static readonly string MAP_PREFIX = "SandBoxMap_";

    public static void saveMap(SandBoxMap sandboxMap) 
    {
        // E.g. a map named "Desert" is saved to persistentDataPath + "/SandBoxMap_Desert", the
        // same path deleteMap and doesMapNameAlreadyExist check.
        saveMap(sandboxMap, Application.persistentDataPath + "/" + MAP_PREFIX + sandboxMap.mapName);
    }
    
    public static void saveMap(SandBoxMap sandboxMap, string filePath) 
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        // An existing file is opened for writing in place; otherwise CreateNew makes it.
        if (File.Exists(filePath)) {
            file = File.Open(filePath, FileMode.Open);
        }
        else {
            file = File.Open(filePath, FileMode.CreateNew);
        };
        bf.Serialize(file,sandboxMap);
        file.Close();
        Debug.Log(filePath);
    }
    
    public static void deleteMap(SandBoxMap sandboxMap)
    {
        File.Delete(Application.persistentDataPath + "/" + MAP_PREFIX + sandboxMap.mapName);
    }
    
    /// <summary>
    /// Results are keyed 0, 1, 2... in the order the directory listing returns the map files, and
    /// the three lists share keys. Image files are skipped as maps; a map with no image gets a null
    /// texture under its key.
    /// </summary>
    public static void loadWorkshopMaps(out SortedList<int,string> mapFileLocations,out SortedList<int,SandBoxMap> maps, out SortedList<int,Texture2D> mapTextures)
    {
        mapFileLocations = new SortedList<int, string>();
        maps = new SortedList<int, SandBoxMap>();
        mapTextures = new SortedList<int, Texture2D>();
        DirectoryInfo dirInfo = new DirectoryInfo(WorkshopDownloader.workshopMapsFolder());
        FileInfo[] files = dirInfo.GetFiles();

        int count = 0;
        foreach (FileInfo file in files)
        {
            if (file.Name.Contains(MAP_PREFIX) && !file.Name.Contains(BuildingPrefabManager.IMAGE_SUFFIX)) {
                SandBoxMap map = loadMap(file.FullName);
                maps.Add(count,map);
                mapFileLocations.Add(count, file.FullName);
                Texture2D storedImage = loadMapTexture(file.FullName + BuildingPrefabManager.IMAGE_SUFFIX);
                mapTextures.Add(count, storedImage);
                count++;
            }
        }
    }
    
    /// <summary>
    /// Keyed by the name stored inside each file, so the list is sorted by map name; two files
    /// holding the same mapName make Add throw ArgumentException.
    /// </summary>
    public static SortedList<string,SandBoxMap> loadMaps() 
    {
        SortedList<string,SandBoxMap> maps = new SortedList<string,SandBoxMap>();
        DirectoryInfo dirInfo = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] files = dirInfo.GetFiles();

        foreach (FileInfo file in files)
        {
            if (file.Name.Contains(MAP_PREFIX)) {
                SandBoxMap map = loadMap(file.FullName);
                maps.Add(map.mapName,map);
            }
        }
        return maps;
    }

    /// <summary>
    /// Returns null when the file does not exist; a file holding any type the binder rejects throws
    /// SerializationException.
    /// </summary>
    private static SandBoxMap loadMap(string filePath) 
    {
        SandBoxMap map = null;
        if (File.Exists(filePath)) {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SandBoxMapBinder();
            FileStream file = File.Open(filePath, FileMode.Open);
            map = (SandBoxMap)bf.Deserialize(file);
            file.Close();
        }
        return map;
    }

    private static Texture2D loadMapTexture(string filePath) 
    {
        Texture2D storedPrefabImage = null;
        if (File.Exists(filePath)) {
            byte[] fileContent = File.ReadAllBytes(filePath);
            // The starting size is replaced, because Texture2D.LoadImage resizes the texture to
            // the decoded image.
            storedPrefabImage = new Texture2D(967, 635);
            storedPrefabImage.LoadImage(fileContent);
        }
        return storedPrefabImage;
    }

    /// <summary>
    /// Compares exact file names, so "Desert" matches only a file named "SandBoxMap_Desert" in
    /// persistentDataPath, not workshop maps.
    /// </summary>
    public static bool doesMapNameAlreadyExist(string mapName) {
        bool sandboxMapAlreadyExists = false;
        DirectoryInfo dirInfo = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] files = dirInfo.GetFiles();

        foreach (FileInfo file in files)
        {
            if (MAP_PREFIX + mapName == file.Name) {
                sandboxMapAlreadyExists = true;
                break;
            }
        }
        return sandboxMapAlreadyExists;
    }

    /// <summary>
    /// Resolves each type named in the stream and throws unless isAllowed accepts it, so
    /// deserialization stops at the first rejected type.
    /// </summary>
    private sealed class SandBoxMapBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !isAllowed(type)) {
                throw new SerializationException("Type not allowed in sandbox map: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Accepts primitives, strings, SandBoxMap and MapUnitRecord, arrays of accepted types, and
        /// System.Collections.Generic generics whose type arguments are all accepted, checked
        /// recursively. E.g. Dictionary&lt;int,int&gt; passes because int is primitive, and
        /// List&lt;MapUnitRecord&gt; passes through its argument.
        /// </summary>
        private static bool isAllowed(Type type)
        {
            if (type.IsArray) {
                return isAllowed(type.GetElementType());
            }
            if (type.IsPrimitive || type == typeof(string) || type == typeof(SandBoxMap) || type == typeof(SandBoxMap.MapUnitRecord)) {
                return true;
            }
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic") {
                foreach (Type argument in type.GetGenericArguments()) {
                    if (!isAllowed(argument)) {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
