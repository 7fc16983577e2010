using System.Collections.Generic;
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
/// Written and read with BinaryFormatter, so the class must stay [Serializable]. Renaming or
/// retyping the private fields changes what existing save files map onto.
/// </summary>
[System.Serializable]
public class SaveFile
{
    private int mUserTotalMazeCoin;
    private List<int> mNotFreeItems;

    public int UserTotalMazeCoin { get => mUserTotalMazeCoin; set => mUserTotalMazeCoin = value; }
    public List<int> NotFreeItems 
    {
        get 
        {
            // Deserialization does not run the constructor, so the list can be null here. It is
            // created on first read instead.
            if(mNotFreeItems == null)
            {
                mNotFreeItems = new List<int>();
            }
            return mNotFreeItems;
        }
        private set 
        {
            mNotFreeItems = value;
        }
    }

    public SaveFile()
    {
        mUserTotalMazeCoin = 0;
        mNotFreeItems = new List<int>();
    }
}
