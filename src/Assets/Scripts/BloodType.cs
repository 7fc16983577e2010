/// <summary>
/// Blood kinds; NONE is 0, the default of unset fields.
/// </summary>
public enum BloodType
{
    NONE,
    RED_BLOOD,
    INSECT_BLOOD
}
