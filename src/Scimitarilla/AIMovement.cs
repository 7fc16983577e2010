/// <summary>
/// An empty class; it declares no members.
/// </summary>
public class AIMovement
{
}
