using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using System;
using System.Reflection;                        //This namespace allows you to access information about custom code like what namespace, scripts in an assembly is in, what variables a struct or class has in it will be stored in.
using System.IO;                                //This so you can read and write info into a file
using System.Collections.Specialized;           // You can use this to store lists of items in the game.
using System.Linq;                              // you can use this to help change the information in the lists.
using System.Xml.Serialization;                 //This is for reading and writing XML.
using System.Runtime.Serialization;             //This is for reading and writing saving.
using System.Runtime.Serialization.Formatters.Binary;       // you can use this to store info in binary.

/// <summary>
/// The one SaveFile lives in a static field, so every instance and every static call share it. Each
/// change below is written to disk at once.
/// </summary>
public class SaveManager : SingletonMonoBehaviour<SaveManager>
{
    public static SaveFile UserSaveFile;
    public event Action<int> OnUserPuzzleCoinChange;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Loads first. A fresh file with zero coins is created and written only when nothing could be
    /// read, so an existing save is not replaced by defaults here.
    /// </summary>
    protected override void Initialize()
    {
        if (UserSaveFile == null)
        {
            loadUserSaveFile();
            if (UserSaveFile == null)
            {
                UserSaveFile = new SaveFile();
                saveUserSaveFile();
            }
        }
    }

    /// <summary>
    /// Opens the existing file or creates it, then writes the whole of UserSaveFile from the start
    /// of the stream.
    /// </summary>
    public static void saveUserSaveFile()
    {
        FileStream SaveFile;

        if (File.Exists(FILE_LOCATION()))
        {
            SaveFile = File.Open(FILE_LOCATION(), FileMode.Open);
        }
        else
        {
            SaveFile = File.Open(FILE_LOCATION(), FileMode.Create);
        }

        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(SaveFile, UserSaveFile);
        SaveFile.Close();
    }

    /// <summary>
    /// Sets UserSaveFile as a side effect and also returns it. On a missing file or a
    /// SerializationException the field keeps its old value, which is null at startup.
    /// </summary>
    private static SaveFile loadUserSaveFile()
    {
        if (File.Exists(FILE_LOCATION()))
        {
            FileStream SaveFile;

            SaveFile = File.Open(FILE_LOCATION(), FileMode.Open);

            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // The binder limits which types the stream may create. Any other type aborts the
                // load through the SerializationException caught below.
                bf.Binder = new SaveFileBinder();
                UserSaveFile = (SaveFile)bf.Deserialize(SaveFile);
                Debug.Log("loadUserSaveFile");
            }
            catch (SerializationException e)
            {
                Debug.LogWarning("loadUserSaveFile: " + e.Message);
            }
            finally
            {
                SaveFile.Close();
            }
        }
        return UserSaveFile;
    }

    private static string FILE_LOCATION()
    {
        // Fixed file name under the platform's per-user data folder. Changing it makes earlier
        // saves unreachable.
        return Application.persistentDataPath + "/arbs_steam";
    }

    public void IncreaseMazeCoin(int coins)
    {
        UserSaveFile.UserTotalMazeCoin += coins;
        // Listeners get the new total before it is written to disk.
        OnUserPuzzleCoinChange?.Invoke(UserSaveFile.UserTotalMazeCoin);
        saveUserSaveFile();
    }

    /// <summary>
    /// When the balance is short, nothing changes and no event fires. For example, 5 coins with a
    /// cost of 7 returns false, while a cost equal to the balance is allowed and leaves 0.
    /// </summary>
    public bool SpendMazeCoin(int coins)
    {
        if(UserSaveFile.UserTotalMazeCoin < coins)
        {
            return false;
        }
        UserSaveFile.UserTotalMazeCoin -= coins;
        OnUserPuzzleCoinChange?.Invoke(UserSaveFile.UserTotalMazeCoin);
        saveUserSaveFile();

        return true;
    }

    public bool HaveEnoughMazeCoin(int coins)
    {
        return (UserSaveFile.UserTotalMazeCoin >= coins);
    }

    /// <summary>
    /// True exactly when the id is already stored in NotFreeItems.
    /// </summary>
    public bool IsItemAvailable(int id)
    {
        return UserSaveFile.NotFreeItems.Contains(id);
    }

    /// <summary>
    /// Each id is stored once, so a repeat call neither adds a duplicate nor saves again.
    /// </summary>
    public void MakeItemAvailable(int id)
    {
        if (!IsItemAvailable(id))
        {
            UserSaveFile.NotFreeItems.Add(id);

            saveUserSaveFile();
        }
    }

    // only the types that make up a save file may be read back
    private sealed class SaveFileBinder : SerializationBinder
    {
        /// <summary>
        /// Type.GetType needs the assembly-qualified name, so the two parts are joined. A type that
        /// cannot be resolved comes back null and is rejected like any other.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == typeof(SaveFile) || type == typeof(List<int>) || type == typeof(int[]))
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
