using UnityEngine;

// The "Sandbox" scene's objects.
public partial class SandboxScene
{
    public static SandboxScene current;

    public static SandboxScene Create()
    {
        current = new SandboxScene();
        current.build();
        return current;
    }

    void build()
    {
    }
}
