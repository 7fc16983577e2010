/// <summary>
/// Language numbers run from 1 to 10, so no language has the number 0.
/// </summary>
public static class Language
{
    public const int ENGLISH_UK = 1;
    public const int GERMAN = 2;
    public const int SPANISH = 3;
    public const int PORTUGUESE = 4;
    public const int FRENCH = 5;
    public const int RUSSIAN = 6;
    public const int KOREAN = 7;
    public const int JAPANESE = 8;
    public const int CHINESE = 9;
    public const int ITALIAN = 10;
}
