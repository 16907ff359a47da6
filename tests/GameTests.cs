/*
 * Drives the game end to end through Host, judging only by what Screen prints, what reaches
 * Console and what PlayerPrefs stores. Type runs commands and returns the screen as trimmed lines,
 * so asserts match whole lines at any depth. Relaunch stores one preference and builds a new Host
 * to reload the menu, and Play enters a level and waits out the eight-second load. Parallel runs
 * are off because the console, the environment variable, the scene list, the clock and the
 * preference table are static and shared by every test.
 */
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job that the game offers, then the rules they rest on. Each test starts the game as a
/// fresh install, with a preferences file of its own, and plays it through the start's scenes and input.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects all console output, including the OpenURL and ad lines that never reach the screen.
    /// </summary>
    readonly StringWriter printed = new StringWriter();
    Host host;

    public GameTests()
    {
        // PlayerPrefs reloads its table whenever this path changes, so a new GUID per test starts
        // from no stored values.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
        // Redirected before the Host exists, so output from the first frame's Awake and Start
        // calls is captured too.
        Console.SetOut(printed);
        host = new Host();
    }

    /// <summary>
    /// Types the lines and returns the shown lines of the screen, trimmed.
    /// </summary>
    string[] Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Command(line);
        }
        // Trimming drops the indentation, so "Level2 (locked)" matches at any depth. Contains on
        // an array needs the whole line to match.
        return host.Screen().Split('\n').Select(line => line.Trim()).ToArray();
    }

    void Relaunch(string key, int value)
    {
        // The value reaches the file at once, and the new Host's menu scripts read it when they
        // start.
        PlayerPrefs.SetInt(key, value);
        host = new Host();
    }

    string[] Play(int level)
    {
        // "wait 8" is the full loading delay: at 7.9 s LoadingPanel is still shown, and at 8 s
        // GamePlay is built.
        return Type("OnPlaybutton", "OnClickCarSelect", "Level" + level, "wait 8");
    }

    [Fact]
    public void MenuOpensWithTheFirstLaunchGrant()
    {
        Assert.Contains("MainPanel", Type());
        // 50000 is the cash shown on a fresh preferences file.
        Assert.Contains("CashText: 50000", Type("OnPlaybutton"));
    }

    [Fact]
    public void RewardedCashAddsOnlyWhenTaken()
    {
        Assert.Contains("InAppPanel", Type("OnPlaybutton", "OnInappPanel"));
        string[] screen = Type("OnRewardedButton");
        // Taking the reward adds 1500 to 50000. Closing the panel instead adds nothing.
        Assert.Contains("CashText: 51500", screen);
        Assert.DoesNotContain("InAppPanel", screen);
        screen = Type("OnInappPanel", "OnRewardedPanelOff");
        Assert.Contains("CashText: 51500", screen);
        Assert.DoesNotContain("InAppPanel", screen);
    }

    [Fact]
    public void VehicleScreenTurnsTheTurntable()
    {
        string[] screen = Type("OnPlaybutton");
        Assert.Contains("CarSelectionPanel", screen);
        Assert.Contains("Cylender (Animator on)", screen);
        screen = Type("OnClickCarSelectionBack");
        Assert.Contains("MainPanel", screen);
        Assert.Contains("Cylender (Animator off)", screen);
        Assert.DoesNotContain("CarSelectionPanel", screen);
    }

    [Fact]
    public void BrowseCyclesThroughOwnedVehicles()
    {
        foreach (string flag in new[] { "Bees", "Tees", "Chalees", "Pachas" })
        {
            PlayerPrefs.SetInt(flag, 1);
        }
        Type("OnPlaybutton");
        foreach (string vehicle in new[] { "Bullet350", "AvengerRace", "ForceZ", "Monster", "DFire" })
        {
            // With all four flags set, NextButton cycles Bullet350, AvengerRace, ForceZ, Monster
            // and back to DFire, and stays shown at each step.
            string[] screen = Type("NextButton");
            Assert.Contains(vehicle, screen);
            Assert.Contains("NextButton", screen);
        }
    }

    [Fact]
    public void BuyingUnlocksTheVehicle()
    {
        // Without Bees, the first NextButton press shows its 5000 price and lock and hides
        // NextButton.
        string[] screen = Type("OnPlaybutton", "NextButton");
        Assert.Contains("BessHazar: 5000", screen);
        Assert.Contains("LockImage1", screen);
        Assert.DoesNotContain("NextButton", screen);
        screen = Type("BeesBuyButton");
        // 50000 − 5000 = 45000. Buying shows NextButton again, removes the lock and stores Bees as
        // 1.
        Assert.Contains("CashText: 45000", screen);
        Assert.Contains("NextButton", screen);
        Assert.DoesNotContain("LockImage1", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Bees"));
        // Buying again charges nothing more.
        Assert.Contains("CashText: 45000", Type("BeesBuyButton"));
    }

    [Fact]
    public void ChoosingStoresTheVehicle()
    {
        Relaunch("Bees", 1);
        string[] screen = Type("OnPlaybutton", "NextButton", "OnClickCarSelect");
        // The vehicle reached with one NextButton press is stored as CarSelected 1.
        Assert.Equal(1, PlayerPrefs.GetInt("CarSelected"));
        Assert.Contains("LevelPanelSingleRace", screen);
        Assert.Contains("Cylender (Animator off)", screen);
        Assert.Contains("CarSelectionPanel", Type("OnCllickLevelBack"));
    }

    [Fact]
    public void OpenLevelLoadsGamePlayAfterEightSeconds()
    {
        // Level is stored at the click. At 7.9 s the load is still pending, and 0.1 s more crosses
        // eight seconds.
        Assert.Contains("LoadingPanel", Type("OnPlaybutton", "OnClickCarSelect", "Level1", "wait 7.9"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Contains("== GamePlay ==", Type("wait 0.1"));
    }

    [Fact]
    public void SettingsStoreTheChosenControl()
    {
        Assert.Contains("Steering", Type("OnSettingPanelOnbutton"));
        Assert.Contains("Touch", Type("OnControlSelect"));
        Assert.Contains("MainPanel", Type("OnSettingsClose"));
        // The first round stores 0, and the next two store 2 and then 1.
        Assert.Equal(0, PlayerPrefs.GetInt("Control"));
        Type("OnSettingPanelOnbutton", "OnControlSelect", "OnSettingsClose");
        Assert.Equal(2, PlayerPrefs.GetInt("Control"));
        Type("OnSettingPanelOnbutton", "OnControlSelect", "OnSettingsClose");
        Assert.Equal(1, PlayerPrefs.GetInt("Control"));
    }

    [Fact]
    public void SoundButtonFlipsThePause()
    {
        Assert.Contains("SoundButton [SoundOn]", Type());
        string[] screen = Type("SoundButton");
        Assert.Contains("SoundButton [SoundOff]", screen);
        Assert.Contains("timeScale 1, volume 1, pause True", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOnOrOff"));
        Assert.Contains("timeScale 1, volume 1, pause False", Type("SoundButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOnOrOff"));
        // A third press turns sound off again. The new Host's menu reads SoundOnOrOff 0 at start
        // and restores the off sprite and the pause.
        Type("SoundButton");
        host = new Host();
        screen = Type();
        Assert.Contains("SoundButton [SoundOff]", screen);
        Assert.Contains("timeScale 1, volume 1, pause True", screen);
    }

    [Fact]
    public void QuitAsksFirst()
    {
        Assert.Contains("QuitPanel", Type("OnExitbutton"));
        string[] screen = Type("OnNo");
        Assert.Contains("MainPanel", screen);
        Assert.DoesNotContain("QuitPanel", screen);
        Type("OnExitbutton", "OnYes");
        Assert.True(host.Quit);
    }

    [Fact]
    public void StoreLinksOpen()
    {
        Type("OnMoreByDev", "RateUs");
        // Only the link prefixes are checked, not the ids after them.
        Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", printed.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", printed.ToString());
    }

    [Fact]
    public void LevelStartsAtItsPositionWithItsBanner()
    {
        // MissionCheck 5 leaves Level5 unlocked.
        Relaunch("MissionCheck", 5);
        string[] screen = Play(5);
        Transform start = GameObject.Find("Player").GetComponent<PlayerController>().LevelStartPosition[4].transform;
        // With the host's starts, this reads "Player at (500.00, 0.00, 200.00) rotation (0.00,
        // 0.56, 0.00, 0.83)".
        Assert.Contains($"Player at {start.position} rotation {start.rotation}", screen);
        Assert.Contains("LevelMap5", screen);
        Assert.Contains("Level5Image", screen);
        screen = Type("wait 4");
        Assert.DoesNotContain("Level5Image", screen);
        // Four seconds later the banner is gone and the level 5 countdown shows 01:29.
        Assert.Contains("TimeText: 01:29", screen);
    }

    [Fact]
    public void CountdownFailsTheLevelAtZero()
    {
        Relaunch("MissionCheck", 3);
        Play(3);
        // The level 3 countdown shows 02:59 four seconds in. 178 s more leave 00:01, and the next
        // second reaches 00:00, fails the level, sets timeScale to 0.0001 and volume to 0.
        Assert.Contains("TimeText: 02:59", Type("wait 4"));
        string[] screen = Type("wait 178");
        Assert.Contains("TimeText: 00:01", screen);
        Assert.DoesNotContain("LevelFailedPanel", screen);
        screen = Type("wait 1");
        Assert.Contains("TimeText: 00:00", screen);
        Assert.Contains("LevelFailedPanel", screen);
        Assert.Contains("timeScale 0.0001, volume 0, pause False", screen);
    }

    [Fact]
    public void TargetOfCoinsWinsAndPays()
    {
        Play(1);
        // 24 coins set MissionCheck to 1, and the 25th sets it to 2.
        Assert.Contains("CoinCounterText: 24", Type("wait 13.5", "coin 24"));
        Assert.Equal(1, PlayerPrefs.GetInt("MissionCheck"));
        Type("coin");
        Assert.Equal(2, PlayerPrefs.GetInt("MissionCheck"));
        string[] screen = Type("coin", "wait 1");
        // 100 + 200 + 60 = 360, added to the 50000 start gives 50360.
        Assert.Contains("StarTextbonus: $ 100", screen);
        Assert.Contains("LevelCompBonustext: $ 200", screen);
        Assert.Contains("TimeBonusText: $ 60", screen);
        Assert.Contains("TotalText: $ 360", screen);
        Assert.DoesNotContain("PlayUI", screen);
        Assert.Equal(50360, PlayerPrefs.GetFloat("Cash"));
        // Once the level is won, the countdown no longer fails it.
        Assert.DoesNotContain("LevelFailedPanel", Type("wait 40"));
    }

    [Fact]
    public void NextLevelOpensTheLevelListOnce()
    {
        Play(1);
        Type("wait 3", "coin 25", "wait 1");
        Assert.Contains("== Loading ==", Type("OnNextLevel"));
        // Seven seconds of loading reopen the menu on the level list, with Level2 open and
        // MainPanel hidden. A later Host opens on MainPanel because the flag was cleared.
        string[] screen = Type("wait 7");
        Assert.Contains("LevelPanelSingleRace", screen);
        Assert.Contains("CashWindow", screen);
        Assert.Contains("Level2", screen);
        Assert.DoesNotContain("MainPanel", screen);
        host = new Host();
        Assert.Contains("MainPanel", Type());
    }

    [Fact]
    public void LoadingRestoresTimeAfterAFailureThenOpensTheMenu()
    {
        Play(1);
        // After 43 s level 1 has failed. OnHome then loads Loading, which puts timeScale back to 1
        // but leaves volume at 0, shows an ad and opens the menu at 7 s.
        Type("wait 43", "OnHome");
        string[] screen = Type("wait 6.9");
        Assert.Contains("== Loading ==", screen);
        Assert.Contains("timeScale 1, volume 0, pause False", screen);
        Assert.Contains("Ad: interstitial shown", printed.ToString());
        Assert.Contains("MainPanel", Type("wait 0.1"));
    }

    [Fact]
    public void TooLittleCashChargesNothingAndShowsNoCoinsForTwoSeconds()
    {
        // The key F is stored as 1 before the relaunch, and 4999 is one below the 5000 price of
        // Bees.
        Relaunch("F", 1);
        PlayerPrefs.SetFloat("Cash", 4999);
        string[] screen = Type("OnPlaybutton", "NextButton", "BeesBuyButton", "wait 1.9");
        Assert.Contains("NoCoinsPanel", screen);
        Assert.Contains("BeesBuyButton", screen);
        Assert.Equal(4999, PlayerPrefs.GetFloat("Cash"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bees"));
        // NoCoinsPanel stays through 1.9 s and is gone by 2.1 s.
        Assert.DoesNotContain("NoCoinsPanel", Type("wait 0.2"));
    }

    [Fact]
    public void LevelButtonsOpenOnlyBelowMissionCheck()
    {
        string[] screen = Type("OnPlaybutton", "OnClickCarSelect", "Level2");
        Assert.Contains("Level2 (locked)", screen);
        Assert.DoesNotContain("LoadingPanel", screen);
        Relaunch("MissionCheck", 3);
        screen = Type("OnPlaybutton", "OnClickCarSelect");
        Assert.Contains("Level3", screen);
        Assert.Contains("Level4 (locked)", screen);
        // With MissionCheck 3, levels 4 to 10 keep their lockimage, which makes seven lines.
        Assert.Equal(7, screen.Count(line => line == "lockimage"));
    }

    [Fact]
    public void SecondLaunchGrantsNothing()
    {
        Type("OnPlaybutton", "NextButton", "BeesBuyButton");
        host = new Host();
        // The 50000 grant is not repeated on a second launch, so the 5000 spent stays spent.
        Assert.Contains("CashText: 45000", Type("OnPlaybutton"));
    }

    [Fact]
    public void ReplayingAnEarlierLevelLeavesMissionCheck()
    {
        Relaunch("MissionCheck", 3);
        Play(1);
        Type("wait 3", "coin 25", "wait 1");
        Assert.Contains("LevelCompletePanel", Type());
        // Completing a level below MissionCheck leaves MissionCheck unchanged.
        Assert.Equal(3, PlayerPrefs.GetInt("MissionCheck"));
    }
}
