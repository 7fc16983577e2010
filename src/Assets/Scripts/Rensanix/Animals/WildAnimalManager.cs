public class WildAnimalManager
{
    // Prefab indices (PrefabsManager: 149 = "Animals/Great White Shark").
    public enum Animal
    {
        GREAT_WHITE_SHARK = 149
    }
}
