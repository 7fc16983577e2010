using System;
using UnityEngine;

// Plays the Unity player's part: the first scene, then the frame loop.
public static class Program
{
    public static int Main(string[] args)
    {
        Engine.Reset();
        Scenes.Install();
        Scenes.Logo();
        Engine.RunSeconds(5f);
        return 0;
    }
}
