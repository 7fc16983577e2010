/*
 * Reads saved weaponised animal prefabs from a folder into three sorted lists that share keys:
 * display name, file name and snapshot texture. The type-restricting binder defined here is also
 * used by the unpacker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class WeaponisedAnimalPrefabsLoader : MonoBehaviour
{
    /// <summary>
    /// A file qualifies when its name holds the prefab prefix and not the image suffix. Keys count
    /// up from 0 only on success, so a file that fails to load is logged and skipped without
    /// leaving a gap, and one key finds a prefab's name, file and texture.
    /// </summary>
    public static void loadPrefabs(string dirPath, out SortedList<int, string> prefabNames,
            out SortedList<int, string> prefabFileNames, out SortedList<int, Texture2D> prefabTextures) 
    {
        prefabNames = new SortedList<int, string>();
        prefabFileNames = new SortedList<int, string>();
        prefabTextures = new SortedList<int, Texture2D>();
        DirectoryInfo dir = new DirectoryInfo(dirPath);
        FileInfo[] dirFiles = dir.GetFiles();
        int i = 0;
        foreach (FileInfo file in dirFiles)
        {
            if (file.Name.Contains(WeaponisedAnimalPrefabManager.PREFAB_PREFIX)
                && !file.Name.Contains(WeaponisedAnimalPrefabManager.IMAGE_SUFFIX))
            {
                try
                {
                    // A missing file gives null here, and the getName call below then throws,
                    // which the catch handles. A missing image does not throw and adds a null
                    // texture.
                    WeaponisedAnimalPrefab prefabTemp = loadPrefab(file.FullName);
                    Texture2D prefabTextureTemp = loadPrefabTexture(file.FullName + WeaponisedAnimalPrefabManager.IMAGE_SUFFIX);
                    prefabNames.Add(i, prefabTemp.getName());
                    prefabFileNames.Add(i, file.Name);
                    prefabTextures.Add(i, prefabTextureTemp);
                    i++;
                }
                catch
                {
                    Debug.Log("Problem loading file: " + file.FullName); 
                }
            }
        }
    }
    private static WeaponisedAnimalPrefab loadPrefab(string filePath)
    {
        WeaponisedAnimalPrefab prefab = null;
        if (File.Exists(filePath))
        {
            FileStream file = File.Open(filePath, FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new PrefabTypeBinder();
            prefab = (WeaponisedAnimalPrefab)bf.Deserialize(file);
            file.Close();
        }
        return prefab;
    }

    /// <summary>
    /// Accepts a type only if it passes isAllowed, along with every array element type and every
    /// generic argument. An unknown or refused type throws SerializationException and stops that
    /// file's load.
    /// </summary>
    internal sealed class PrefabTypeBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type t = Type.GetType(typeName + ", " + assemblyName);
            if (t == null || !isAllowed(t))
            {
                throw new SerializationException("Type not permitted: " + typeName);
            }
            return t;
        }

        private static bool isAllowed(Type t)
        {
            if (t.IsArray)
            {
                return isAllowed(t.GetElementType());
            }
            // A closed generic such as Dictionary<int, int> passes when its arguments pass and its
            // definition does too. Here the definition is Dictionary<,> in
            // System.Collections.Generic of the core library. Nullable<int> passes the same way,
            // since its definition is Nullable<>.
            if (t.IsGenericType && !t.IsGenericTypeDefinition)
            {
                foreach (Type arg in t.GetGenericArguments())
                {
                    if (!isAllowed(arg))
                    {
                        return false;
                    }
                }
                return isAllowed(t.GetGenericTypeDefinition());
            }
            if (t == typeof(WeaponisedAnimalPrefab) || t == typeof(BuildingPrefab) || t == typeof(SandBoxMap.MapUnitRecord))
            {
                return true;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                || t == typeof(DateTime) || t == typeof(Nullable<>))
            {
                return true;
            }
            return t.Assembly == typeof(object).Assembly && t.Namespace == "System.Collections.Generic";
        }
    }

    private static Texture2D loadPrefabTexture(string filePath)
    {
        Texture2D tex = null;
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            // LoadImage replaces the 480x270 starting size with the image's own size.
            tex = new Texture2D(480, 270);
            tex.LoadImage(fileData);
        }
        return tex;
    }
}
