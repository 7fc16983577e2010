/// <summary>
/// Two states: Alive is 0 and the default, then Dying.
/// </summary>
public enum AnimalMovementState
{
    Alive,
    Dying
}
