using UnityEngine;

// The "MainMenu" scene's objects.
public partial class MainMenuScene
{
    public static MainMenuScene current;

    public static MainMenuScene Create()
    {
        current = new MainMenuScene();
        current.build();
        return current;
    }

    void build()
    {
    }
}
