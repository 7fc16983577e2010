/// <summary>
/// Explicit values, GENERIC_HUMAN = 71 and HOPLITE = 70, not declaration order.
/// </summary>
public enum sceneObjectType
{
    GENERIC_HUMAN = 71,
    HOPLITE = 70
}
