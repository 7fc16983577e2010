using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// Plays the Unity player's part: the first scene (the logo), the frame loop, the scenes' objects as the game loads them,
// and then a player's click on the main menu's "Sandbox" button. Prints the scenes loaded and what the scripts log.
public static class Program
{
    public static int Main(string[] args)
    {
        if (Environment.GetEnvironmentVariable("STREAMING_ASSETS_PATH") == null)
        {
            Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        }
        Engine.Reset();
        int exceptions = 0;
        Debug.logged += (kind, message) => { if (kind == "Exception") exceptions++; };
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== Scene loaded: " + scene.name + " (at " + Time.time.ToString("0.00") + " s)");
        Scenes.Install();
        Scenes.Logo();

        Engine.RunSeconds(5f);
        if (SceneManager.GetActiveScene().name != "MainMenu") return Fail("the main menu was not reached");
        Console.WriteLine("== Main menu shown: " + MainMenuScene.current.mainPart.activeInHierarchy);

        Console.WriteLine("== Clicking \"Sandbox\"");
        MainMenuScene.current.sandboxButton.OnPointerDown(new PointerEventData());
        Engine.RunSeconds(1f);
        if (SceneManager.GetActiveScene().name != "Sandbox") return Fail("the sandbox was not reached");
        Engine.RunSeconds(3f);
        Console.WriteLine("== Reached the sandbox; exceptions logged: " + exceptions);
        return 0;
    }

    static int Fail(string why)
    {
        Console.WriteLine("== Stopped: " + why + " (scene \"" + SceneManager.GetActiveScene().name + "\")");
        return 1;
    }
}
