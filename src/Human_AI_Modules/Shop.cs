public class Shop
{
    // Prefab indices (PrefabsManager: 28 = "Animals/SlowMo").
    public enum HUMANS
    {
        SLOWMO = 28
    }
}
