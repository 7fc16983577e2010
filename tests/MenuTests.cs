/*
 * Drives the game's launch and main menu through a stepped engine, then checks the scene objects,
 * the saved preferences and the save file on disk. MenuTest gives subclasses two click sequences
 * that pass step: false, so the caller decides when frames advance; OpenSettings is the only one
 * of them that steps a frame itself. Each test builds its own start, either by resetting statics
 * and installing scenes or through OpenMainMenu. Several also watch exceptions before acting and
 * end by asserting that none were raised.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// What the main-menu tests share: the settings screen opened at a page, a settings row's arrow. Their clicks take no
// frame of their own.
public abstract class MenuTest : GameTest
{
    // The main menu's settings button, then the page arrow to pages 2 (graphics) and 3 (camera); one frame for the
    // arrows to start.
    protected static MainMenuScene OpenSettings(MainMenuScene menu, int page)
    {
        click(menu.settingsButton, step: false);
        // Page 1 needs no arrow, so the loop starts at 1: for page 3, i runs 1 and 2 and the right
        // arrow is clicked twice.
        for (int i = 1; i < page; i++) click(menu.settings.settingsPageRight, step: false);
        Engine.Step();
        return menu;
    }

    // A settings row's left or right arrow.
    protected static void Arrow(MonoBehaviour processor, bool right, int times = 1)
    {
        // With the default times of 1 there is one press; times of 0 or less presses nothing. No
        // frame passes between presses, so every press lands in the same frame.
        for (int i = 0; i < times; i++)
        {
            // GetComponentInChildren also searches the processor's own object and returns the
            // first match, so a row is expected to hold one arrow of each kind.
            if (right) click(processor.GetComponentInChildren<RightArrow>(), step: false);
            else click(processor.GetComponentInChildren<LeftArrow>(), step: false);
        }
    }
}

// The start and the main menu: launch, the "what's new" popup, quitting, the menus and the info book.
public class MenuTests : MenuTest
{
    [Fact]
    public void LaunchGoesFromTheLogoToTheMainMenuWritingDefaultsAndTheSaveFile()
    {
        // The return menu is set to USER_BATTLES so the checks below can show that launch opens
        // the custom battles menu and then clears the value to NONE.
        ResetMenuStatics();
        OnReturnToMainMenuScript.menuToShowOnReturn = OnReturnToMainMenuScript.MENU_TO_SHOW.USER_BATTLES;
        Scenes.Install();
        // Watching starts before the logo scene loads, so errors raised during launch are caught
        // too.
        watchExceptions();

        Scenes.Logo();
        // The logo lasts between 3.9 and 4.1 seconds: it is still active at 3.9 s and the main
        // menu is active 0.2 s later.
        Engine.RunSeconds(3.9f);
        Assert.Equal(Scenes.LOGO, SceneManager.GetActiveScene().name);
        Engine.RunSeconds(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Another half second lets the menu's fade-in reach the PhadeIn0_5 state that is asserted
        // below.
        Engine.RunSeconds(0.5f);

        MainMenuScene menu = MainMenuScene.current;
        Assert.True(menu.mainPart.activeSelf);
        Assert.True(menu.exitButton.gameObject.activeSelf);
        Assert.True(menu.customBattlesMenu.activeSelf);
        Assert.Equal(OnReturnToMainMenuScript.MENU_TO_SHOW.NONE, OnReturnToMainMenuScript.menuToShowOnReturn);
        Assert.Equal("PhadeIn0_5", menu.phader.currentState);
        Assert.True(menu.music.isPlaying);
        // On a first launch with no stored values, defaults are written: language 1, FPS key "f",
        // a 1920-pixel-wide screen and 4x anti-aliasing.
        Assert.Equal(1, PlayerPrefs.GetInt("LANGUAGE_KEY"));
        Assert.Equal("f", PlayerPrefs.GetString("FPS_KEY_KEY"));
        Assert.Equal(1920, Screen.width);
        Assert.Equal(4, QualitySettings.antiAliasing);
        // A save file named arbs_steam is created with zero maze coins.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "arbs_steam")));
        Assert.Equal(0, SaveManager.UserSaveFile.UserTotalMazeCoin);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnyKeySkipsTheLogo()
    {
        ResetMenuStatics();
        Scenes.Install();
        LogoScene logo = Scenes.Logo();
        // One step runs the logo scene before the key goes down.
        Engine.Step();

        Input.SetKey(KeyCode.Space, true);
        // Holding the key for a single frame is enough to darken the logo and load the main menu
        // in that same step.
        Engine.Step();

        Assert.Equal("Dark", logo.logoAnimator.currentState);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheNextRunReadsBackTheSavedSettingsAndSaveFile()
    {
        OpenMainMenu();
        PlayerPrefs.SetInt("RESOLUTION_KEY", 4);
        PlayerPrefs.SetInt("ANTI_ALIASING_KEY", 8);
        PlayerPrefs.SetInt("SHADOWS_KEY", 0);
        PlayerPrefs.SetFloat("GLOBAL_VOLUME_KEY", 0.3f);
        PlayerPrefs.SetFloat("MAINMENU_MUSIC_VOLUME_KEY", 0.6f);
        SaveManager.Instance.IncreaseMazeCoin(42);

        // The values written during the first run must survive Engine.Reset, because the second
        // OpenMainMenu is expected to read them back.
        Engine.Reset();
        watchExceptions();
        MainMenuScene menu = OpenMainMenu();

        // Resolution index 4 is applied as 1366x768. The key itself keeps the value 4 and is not
        // rewritten.
        Assert.Equal(1366, Screen.width);
        Assert.Equal(768, Screen.height);
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        // The global volume is applied to the AudioListener, while the menu volume goes only to
        // the menu's music source.
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.6f, menu.music.volume);
        Assert.Equal(4, PlayerPrefs.GetInt("RESOLUTION_KEY"));
        Assert.Equal(42, SaveManager.UserSaveFile.UserTotalMazeCoin);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnUnreadableSaveFileIsReplacedByAFreshOne()
    {
        // The directory is created by hand because the file is written before any launch has made
        // the folder.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "arbs_steam"), "not a save file");
        watchExceptions();

        OpenMainMenu();

        // The unreadable file is replaced rather than raising an error: the coins start at zero
        // and the file's contents change.
        Assert.Equal(0, SaveManager.UserSaveFile.UserTotalMazeCoin);
        Assert.NotEqual("not a save file", File.ReadAllText(Path.Combine(Application.persistentDataPath, "arbs_steam")));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheWhatsNewPopupShowsOnceInTheChosenLanguage()
    {
        PlayerPrefs.SetInt("LANGUAGE_KEY", Language.GERMAN);
        MainMenuScene menu = OpenMainMenu();

        Assert.True(menu.updateSummary.updatePopUp.activeSelf);
        Assert.Equal("NEUIGKEITEN\nNeue Tiere, Karten und das FPS-Labyrinth.", menu.updateSummary.text.text);
        // The default of -1 tells a missing key apart from the 0 that showing the popup stores.
        Assert.Equal(0, PlayerPrefs.GetInt("UPDATE_SUMMARY_KEY", -1));

        Engine.Reset();
        // After a restart the stored key keeps the popup hidden.
        menu = OpenMainMenu();

        Assert.False(menu.updateSummary.updatePopUp.activeSelf);
    }

    [Fact]
    public void TheExitButtonQuitsTheGame()
    {
        MainMenuScene menu = OpenMainMenu();

        // The quit flag is read without stepping a frame, so the button has to quit inside the
        // click itself.
        click(menu.exitButton, step: false);

        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void MenusOpenAndCloseAndTheInfoBookTurnsItsPages()
    {
        MainMenuScene menu = OpenMainMenu();
        watchExceptions();

        OpenSettings(menu, 3);
        Assert.True(menu.settings.settingsPart.gameObject.activeSelf);
        // The logo moves up to y 450 while settings are open and returns to y 300 after OK.
        Assert.Equal(new Vector3(0, 450, 0), menu.logo.transform.localPosition);
        Assert.True(menu.settings.settingsPart.cameraPart.activeSelf);
        // Page 3 is the last page, so clicking right there stays on the camera page.
        click(menu.settings.settingsPageRight, step: false);
        Assert.True(menu.settings.settingsPart.cameraPart.activeSelf);
        click(menu.settings.settingsPageLeft, step: false);
        Assert.True(menu.settings.settingsPart.graphics.activeSelf);
        Assert.False(menu.settings.settingsPart.cameraPart.activeSelf);
        click(menu.settings.settingsOK, step: false);
        Assert.True(menu.mainPart.activeSelf);
        Assert.False(menu.settings.settingsPart.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 300, 0), menu.logo.transform.localPosition);

        click(menu.infoButton, step: false);
        Assert.Equal("ButtonSelected", menu.bookTabs[0].buttonAnimator.currentState);
        Assert.True(menu.bookTabs[0].page.activeSelf);
        // This click and the booklet clicks below omit step: false, unlike the other clicks in
        // this test.
        click(menu.bookTabs[2]);
        Assert.Equal("ButtonInit", menu.bookTabs[0].buttonAnimator.currentState);
        Assert.Equal("ButtonSelected", menu.bookTabs[2].buttonAnimator.currentState);
        Assert.False(menu.bookTabs[0].page.activeSelf);
        Assert.Equal("1/4", menu.controlsBooklet.pageInfo.text);
        // From 1/4, four right clicks end at 4/4: three of them turn pages and the fourth stops at
        // the last page.
        for (int i = 0; i < 4; i++) click(menu.bookletPageRight);
        Assert.Equal("4/4", menu.controlsBooklet.pageInfo.text);
        click(menu.bookletPageLeft);
        Assert.Equal("3/4", menu.controlsBooklet.pageInfo.text);
        // Page 3 of the booklet is child index 2, because child indexes start at zero.
        Assert.True(menu.controlsBooklet.pagesObject.GetChild(2).gameObject.activeSelf);
        click(menu.closeBookButton, step: false);
        Assert.False(menu.infoBook.gameObject.activeSelf);

        click(menu.creditsButton, step: false);
        Assert.True(menu.creditsPanel.activeSelf);
        // The credits close when the pointer enters the close area; no click is involved.
        menu.creditsCloseArea.OnPointerEnter(new PointerEventData());
        Assert.False(menu.creditsPanel.activeSelf);

        click(menu.campaignsButton, step: false);
        Assert.True(menu.campaignsMenu.activeSelf);
        Assert.False(menu.mainPart.activeSelf);
        click(menu.campaignsBackButton, step: false);
        Assert.True(menu.mainPart.activeSelf);
        Assert.False(menu.campaignsMenu.activeSelf);
        Assert.Empty(exceptions);
    }
}
