using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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

    // The settings object a scene holds: GameSettings with its GameSettingsUtil (its Awake loads, writes the defaults of
    // and applies the settings, once a run).
    public static GameSettings CreateGameSettings()
    {
        GameObject go = new GameObject("GameSettings");
        go.SetActive(false);
        GameSettings settings = go.AddComponent<GameSettings>();
        settings.gameSettingsUtil = go.AddComponent<GameSettingsUtil>();
        go.SetActive(true);
        return settings;
    }

    // The translation table, its SteamTranslationFile read from the shipped Data/SteamTranslation.tsv beside the program
    // (its Awake fills the tables once a run, before any TextLanguageSet starts).
    public static Translation CreateTranslation()
    {
        GameObject go = new GameObject("Translation");
        go.SetActive(false);
        Translation translation = go.AddComponent<Translation>();
        string file = Path.Combine(AppContext.BaseDirectory, "Data", "SteamTranslation.tsv");
        translation.SteamTranslationFile = new TextAsset(File.ReadAllText(file));
        go.SetActive(true);
        return translation;
    }

    // ---- building blocks (a child is put in place before it gets components, so nothing of a prefab ever runs)

    // An object under 'parent', at a local position (its origin unless one is given).
    public static GameObject child(string name, Transform parent, Vector3 localPosition = default)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // An object under 'parent', inactive (it is switched off once in place).
    public static GameObject inactive(string name, Transform parent)
    {
        GameObject go = child(name, parent);
        go.SetActive(false);
        return go;
    }

    public static T ui<T>(string name, Transform parent) where T : Component
    {
        return child(name, parent).AddComponent<T>();
    }

    public static Text text(string name, Transform parent, string value)
    {
        Text t = ui<Text>(name, parent);
        t.text = value;
        return t;
    }

    // A dropdown offering its options, the first one in its caption.
    public static Dropdown dropdown(string name, Transform parent, params string[] options)
    {
        Dropdown d = ui<Dropdown>(name, parent);
        foreach (string option in options) d.options.Add(new Dropdown.OptionData(option));
        d.captionText = text("Caption", d.transform, options[0]);
        return d;
    }

    // A list's page info and its arrows to the next and the previous page.
    public static Text pageControls(Transform list, UnityAction loadNextPage, UnityAction loadPreviousPage, out Button nextPage,
        out Button previousPage)
    {
        Text pageInfo = text("PageInfo", list, "");
        nextPage = ui<Button>("NextPage", list);
        nextPage.onClick.AddListener(loadNextPage);
        previousPage = ui<Button>("PreviousPage", list);
        previousPage.onClick.AddListener(loadPreviousPage);
        return pageInfo;
    }

    // CommunityMapsManager's 9 plates under 'list', each a Button handing its number to 'open', with its name and picture,
    // handed to the manager's fields map<n>, map<n>Name and mapImage<n>.
    public static Button[] communityPlates(Transform list, CommunityMapsManager maps, Action<int> open,
        out GameObject[] plates, out Text[] names, out RawImage[] images)
    {
        plates = new GameObject[9];
        names = new Text[9];
        images = new RawImage[9];
        Button[] buttons = new Button[9];
        for (int i = 0; i < 9; i++)
        {
            int plate = i;
            plates[i] = child("Map" + (i + 1), list);
            names[i] = text("Name", plates[i].transform, "");
            images[i] = ui<RawImage>("Image", plates[i].transform);
            buttons[i] = plates[i].AddComponent<Button>();
            buttons[i].onClick.AddListener(() => open(plate));
            typeof(CommunityMapsManager).GetField("map" + (i + 1)).SetValue(maps, plates[i]);
            typeof(CommunityMapsManager).GetField("map" + (i + 1) + "Name").SetValue(maps, names[i]);
            typeof(CommunityMapsManager).GetField("mapImage" + (i + 1)).SetValue(maps, images[i]);
        }
        return buttons;
    }

    // A [SerializeField] private field of a script, set as the scene file sets it.
    public static void setSerialized(UnityEngine.Object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
