/*
 * Checks that game state survives a restart by copying the save folder and launching a second host
 * process over the copy, then reading the GameData.json it writes. The first test saves through a
 * focus loss and compares coins, core level, crew and level. The second starts from an empty
 * folder, checks the new save's defaults and checks that overspending is refused. The third
 * rewinds the stored last-play time and pauses and resumes the game to drive the offline reward
 * panel. All share the "Game" collection fixture, so xUnit runs them one at a time against one
 * game.
 */
using System;
using System.Diagnostics;
using System.IO;
using Ixberex;
using LitJson;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SaveAndResumeTests
{
    public SaveAndResumeTests(GameFixture game) { }

    /// <summary>
    /// Gives a last-play value in the form the save keeps: the current millisecond clock minus
    /// minutes times 60000, as a decimal string. For 10.5 minutes that shift is 630000 ms.
    /// </summary>
    static string MinutesAgo(double minutes)
    {
        return (GameExtensions.CurrentTimeMillis() - (long)(minutes * 60000)).ToString();
    }

    /// <summary>
    /// Runs the game again in a separate process against a copy of the folder, so only the copy
    /// gets rewritten. The copy sits beside the folder with "-again" appended, and files already
    /// there are overwritten. The host gets argument 1 and finds the copy through
    /// UNITY_PERSISTENT_DATA_PATH.
    /// </summary>
    static JsonData StartAgainFrom(string saveFolder)
    {
        var copy = saveFolder + "-again";
        Directory.CreateDirectory(copy);
        foreach (var file in Directory.GetFiles(saveFolder)) File.Copy(file, Path.Combine(copy, Path.GetFileName(file)), true);
        var start = new ProcessStartInfo("dotnet", "Host.dll 1")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = copy;
        using (var host = Process.Start(start))
        {
            // Output is drained before waiting so the child cannot stall on a full stdout pipe. A
            // non-zero exit code fails the test.
            host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            Assert.Equal(0, host.ExitCode);
        }
        // Returns the save the second run left, parsed as a loose JSON tree.
        return JsonMapper.ToObject(File.ReadAllText(Path.Combine(copy, "GameData.json")));
    }

    [Fact]
    public void ASecondStartGoesOnFromTheSaveWrittenWhenTheFocusWasLost()
    {
        PlayerInfoMgr.AddCoins(777777);
        // Makes sure crew 4 is present so the later scan of lstCrews has it to find.
        if (CrewMgr.S.GetCrewInfoById(4) == null) CrewMgr.S.GetCrewById(4);
        int coreLvl = Play.Data.coreData.coreLvl;
        // The save under test is the one written on losing focus. Focus is regained before the
        // coin balance is read.
        FrameDriver.SetApplicationFocus(false);
        FrameDriver.SetApplicationFocus(true);
        var coins = Play.Coins;

        var again = StartAgainFrom(Application.persistentDataPath);

        // Only a lower bound is checked on coins, so the file may hold more than the balance read
        // here.
        Assert.True(new BigInteger((string)again["strCoins"]) >= coins);
        Assert.Equal(coreLvl, (int)again["coreData"]["coreLvl"]);
        bool hasCrew4 = false;
        // Walks every crew entry. The flag stays true once any id equals 4.
        foreach (JsonData crew in again["crewData"]["lstCrews"]) hasCrew4 |= (int)crew["id"] == 4;
        Assert.True(hasCrew4);
        Assert.Equal(Play.Data.nowLevel, (int)again["nowLevel"]);

        // A loaded save adds to the balance it holds, before anything has read it.
        var loaded = JsonMapper.ToObject<GameData>(JsonMapper.ToJson(again));
        // The tree is serialised again and mapped into a typed GameData. Its add methods then run
        // on the balances that came from the strCoins and strGems strings.
        loaded.AddGoldCount(5);
        loaded.AddGemCount(2);
        Assert.Equal(new BigInteger((string)again["strCoins"]) + 5, loaded.GetCoins());
        Assert.Equal(new BigInteger((string)again["strGems"]) + 2, loaded.GetGems());
    }

    [Fact]
    public void WithNoSaveAStartMakesANewOneAndASpendBeyondTheBalanceTakesNothing()
    {
        var empty = Path.Combine(Path.GetTempPath(), "fishing-empty-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(empty);
        var fresh = StartAgainFrom(empty);
        Assert.Equal(1, (int)fresh["nowLevel"]);
        Assert.Equal(1, (int)fresh["crewData"]["lstCrews"][0]["id"]);
        Assert.Equal(1, (int)fresh["spinBonusRate"]);
        Assert.Equal("0", (string)fresh["strGems"]);

        var coins = Play.Coins;
        var gems = Play.Gems;
        Assert.False(PlayerInfoMgr.AddCoins(-(coins + 1)));
        Assert.False(PlayerInfoMgr.AddGems(-(gems + 1)));
        Assert.Equal(coins, Play.Coins);
        Assert.Equal(gems, Play.Gems);
    }

    [Fact]
    public void ResumingMinutesLaterPaysTheOfflineRewardOnceOrTwiceByTheAd()
    {
        using var quiet = Play.NoCat();
        // Expected offline reward: a rate of 100 plus two skill values, times 10, times the value
        // of the most valuable fish. Both a single claim and a doubled claim are checked against
        // this amount.
        BigInteger rate = 100 + SkillMgr.S.GetValueById(1002) + SkillMgr.S.GetValueById(1035);
        BigInteger reward = rate * 10 * TDFishTable.GetData(FishMgr.S.GetMostValuableFishId()).FishVal;

        // A save that was never played has no offline time.
        Play.Data.lastPlayTimeString = "0";
        // A pause followed by a resume is what makes the game look at the stored last-play time.
        FrameDriver.SetApplicationPause(true);
        FrameDriver.SetApplicationPause(false);
        Assert.Null(UIMgr.S.FindPanel(UIID.OfflinePanel));

        // A gap of 10.5 minutes raises the offline panel.
        Play.Data.lastPlayTimeString = MinutesAgo(10.5);
        FrameDriver.SetApplicationPause(true);
        FrameDriver.SetApplicationPause(false);
        var panel = Play.Panel<OfflinePanel>(UIID.OfflinePanel);
        var before = Play.Coins;
        Play.Click(panel, "m_GetReward");
        Assert.Equal(before + reward, Play.Coins);
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.OfflinePanel));

        Play.Data.lastPlayTimeString = MinutesAgo(10.5);
        FrameDriver.SetApplicationPause(true);
        FrameDriver.SetApplicationPause(false);
        panel = Play.Panel<OfflinePanel>(UIID.OfflinePanel);
        // The panel gets a tenth of a second before the double button is pressed and half a second
        // afterwards for the payout and close.
        Play.Frames(0.1f);
        before = Play.Coins;
        Play.Click(panel, "m_DoubleReward");
        Play.Frames(0.5f);
        Assert.Equal(before + reward * 2, Play.Coins);
        Assert.Null(UIMgr.S.FindPanel(UIID.OfflinePanel));
        // Every resume restarts the minute save, and one save timer runs.
        Assert.Single(Play.TimerCallbacks, c => c.Method.Name == "OnGameTimeRecord");
    }
}
