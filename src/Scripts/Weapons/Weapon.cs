public class Weapon
{
    // Prefab indices of the weapons (PrefabsManager: 4193 = "Unit Creator/FillerWeapon1").
    public enum WEAPON_TYPE
    {
        FillerWeapon_1 = 4193
    }
}
