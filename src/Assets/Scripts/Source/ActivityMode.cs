/// <summary>
/// Activity modes; IDLE is 0, the default of unset fields.
/// </summary>
public enum ActivityMode
{
    IDLE,
    WALK,
    RUN,
    FLY,
    ATTACK,
    BITING,
    FIGHT_CROUCH,
    REPLAY
}
