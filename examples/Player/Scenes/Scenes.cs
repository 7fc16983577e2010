using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes' objects, created in code in their plainest form (the game's scene files are not part of the project).
public static class Scenes
{
    public const string LOGO = "Logo";

    // Builds each scene's objects when the game loads it; call after Engine.Reset().
    public static void Install()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "MainMenu") MainMenuScene.Create();
            else if (scene.name == "Sandbox") SandboxScene.Create();
        };
    }

    // The first scene: the logo, which moves on to the main menu.
    public static LogoScene Logo()
    {
        SceneManager.LoadScene(LOGO);
        GameObject logo = new GameObject("LogoScene");
        logo.AddComponent<Animator>();
        LogoScene script = logo.AddComponent<LogoScene>();
        script.logoAnimator = logo.GetComponent<Animator>();
        return script;
    }
}
