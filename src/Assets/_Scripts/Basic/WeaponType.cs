public class WeaponType
{
    // Prefab index of the stump left when a plasma beam head is destroyed: the theropod head filler
    // (PrefabsManager: 4243 = "Unit Creator/FillerWeapon4", as TheropodHead uses).
    public const int PLASMA_BEAM = 4243;
}
