/// <summary>
/// Names animal index values; its only member, STAG_BEETLE, equals 46.
/// </summary>
public enum AnimalIndex
{
    STAG_BEETLE = 46
}
