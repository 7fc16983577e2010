/// <summary>
/// Weapon kinds; NONE is 0 and the default, MAZECOIN is 7.
/// </summary>
public enum FPSWeaponEnum
{
    NONE,
    HAND_GUN,
    SHOT_GUN,
    ASSAULT_RIFLE,
    GRENADE_LAUNCHER,
    PULSE_BLASTER,
    BLOOD_GUN,
    MAZECOIN
}
