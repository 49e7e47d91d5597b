/*
 * Exercises a level scene through Game.Play. Each test starts a level from the menu's list with
 * InLevel, then types commands such as touch, wait, click, escape and show, and checks the printed
 * state lines and the saved prefs. Save builds a prefs list with another highest unlocked level
 * and extra level records. A record reads as a stars digit, the score, a colon and the time in
 * seconds: "211998:100" is two stars, score 11998 and 100 s. The engine state is static, so
 * PlayerPrefs read after InLevel returns still hold what that run left.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class LevelTests
{
    /// <summary>Starts level n from the menu's level list and plays the commands in it.</summary>
    static string InLevel(int n, string commands, params string[] prefs)
    {
        // The wait 1 gives the level time to load, since the menu tests expect a level to load one
        // second after the click and not at 0.9 s. With no prefs given, the named player from
        // Game.Player is used.
        return Play("click StartLevel " + n + "\nwait 1\n" + commands, prefs.Length > 0 ? prefs : Player);
    }

    static string[] Save(int lvl, params string[] records)
    {
        // Swaps the "i lvl=1" line of Game.Player for the given highest unlocked level and appends
        // the records. For example, Save(3, "s lvl2=150:0") keeps version, sound, username and the
        // lvl1 record, then adds "i lvl=3" and the lvl2 record.
        return Player.Where(p => p != "i lvl=1").Append("i lvl=" + lvl).Concat(records).ToArray();
    }

    [Fact]
    public void ALevelStartsWithTheInGamePanelTheChosenControlsAndMusic()
    {
        string shown = InLevel(1, "show");
        Assert.Contains("\nlevel 1 timeScale 1 ", shown);
        Assert.Contains("\nInGame\n", shown);
        foreach (string hidden in new[] { "Pause", "Repeat", "NextLevel", "MobileTiltControlRig" })
            Assert.DoesNotContain("\n" + hidden + "\n", shown);
        Assert.Contains("\nMobileSingleStickControl\n", shown);
        Assert.Contains("\nRollerBall audio playing\n", shown);
        Assert.Contains("\npref CountOfStars=0\n", shown);
        // control=1 picks the tilt rig in place of the single stick.
        shown = InLevel(1, "show", Player.Append("i control=1").ToArray());
        Assert.Contains("\nMobileTiltControlRig\n", shown);
        Assert.DoesNotContain("\nMobileSingleStickControl\n", shown);
    }

    [Fact]
    public void TheHudShowsTheTimerAsMinutesAndSecondsTheGoldAndTheLevel()
    {
        // The timer truncates to whole seconds. After 2.5 s it shows 00:02; after 2.5 + 122.6 =
        // 125.1 s it shows 02:05, which is 2 min 5 s.
        string shown = InLevel(1, "wait 2.5\nshow\nwait 122.6\nshow", Player.Append("i gold=5").ToArray());
        Assert.Contains("\nCTime text \"00:02\"\n", shown);
        Assert.Contains("\nCTime text \"02:05\"\n", shown);
        Assert.Contains("\nCGold text \"5\"\n", shown);
        Assert.Contains("\nCurrentLevel text \"Level 1\"\n", shown);
    }

    [Fact]
    public void LevelTextsFollowTheSystemLanguage()
    {
        // LC_ALL is the first variable the stub's systemLanguage reads, so ru_RU.UTF-8 gives
        // Russian. Touching the dead zone brings up the panel that holds the Wasted text.
        string shown = PlayIn("ru_RU.UTF-8", "click StartLevel 1\nwait 1\nwait 0.1\nshow\ntouch DeadZone\nshow", Player);
        Assert.Contains("\nCurrentLevel text \"Уровень 1\"\n", shown);
        Assert.Contains("\nPause0 text \"Пауза\"\n", shown);
        Assert.Contains("\nWasted text \"Потрачено\"\n", shown);
    }

    [Fact]
    public void ACoinAddsGoldSavedAtOnceAndIsGone()
    {
        // The first touch takes the coin, so gold goes from 5 to 6 once and is already in
        // PlayerPrefs after the run. The second touch finds no Coin1.
        string shown = InLevel(1, "touch Coin1\ntouch Coin1", Player.Append("i gold=5").ToArray());
        Assert.Equal(6, PlayerPrefs.GetInt("gold"));
        Assert.Contains("\nnothing named Coin1\n", shown);
    }

    [Fact]
    public void AStarLightsItsHudIconAndCounts()
    {
        // Star2 lights its own HUD icon, Achivement2, in #00D4FFFF, while Achivement1 stays white
        // (#FFFFFFFF). The star object itself is gone.
        string shown = InLevel(1, "touch Star2\nshow");
        Assert.Contains("\nAchivement2 color #00D4FFFF\n", shown);
        Assert.Contains("\nAchivement1 color #FFFFFFFF\n", shown);
        Assert.Contains("\npref CountOfStars=1\n", shown);
        Assert.DoesNotContain("\nStar2\n", shown);
    }

    [Fact]
    public void PauseStopsTheLevelAndResumeRestoresIt()
    {
        // Splitting on "\nlevel " leaves the text before the first show in shows[0] and puts each
        // show in its own part. The 2 s waited while paused do not count because timeScale is 0,
        // so after resuming the timer still reads 00:01 from the 1.5 s played. While paused, the
        // touch controls sit off screen at x -2000 and return to 600 and 150. The two escapes end
        // in scene 0 with the level list open.
        string[] shows = InLevel(1, "wait 1.5\nclick PauseOnOff\nwait 2\nshow\nclick PauseOnOff\nshow\nescape\nescape\nshow")
            .Split("\nlevel ");
        Assert.StartsWith("1 timeScale 0 ", shows[1]);
        Assert.Contains("\nPause\n", shows[1]);
        Assert.Contains("\nRollerBall audio paused\n", shows[1]);
        Assert.DoesNotContain("\nAdMobPlugin\n", shows[1]);
        Assert.Contains("\nTurnAndLookTouchpad x -2000\n", shows[1]);
        Assert.Contains("\nMobileJoystick x -2000\n", shows[1]);
        Assert.StartsWith("1 timeScale 1 ", shows[2]);
        Assert.Contains("\nCTime text \"00:01\"\n", shows[2]);
        Assert.Contains("\nRollerBall audio playing\n", shows[2]);
        Assert.Contains("\nAdMobPlugin\n", shows[2]);
        Assert.Contains("\nTurnAndLookTouchpad x 600\n", shows[2]);
        Assert.Contains("\nMobileJoystick x 150\n", shows[2]);
        Assert.StartsWith("0 ", shows[3]);
        Assert.Contains("\nSubmenuPanel\n", shows[3]);
    }

    [Fact]
    public void FinishUnlocksTheNextLevelAndShowsTheResult()
    {
        // Two stars, 100 s and a finish give the record "211998:100", shown as WScore 11998 and
        // WTime 01:40. Level 2 is unlocked with the empty record "00:0". The win panel lights WA2
        // and leaves WA3 white, although Star2 itself was never touched.
        string shown = InLevel(1, "touch Star1\ntouch Star3\nwait 100\ntouch Finish\nshow");
        Assert.Contains("\nsound WinSound\n", shown);
        Assert.Contains("\npref lvl=2\n", shown);
        Assert.Contains("\npref lvl2=00:0\n", shown);
        Assert.Contains("\npref lvl1=211998:100\n", shown);
        Assert.Contains("\nWScore text \"11998\"\n", shown);
        Assert.Contains("\nWTime text \"01:40\"\n", shown);
        Assert.Contains("\nWA2 color #00D4FFFF\n", shown);
        Assert.Contains("\nWA3 color #FFFFFFFF\n", shown);
        Assert.Contains("\nNLB\n", shown);
    }

    [Fact]
    public void TheRecordKeepsTheBestStarsScoreAndTime()
    {
        // Each part of the record is kept at its best separately. Against "312000:5", a run with
        // no stars in 10 s keeps 3 stars, raises the score to 14500 and keeps the 5 s time.
        InLevel(1, "wait 10\ntouch Finish", Save(1, "s lvl1=312000:5"));
        Assert.Equal("314500:5", PlayerPrefs.GetString("lvl1"));
        // Against "020000:0", two stars in 10 s raise the stars to 2 and keep the score 20000. The
        // stored time of 0 gives way to 10, so 0 counts as no time yet.
        InLevel(1, "touch Star1\ntouch Star2\nwait 10\ntouch Finish", Save(1, "s lvl1=020000:0"));
        Assert.Equal("220000:10", PlayerPrefs.GetString("lvl1"));
    }

    [Fact]
    public void TheScoreIsFlooredAtZeroBeforeTheStarsAreAdded()
    {
        // After 301 s with one star the expected score is 1000: the time part is floored at zero,
        // and then the star's share is added.
        Assert.Contains("\nWScore text \"1000\"\n", InLevel(1, "touch Star1\nwait 301\ntouch Finish\nshow"));
    }

    [Fact]
    public void OnlyTheHighestUnlockedLevelUnlocksTheNext()
    {
        // Finishing level 1 while level 3 is the highest unlocked leaves lvl at 3 and the lvl2
        // record unchanged.
        InLevel(1, "touch Finish", Save(3, "s lvl2=150:0", "s lvl3=00:0"));
        Assert.Equal(3, PlayerPrefs.GetInt("lvl"));
        Assert.Equal("150:0", PlayerPrefs.GetString("lvl2"));
    }

    [Fact]
    public void TheLastLevelHasNoNextButton()
    {
        // Level 10 shows the NextLevel panel without its NLB button, yet lvl still rises to 11.
        string shown = InLevel(10, "touch Finish\nshow", Save(10, "s lvl10=00:0"));
        Assert.Contains("\nNextLevel\n", shown);
        Assert.DoesNotContain("\nNLB\n", shown);
        Assert.Equal(11, PlayerPrefs.GetInt("lvl"));
    }

    [Fact]
    public void FallingIntoTheDeadZoneOpensTheRepeatPanel()
    {
        string shown = InLevel(1, "touch DeadZone\nshow");
        Assert.Contains("\nlevel 1 timeScale 0 ", shown);
        Assert.Contains("\nRepeat\n", shown);
        Assert.DoesNotContain("\nInGame\n", shown);
        Assert.Contains("\nRollerBall audio stopped\n", shown);
    }

    [Fact]
    public void NextRepeatAndReturnLeaveTheLevel()
    {
        // Three shows are traced in order. First, level 2 is loaded after "next", with its timer
        // at 00:01 after 1.5 s. Second, level 2 is reloaded by "repeat" with InGame back. Third,
        // scene 0 is open with the level list, and the text ReturnToSubmenu appears nowhere in it.
        string shown = InLevel(1, "touch Finish\nclick LoadNextLevel\nwait 1.5\nshow\ntouch DeadZone\nclick RepeatLevel\nwait 1\nshow\n"
                                  + "click ReturnToMenu\nshow");
        string[] shows = shown.Split("\nlevel ");
        Assert.StartsWith("2 timeScale 1 ", shows[1]);
        Assert.Contains("\nCTime text \"00:01\"\n", shows[1]);
        Assert.StartsWith("2 timeScale 1 ", shows[2]);
        Assert.Contains("\nInGame\n", shows[2]);
        Assert.StartsWith("0 ", shows[3]);
        Assert.Contains("\nSubmenuPanel\n", shows[3]);
        Assert.DoesNotContain("ReturnToSubmenu", shows[3]);
    }
}
