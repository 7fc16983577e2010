/*
 * Opens the main menu's settings screen at a given page and steps its arrow controls, checking the
 * shown text, the PlayerPrefs keys written, and the engine or scene objects each choice reaches.
 * Language, volumes and key bindings take effect at once, screen and quality settings on OK, and
 * post-processing and camera feel are checked only once the sandbox scene has loaded, which is why
 * several tests click OK and then the sandbox button with short engine runs between. Edge tests
 * seed PlayerPrefs before opening to show that arrows stop at the ends of a range instead of
 * wrapping.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu's settings screen: language, graphics, volumes, gore, camera feel, key bindings.
public class SettingsTests : MenuTest
{
    /// <summary>
    /// Localised labels are TextLanguageSet components whose shown string is on a Text component of
    /// the same object.
    /// </summary>
    static string shown(TextLanguageSet label) { return label.GetComponent<Text>().text; }

    [Fact]
    public void ChangingTheLanguageRelabelsTheScreenAndEveryLocalisedComponent()
    {
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 1);
        watchExceptions();

        Assert.Equal("ENGLISH", menu.settings.language.languageText.text);
        // One step right from English gives German, which relabels localised text at once and
        // writes the language to PlayerPrefs.
        Arrow(menu.settings.language, true);

        Assert.Equal("DEUTSCHE", menu.settings.language.languageText.text);
        Assert.Equal("EINSTELLUNGEN", shown(menu.settings.language.text1));
        Assert.Equal("SPRACHE", shown(menu.settings.language.text2));
        Assert.Equal("ANGESCHALTET", menu.settings.gore.text.text);
        Assert.Equal(Language.GERMAN, PlayerPrefs.GetInt("LANGUAGE_KEY"));

        click(menu.settings.settingsOK, step: false);
        // Time is run after OK before the main menu's own button label is checked.
        Engine.RunSeconds(0.2f);
        Assert.Equal("SANDKASTEN", menu.sandboxButton.GetComponentInChildren<Text>().text);

        // The info book's world text and its sandbox guide, shown in German when the book opens.
        click(menu.infoButton);
        Assert.Equal("EINHEITEN", menu.unitsPageTitle.GetComponent<TextMesh>().text);
        click(menu.bookTabs[1]);
        Assert.True(menu.sandboxGuide.german.activeSelf);
        Assert.False(menu.sandboxGuide.english.activeSelf);
        click(menu.closeBookButton);

        // The sandbox's unit groups title, from the translation table; the logo, back in the main menu.
        click(menu.sandboxButton);
        Engine.RunSeconds(1f);
        // The scene field is pointed at the newly loaded sandbox so later clicks and lookups
        // target it.
        scene = SandboxScene.current;
        click(scene.unitGroupButton);
        Assert.Equal("WÄHLEN SIE HIER EINHEITEN", scene.unitGroupTitle.GetComponent<Text>().text);
        click(scene.mainMenuButton);
        click(scene.exitMapButton);
        click(scene.sandBoxExitButton);
        Engine.RunSeconds(1f);
        // Back in the main menu, the logo texture is the German one.
        Assert.Equal("Logo_DE", MainMenuScene.current.logo.texture.name);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(Language.ENGLISH_UK, false)]
    [InlineData(Language.ITALIAN, true)]
    public void TheLanguageStaysWithin1To10(int saved, bool right)
    {
        // English UK sits at the left end and Italian at the right; an arrow outward leaves the
        // language and its label unchanged.
        PlayerPrefs.SetInt("LANGUAGE_KEY", saved);
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 1);

        Arrow(menu.settings.language, right);

        Assert.Equal(saved, GameSettings.getLanguage());
        Assert.Equal(saved == Language.ITALIAN ? "ITALIANO" : "ENGLISH", menu.settings.language.languageText.text);
    }

    [Fact]
    public void GraphicsSettingsApplyOnOKAndPostProcessingOnTheNextScene()
    {
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 2);
        watchExceptions();

        // Two steps right reach 1600x900, but the screen keeps its width until OK.
        Arrow(menu.settings.resolution, true, 2);
        Arrow(menu.settings.antiAliasing, false);
        Arrow(menu.settings.shadows, true);
        Arrow(menu.settings.bloom, false);
        Assert.Equal("1600x900", menu.settings.resolution.text.text);
        Assert.Equal("x2", menu.settings.antiAliasing.text.text);
        Assert.Equal("OFF", menu.settings.shadows.text.text);
        Assert.Equal("OFF", menu.settings.bloom.text.text);
        Assert.Equal(1920, Screen.width);

        click(menu.settings.settingsOK, step: false);
        Assert.Equal(1600, Screen.width);
        Assert.Equal(900, Screen.height);
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        // Bloom off is stored as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("BLOOM_KEY"));

        // The sandbox's camera takes them.
        Engine.RunSeconds(0.2f);
        click(menu.sandboxButton);
        Engine.RunSeconds(1f);
        // Read from the sandbox player: bloom is disabled and anti-aliasing x2 selects FXAA.
        PostProcessingSettings post = SandboxScene.current.player.GetComponent<PostProcessingSettings>();
        Bloom bloom;
        post.GetComponent<PostProcessVolume>().profile.TryGetSettings(out bloom);
        Assert.False(bloom.enabled.value);
        Assert.Equal(PostProcessLayer.Antialiasing.FastApproximateAntialiasing, post.ppLayer.antialiasingMode);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(0, false, 0, "OFF", PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing)]
    [InlineData(8, true, 8, "x8", PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing)]
    [InlineData(0, true, 2, "x2", PostProcessLayer.Antialiasing.FastApproximateAntialiasing)]
    public void AntiAliasingStepsThrough0_2_4_8AndOnlyX2IsFXAA(int saved, bool right, int expected, string text, PostProcessLayer.Antialiasing mode)
    {
        // From 0 left stays at 0 and shows OFF, from 8 right stays at 8, and from 0 right gives 2;
        // reloading the main menu lets its post-processing read the saved level, where only 2 maps
        // to FXAA.
        PlayerPrefs.SetInt("ANTI_ALIASING_KEY", saved);
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 2);

        Arrow(menu.settings.antiAliasing, right);
        SceneManager.LoadScene("MainMenu");
        Engine.Step();

        Assert.Equal(expected, PlayerPrefs.GetInt("ANTI_ALIASING_KEY"));
        Assert.Equal(text, menu.settings.antiAliasing.text.text);
        Assert.Equal(mode, MainMenuScene.current.postProcessingSettings.ppLayer.antialiasingMode);
    }

    [Fact]
    public void VolumesStepByTenPercentAndReachTheMusic()
    {
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 1);
        watchExceptions();

        // Each step is 10%: three left from 100% give 70%, one left 90%, five left 50%, and right
        // at 100% stays there.
        Arrow(menu.settings.globalVolume, false, 3);
        Arrow(menu.settings.mainMenuVolume, false);
        Arrow(menu.settings.battleVolume, false, 5);
        Arrow(menu.settings.ambienceVolume, true);

        Assert.Equal("70%", menu.settings.globalVolume.text.text);
        // Global volume reaches the audio listener and main-menu volume the menu music at once;
        // battle volume is only stored until a battle plays.
        Assert.Equal(0.7f, AudioListener.volume, 3);
        Assert.Equal("90%", menu.settings.mainMenuVolume.text.text);
        Assert.Equal(0.9f, menu.music.volume, 3);
        Assert.Equal("50%", menu.settings.battleVolume.text.text);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("BATTLE_MUSIC_VOLUME_KEY"), 3);
        Assert.Equal("100%", menu.settings.ambienceVolume.text.text);

        // In a sandbox battle whose units have an enemy near, the battle music fades in to the chosen volume and no further.
        click(menu.settings.settingsOK, step: false);
        Engine.RunSeconds(0.2f);
        click(menu.sandboxButton);
        Engine.RunSeconds(1f);
        scene = SandboxScene.current;
        // Opposing teams 10 units apart give the battle music an enemy near to react to.
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 10f));
        AudioSource source = scene.battleMusicScript.GetComponent<AudioSource>();
        Assert.False(source.isPlaying);
        startBattle();
        Engine.RunSeconds(5f);
        // After five seconds the fade has reached the stored 0.5 and stopped, within a 0.01
        // margin.
        Assert.InRange(source.volume, 0.5f, 0.51f);
        Assert.True(source.isPlaying);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(0f, false, "0%")]
    [InlineData(1f, true, "100%")]
    public void VolumeStaysWithin0To1(float saved, bool right, string text)
    {
        // Seeded at 0 with a left step and at 1 with a right step, the volume stays at the end it
        // started on.
        PlayerPrefs.SetFloat("GLOBAL_VOLUME_KEY", saved);
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 1);

        Arrow(menu.settings.globalVolume, right);

        Assert.Equal(saved, GameSettings.getGlobalVolume());
        Assert.Equal(text, menu.settings.globalVolume.text.text);
    }

    [Fact]
    public void GoreTurnsOffAndOn()
    {
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 1);

        // From on, a right step turns gore off and stores 0; a left step turns it back on.
        Arrow(menu.settings.gore, true);
        Assert.False(GameSettings.isGoreOn());
        Assert.Equal("OFF", menu.settings.gore.text.text);
        Assert.Equal(0, PlayerPrefs.GetInt("GORE_KEY"));

        Arrow(menu.settings.gore, false);
        Assert.True(GameSettings.isGoreOn());
        Assert.Equal("ON", menu.settings.gore.text.text);
    }

    [Fact]
    public void CameraFeelReachesCameraPanningAndCameraRotate()
    {
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 3);
        watchExceptions();

        // Inertia and X invert each take one step right to flip; panning needs five right for x2
        // and rotation three left for x0.5.
        Arrow(menu.settings.cameraInertia, true);
        Arrow(menu.settings.cameraXInvert, true);
        Arrow(menu.settings.panningSpeed, true, 5);
        Arrow(menu.settings.rotationSpeed, false, 3);
        Assert.Equal("OFF", menu.settings.cameraInertia.text.text);
        Assert.Equal("ON", menu.settings.cameraXInvert.text.text);
        Assert.Equal("x2", menu.settings.panningSpeed.text.text);
        Assert.Equal("x0.5", menu.settings.rotationSpeed.text.text);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("CAM_ROTATE_SPEED_KEY"));

        // The sandbox's camera: without inertia it moves at full speed (20 × x2) from the first frame.
        click(menu.settings.settingsOK, step: false);
        Engine.RunSeconds(0.2f);
        click(menu.sandboxButton);
        Engine.RunSeconds(1f);
        Transform player = SandboxScene.current.player.transform;
        Vector3 start = player.position;
        // One frame of the forward key: 40 units a second over a 60-frame second, scaled by the
        // ground share of the camera's forward vector.
        Input.SetKey("w", true);
        Engine.Step();
        Input.SetKey("w", false);
        Vector3 forward = player.forward; // it pans along the ground under its view
        Assert.Equal(40f / 60f * new Vector3(forward.x, 0f, forward.z).magnitude, Vector3.Distance(start, player.position), 3);

        // X inverted, at x0.5: once tab frees the camera, the mouse moving right turns it left by 1.5 degrees.
        press("tab");
        float yaw = player.eulerAngles.y;
        Input.SetAxis("Mouse X", 1f);
        Engine.Step();
        Assert.Equal(yaw - 1.5f, player.eulerAngles.y, 2);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void KeyBindingsStoreLowerCaseShowUpperCaseAndResetToDefaults()
    {
        MainMenuScene menu = OpenSettings(OpenMainMenu(), 3);
        watchExceptions();
        // Each row pairs a binding's field with its getter, its PlayerPrefs key and its default
        // key.
        var keys = new (InputField field, Func<string> get, string prefsKey, string original)[]
        {
            (menu.settings.forwardKey.input, GameSettings.getForwardPanningKey, "FORWARD_PANNING_KEY_KEY", "w"),
            (menu.settings.backKey.input, GameSettings.getBackPanningKey, "BACK_PANNING_KEY_KEY", "s"),
            (menu.settings.leftKey.input, GameSettings.getLeftPanningKey, "LEFT_PANNING_KEY_KEY", "a"),
            (menu.settings.rightKey.input, GameSettings.getRightPanningKey, "RIGHT_PANNING_KEY_KEY", "d"),
            (menu.settings.upKey.input, GameSettings.getUpPanningKey, "UP_PANNING_KEY_KEY", "e"),
            (menu.settings.downKey.input, GameSettings.getDownPanningKey, "DOWN_PANNING_KEY_KEY", "q"),
            (menu.settings.teamColoursKey.input, GameSettings.getTeamColourToggleKey, "TEAM_COLOUR_TOGGLE_KEY_KEY", "c"),
            (menu.settings.fpsKey.input, GameSettings.getFPSKey, "FPS_KEY_KEY", "f"),
            (menu.settings.pauseKey.input, GameSettings.getPauseBattleKey, "PAUSE_KEY_KEY", "p"),
            (menu.settings.showHPKey.input, GameSettings.getShowHPKey, "SHOW_HP_KEY_KEY", "h"),
            (menu.settings.showAnimPropsKey.input, GameSettings.getShowAnimPropsKey, "SHOW_ANIM_PROPS_KEY_KEY", "j"),
        };

        // Typing a lower-case key shows it upper-case in the field, while the getter and
        // PlayerPrefs keep lower case.
        foreach (var key in keys)
        {
            Assert.Equal(key.original.ToUpper(), key.field.text);
            key.field.text = "k";
            Assert.Equal("K", key.field.text);
            Assert.Equal("k", key.get());
            Assert.Equal("k", PlayerPrefs.GetString(key.prefsKey));
        }
        // An empty entry is refused: the field shows the previous key again and the binding is
        // kept.
        menu.settings.pauseKey.input.text = "";
        Assert.Equal("K", menu.settings.pauseKey.input.text);
        Assert.Equal("k", GameSettings.getPauseBattleKey());

        // Reset restores every default, in the fields and in PlayerPrefs.
        click(menu.settings.controlsReset, step: false);
        foreach (var key in keys)
        {
            Assert.Equal(key.original.ToUpper(), key.field.text);
            Assert.Equal(key.original, PlayerPrefs.GetString(key.prefsKey));
        }
        Assert.Empty(exceptions);
    }
}
