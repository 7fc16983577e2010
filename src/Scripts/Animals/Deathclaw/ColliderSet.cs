/*
 * Gathers 44 separately assigned colliders into one list, ColliderList, that other code can
 * iterate instead of naming each field. The list is built once in Awake, so it is ready before
 * this object's Start and Update run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColliderSet : MonoBehaviour
{
    /// <summary>
    /// The numbers in these names only fix each collider's position in ColliderList.
    /// </summary>
    public Collider collider1;
    public Collider collider2;
    public Collider collider3;
    public Collider collider4;
    public Collider collider5;
    public Collider collider6;
    public Collider collider7;
    public Collider collider8;
    public Collider collider9;
    public Collider collider10;
    public Collider collider11;
    public Collider collider12;
    public Collider collider13;
    public Collider collider14;
    public Collider collider15;
    public Collider collider16;
    public Collider collider17;
    public Collider collider18;
    public Collider collider19;
    public Collider collider20;
    public Collider collider21;
    public Collider collider22;
    public Collider collider23;
    public Collider collider24;
    public Collider collider25;
    public Collider collider26;
    public Collider collider27;
    public Collider collider28;
    public Collider collider29;
    public Collider collider30;
    public Collider collider31;
    public Collider collider32;
    public Collider collider33;
    public Collider collider34;
    public Collider collider35;
    public Collider collider36;
    public Collider collider37;
    public Collider collider38;
    public Collider collider39;
    public Collider collider40;
    public Collider collider41;
    public Collider collider42;
    public Collider collider43;
    public Collider collider44;
    /// <summary>
    /// Public, so Unity serializes it and shows it in the Inspector, but anything entered there is
    /// discarded when Awake replaces the list.
    /// </summary>
    public List<Collider> ColliderList;

    void Awake()
    {
        // Entries keep the field order, so collider1 is at index 0 and collider44 at index 43.
        // Unassigned fields are added as null rather than skipped, so after Awake the list holds
        // exactly 44 entries and readers must expect null items.
        ColliderList = new List<Collider>();
        ColliderList.Add(collider1);
        ColliderList.Add(collider2);
        ColliderList.Add(collider3);
        ColliderList.Add(collider4);
        ColliderList.Add(collider5);
        ColliderList.Add(collider6);
        ColliderList.Add(collider7);
        ColliderList.Add(collider8);
        ColliderList.Add(collider9);
        ColliderList.Add(collider10);
        ColliderList.Add(collider11);
        ColliderList.Add(collider12);
        ColliderList.Add(collider13);
        ColliderList.Add(collider14);
        ColliderList.Add(collider15);
        ColliderList.Add(collider16);
        ColliderList.Add(collider17);
        ColliderList.Add(collider18);
        ColliderList.Add(collider19);
        ColliderList.Add(collider20);
        ColliderList.Add(collider21);
        ColliderList.Add(collider22);
        ColliderList.Add(collider23);
        ColliderList.Add(collider24);
        ColliderList.Add(collider25);
        ColliderList.Add(collider26);
        ColliderList.Add(collider27);
        ColliderList.Add(collider28);
        ColliderList.Add(collider29);
        ColliderList.Add(collider30);
        ColliderList.Add(collider31);
        ColliderList.Add(collider32);
        ColliderList.Add(collider33);
        ColliderList.Add(collider34);
        ColliderList.Add(collider35);
        ColliderList.Add(collider36);
        ColliderList.Add(collider37);
        ColliderList.Add(collider38);
        ColliderList.Add(collider39);
        ColliderList.Add(collider40);
        ColliderList.Add(collider41);
        ColliderList.Add(collider42);
        ColliderList.Add(collider43);
        ColliderList.Add(collider44);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
