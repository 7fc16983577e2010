/// <summary>
/// An empty static class: it cannot be instantiated or inherited.
/// </summary>
public static class SharedSwitches
{
}
