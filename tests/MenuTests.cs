/*
 * Exercises the menu scene, level 0, through Game.Play. Tests type clicks, waits, switches, a
 * slider move, typed names and escapes, then check the printed show lines and pref lines. After
 * Play returns they also read static state left behind, such as PlayerPrefs, QualitySettings,
 * Application.loadedLevel and Engine.quit. Escape and level loads take effect about a second
 * later, so most clicks are followed by a wait.
 */
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void FirstStartSavesTheDefaultsAndOpensTheMainPanel()
    {
        // With no prefs lines the file is empty, which the game treats as a first start and fills
        // with the defaults listed below.
        string shown = Play("show");
        foreach (string pref in new[] { "lvl=1", "sound=1", "quality=3", "control=0", "gold=0", "tilt_angle=0",
                     "BallThemeId=0", "BallThemeName=SQU", "username=", "lvl1=00:0", "version=103" })
            Assert.Contains("\npref " + pref + "\n", shown);
        Assert.Contains("\nlevel 0 timeScale 1 quality 3\n", shown);
        Assert.Contains("\nSky audio playing\n", shown);
        Assert.Contains("\nMainPanel\n", shown);
        Assert.DoesNotContain("\nSubmenuPanel\n", shown);
    }

    [Fact]
    public void SavedSettingsShowOnTheSliderAndSwitches()
    {
        // The slider shows quality 2. control=1 shows ControlSwitcher off, which matches the
        // options test, where switching it from the default writes control=1.
        Play("click OptionsMenu\nwait 1\nshow", "i version=103", "i lvl=1", "i sound=0", "i control=1", "i quality=2");
        Assert.Equal(2, GameObject.Find("Slider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(GameObject.Find("SoundSwitcher").GetComponent<Switch>().isOn);
        Assert.False(GameObject.Find("ControlSwitcher").GetComponent<Switch>().isOn);
        Assert.Equal("stopped", GameObject.Find("Sky").GetComponent<AudioSource>().state);
    }

    [Fact]
    public void AnOlderSaveLosesSoundControlAndReturnToSubmenu()
    {
        // A version 102 save is upgraded: CountOfThemes drops to 1, version becomes 103, lvl stays
        // 3, and the sound, control and ReturnToSubmenu keys are deleted. A deleted sound key
        // reads as 0 in the stub's GetInt, and the Sky music is expected stopped.
        string shown = Play("show", "i version=102", "i lvl=3", "i sound=1", "i control=1", "i ReturnToSubmenu=1",
            "i CountOfThemes=3", "s username=Ann");
        Assert.Contains("\npref CountOfThemes=1\n", shown);
        Assert.Contains("\npref version=103\n", shown);
        Assert.Contains("\npref lvl=3\n", shown);
        Assert.DoesNotContain("pref sound=", shown);
        Assert.DoesNotContain("pref control=", shown);
        Assert.DoesNotContain("pref ReturnToSubmenu=", shown);
        Assert.Contains("\nSky audio stopped\n", shown);
        Assert.Contains("\nMainPanel\n", shown);
    }

    [Fact]
    public void MenuTextsFollowTheSystemLanguage()
    {
        Assert.Contains("\nPlay text \"Играть\"\n", PlayIn("ru_RU.UTF-8", "show"));
        Assert.Contains("\nPlay text \"Play\"\n", PlayIn("en_US.UTF-8", "show"));
    }

    [Fact]
    public void PlayOpensTheLevelListWithTheSavedStars()
    {
        // "312000:95" starts with 3, so icons 1.1 to 1.3 light. "100:0" starts with 1, so only 2.1
        // lights and 2.2 stays white. With lvl=2, level 2 shows as open, and level 3 has no
        // entries at all.
        string shown = Play("click StartGame\nwait 1\nshow",
            "i version=103", "i lvl=2", "i sound=1", "s lvl1=312000:95", "s lvl2=100:0");
        Assert.Contains("\nsound SoundButtonClick\n", shown);
        Assert.Contains("\nSubmenuPanel\n", shown);
        foreach (string star in new[] { "1.1", "1.2", "1.3", "2.1" })
            Assert.Contains("\n" + star + " color #00D4FFFF\n", shown);
        Assert.Contains("\n2.2 color #FFFFFFFF\n", shown);
        Assert.Contains("\n2lvl\n", shown);
        Assert.DoesNotContain("\n2blocked\n", shown);
        Assert.DoesNotContain("\n3lvl\n", shown);
        Assert.DoesNotContain("\n3achivement\n", shown);
    }

    [Fact]
    public void WithNoNameTheNameAndControlPanelsComeBeforeLevelOne()
    {
        // No username is saved, so clicking level 3 opens the name panel. An empty name is tried
        // first, then Ann. Accepting the control panel saves control=1 and loads level 1, not the
        // level 3 that was clicked.
        string shown = Play("click StartLevel 3\nwait 1\ntype\nclick ApplyUserName\nwait 1\nshow\n"
                            + "type Ann\nclick ApplyUserName\nwait 1\nshow\nclick AInputAccept\nwait 2");
        Assert.Contains("\nInputUserNamePanel\n", shown);
        Assert.Contains("\nInputSettingsPanel\n", shown);
        Assert.Equal("Ann", PlayerPrefs.GetString("username"));
        Assert.Equal(1, PlayerPrefs.GetInt("control"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void WithANameOnlyAnUnlockedLevelLoadsASecondLater()
    {
        // Level 2 is locked for a player with lvl=1 and never loads. Level 1 loads at 1 s but not
        // at 0.9 s.
        Play("click StartLevel 2\nwait 2", Player);
        Assert.Equal(0, Application.loadedLevel);
        Play("click StartLevel 1\nwait 0.9", Player);
        Assert.Equal(0, Application.loadedLevel);
        Play("click StartLevel 1\nwait 1", Player);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void BackFromTheLevelListOpensTheMainPanel()
    {
        string shown = Play("click StartGame\nwait 1\nclick CloseSubMenu\nwait 1\nshow");
        Assert.Contains("\nMainPanel\n", shown);
        Assert.DoesNotContain("\nSubmenuPanel\n", shown);
    }

    [Fact]
    public void ThemeArrowsStepTheSavedThemeWithinTheCount()
    {
        // With three themes the id steps 0, 1, 2, then stays 2 on the third Next, and Prev brings
        // it to 1. The MainPanel check looks only at the last show, since the first show also
        // begins with a level 0 line.
        string shown = Play("click ShowThemes\nwait 1\nshow\nclick Next\nclick Next\nclick Next\nclick Prev\n"
                            + "click CloseThemesPanel\nwait 1\nshow", "i version=103", "i lvl=1", "i CountOfThemes=3");
        Assert.Contains("\nThemesPanel\nT0\n", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("BallThemeId"));
        Assert.Contains("\nMainPanel\n", shown.Substring(shown.LastIndexOf("\nlevel 0")));
        // With a fresh save, Prev at id 0 and then Next still leave the id at 0.
        Play("click ShowThemes\nwait 1\nclick Prev\nclick Next");
        Assert.Equal(0, PlayerPrefs.GetInt("BallThemeId"));
    }

    [Fact]
    public void OptionsSwitchSoundAndControlAndSetTheQuality()
    {
        // slide 1 sets quality 1, which shows both in the pref line and in QualitySettings.
        string shown = Play("click OptionsMenu\nwait 1\nswitch SoundSwitcher\nswitch ControlSwitcher\nslide 1\n"
                            + "click CloseOptions\nwait 1\nshow");
        Assert.Contains("\nsound SwitchSound\n", shown);
        Assert.Contains("\nSky audio stopped\n", shown);
        Assert.Contains("\npref sound=0\n", shown);
        Assert.Contains("\npref control=1\n", shown);
        Assert.Contains("\npref quality=1\n", shown);
        Assert.Contains("\nlevel 0 timeScale 1 quality 1\n", shown);
        Assert.Contains("\nMainPanel\n", shown);
    }

    [Fact]
    public void ExitAsksAndYesQuits()
    {
        string shown = Play("click ExitMenu\nwait 1\nshow\nclick ExitCancel\nwait 1\nshow\n"
                            + "click ExitMenu\nwait 1\nclick ExitGame\nwait 1\nshow");
        Assert.Contains("\nExitPanel\n", shown);
        // MainPanel prints once in all: after ExitCancel. The last show comes after ExitGame has
        // quit.
        Assert.Equal(2, shown.Split("\nMainPanel\n").Length);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EscapeClosesOnlyTheOpenPanelASecondLater()
    {
        // One escape in the options panel: at 0.9 s the options panel is still open, and at 1.0 s
        // the main panel is. The next escape opens the exit panel, and the one after that quits.
        // Of four shows, only three print a level 0 line, so Split gives 4 parts.
        string shown = Play("click OptionsMenu\nwait 1\nescape\nwait 0.9\nshow\nwait 0.1\nshow\n"
                            + "escape\nwait 1\nshow\nescape\nwait 1\nshow");
        string[] shows = shown.Split("\nlevel 0 ");
        Assert.Contains("\nOptionsPanel\n", shows[1]);
        Assert.Contains("\nMainPanel\n", shows[2]);
        Assert.DoesNotContain("\nExitPanel\n", shows[2]);
        Assert.Contains("\nExitPanel\n", shows[3]);
        Assert.Equal(4, shows.Length);
        Assert.True(Engine.quit);
    }
}
