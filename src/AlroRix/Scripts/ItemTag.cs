/*
 * Fixed set of named tags. The private constructor allows only the three static instances to exist
 * outside the class.
 */
using UnityEngine;

public class ItemTag
{
    private string name;

    public static ItemTag MAP = new ItemTag("Map");
    public static ItemTag BUILDING_PREFAB = new ItemTag("Building Prefab");
    public static ItemTag WEAPONISED_ANIMAL_PREFAB = new ItemTag("Weaponised Animal Prefab");

    private ItemTag(string name)
    {
        this.name = name;
    }

    public string getName() {
        return name;
    }
}
