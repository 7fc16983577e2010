public class PropsDataControl
{
    // AI override values of AnimalPropsOverride: 0 = normal, 1 = do not chase, 2 = strict patrol (guard).
    public enum ANIMAL_AI_OVERRIDE
    {
        SHOTGUN = 2
    }
}
