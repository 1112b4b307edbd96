using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 16: tasks, weekly sign-in, lucky wheel, side rewards.</summary>
[Collection("Game")]
public class RewardTests
{
    readonly GameFixture m_Game;
    public RewardTests(GameFixture game) { m_Game = game; }

    static GamingPanel Gaming { get { return Play.Panel<GamingPanel>(UIID.GamingPanel); } }
    static GamingInfoGroup Side { get { return Play.Field<GamingInfoGroup>(Gaming, "m_InfoGroup"); } }
    static int Pieces() { return Play.Data.equipData.GetEquipsList().Sum(e => e.ownPiece); }

    /// <summary>Makes the quest the only current task.</summary>
    static TaskRecorder TaskFor(int questId)
    {
        var tasks = Play.Data.taskData;
        foreach (var t in tasks.GetCurrentTaskList().ToList()) tasks.RemoveTask(t);
        tasks.AddTask(TDQuestTable.GetData(questId));
        return tasks.GetCurrentTaskList()[0];
    }

    /// <summary>Lets a fish be caught for the first time again.</summary>
    static void CatchAsNew(int fishId)
    {
        var fish = Play.Data.fishData;
        fish.GetFishMap().Remove(fishId);
        fish.lstFishes.RemoveAll(f => f.id == fishId);
        fish.CatchFish(fishId);
    }

    static MotivationPanel Tap(GameObject sideIcon)
    {
        Play.Click(sideIcon.GetComponent<GamingInfoItemBase>(), "m_Button");
        Play.Frames(0.1f);
        return Play.Panel<MotivationPanel>(UIID.MotivationPanel);
    }

    /// <summary>Stores a box the way a swiped box does and taps its side icon.</summary>
    static MotivationPanel OpenBox(BoxTypeEnum type, BigInteger amount, string time, out BoxDataRecorder box)
    {
        box = Play.Data.boxData.AddBox(type, amount, time);
        EventSystem.S.Send(EventID.OnBoxAdd, box);
        return Tap(Play.Field<List<GameObject>>(Side, "m_BoxItems").Last());
    }

    static void Close(AbstractPanel panel, string button = "m_BtnClose")
    {
        Play.Click(panel, button);
        Play.Frames(0.5f);
    }

    /// <summary>Closes the item panel of a sign-in day or a spin.</summary>
    static void CloseItems(string title)
    {
        var got = Play.Panel<GetItemPanel>(UIID.GetItemPanel);
        Assert.Equal(title, Play.Field<Text>(got, "m_TitleText").text);
        Close(got);
    }

    static void CloseEquipBox()
    {
        Play.Click(Play.Panel<EquipBoxPanel>(UIID.EquipBoxPanel), "m_BtnCloseMask");
        Close(Play.Panel<EquipBoxPanel>(UIID.EquipBoxPanel), "m_BtnCloseMask");
        Assert.Null(UIMgr.S.FindPanel(UIID.EquipBoxPanel));
    }

    [Fact]
    public void ACompletedTaskIsClaimedOnceForItsGemsAndTheNextOneComes()
    {
        var task = TaskFor(0);
        var progress = Play.Field<Text>(Gaming, "m_TxtTaskProgess");
        for (int i = 0; i < task.goal - 1; i++) EventSystem.S.Send(EventID.OnCatch, 1);
        Assert.Equal(string.Format("{0:P0}", (task.goal - 1f) / task.goal).Replace(" ", ""), progress.text);
        EventSystem.S.Send(EventID.OnCatch, 1);
        Assert.Equal("OK", progress.text);

        Play.Click(Gaming, "m_BtnTask");
        var panel = Play.Panel<MotivationPanel>(UIID.MotivationPanel);
        var group = Play.Field<MotivationTaskGroup>(panel, "m_GroupSlider");
        Assert.Equal(task.goal + "/" + task.goal, group.txtExp.text);
        var gems = Play.Gems;
        Play.Click(group.btnClaim);
        var next = Assert.Single(Play.Data.taskData.GetCurrentTaskList());
        Assert.NotSame(task, next);
        Assert.Equal("#" + (next.id + 1), progress.text);
        Play.Click(group.btnClaim);
        Close(panel);
        Assert.Equal(gems + 5, Play.Gems);
    }

    [Fact]
    public void EachTaskKindCountsItsOwnEventOnly()
    {
        var fire = new Dictionary<string, Action>
        {
            { "CheckCatch", () => EventSystem.S.Send(EventID.OnCatch, 3) },
            { "CheckStar", () => CatchAsNew(8) },
            { "CheckExp", () => { Play.Data.fishData.totalFishExp = 3.5; Play.Data.fishData.SendExpToPermanent(); } },
            { "CheckMap", () => EventSystem.S.Send(EventID.OnMapLevelUp) },
            { "CheckCrew", () => EventSystem.S.Send(EventID.OnGetCrew, Play.Data.crewData.Crews()[0]) },
            { "CheckCarrier", () => EventSystem.S.Send(EventID.OnCoreLvlAdd) },
            { "CheckCarrierSkill", () => EventSystem.S.Send(EventID.OnCoreItemLevelUp) },
            { "CheckSpin", () => EventSystem.S.Send(EventID.OnWheelClicked) },
            { "CheckNewGame", () => EventSystem.S.Send(EventID.NewGame) },
        };
        Assert.Equal(fire.Keys.OrderBy(k => k), TDQuestTable.dataList.Select(q => q.handler).OrderBy(k => k));
        foreach (var quest in TDQuestTable.dataList)
        {
            var task = TaskFor(quest.id);
            foreach (var other in fire.Where(f => f.Key != quest.handler)) other.Value();
            Assert.True(0 == task.current, quest.handler + " counted another event");
            fire[quest.handler]();
            int expected = quest.handler == "CheckCatch" || quest.handler == "CheckExp" ? 3 : 1;
            Assert.True(expected == task.current, quest.handler + " counted " + task.current);
        }
        Play.Frames(0.5f);
    }

    static void NewSignDay(int lastIndex)
    {
        PlayerPrefs.SetInt("SignLastIndex", lastIndex);
        PlayerPrefs.SetString("SignLastDate", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
    }

    static SignRewardPrefeb[] OpenSign()
    {
        Play.Click(Gaming, "m_BtnSign");
        Play.Frames(0.3f);
        return Play.Field<SignRewardPrefeb[]>(Play.Panel<SignPanel>(UIID.SignPanel), "m_Signs");
    }

    [Fact]
    public void TodaysSignInPaysItsRewardsInOrderTheRestAfterTheBoxCloses()
    {
        NewSignDay(3);
        var gems = Play.Gems;
        int pieces = Pieces();
        Play.Click(OpenSign()[4].BgButton);
        Assert.Equal(pieces + TDEquipBoxTable.GetData((int)FishType.RARE).boxNum, Pieces());
        Assert.Equal(gems, Play.Gems);
        Play.Frames(0.5f);
        CloseEquipBox();
        Assert.Equal(gems + 10, Play.Gems);
        CloseItems("Day 5");
        Assert.Null(UIMgr.S.FindPanel(UIID.SignPanel));
    }

    [Fact]
    public void OnlyTodaysDayCanBeSignedAndOnlyOnceAndDaySevenIsFollowedByDayOne()
    {
        NewSignDay(6);
        var days = OpenSign();
        Assert.Equal(new[] { true, false, false, false, false, false, false }, days.Select(d => d.BgButton.interactable));
        // Each day shows as many reward slots as it has rewards.
        Assert.Equal(Enumerable.Range(1, 7).Select(id => TDSignTable.GetData(id).Rewards.Count), days.Select(d => Play.Field<Text[]>(d, "m_RewardText").Length));
        Assert.Equal("X20", Play.Field<Text[]>(days[6], "m_RewardText")[2].text);
        var gems = Play.Gems;
        Play.Click(days[0].BgButton);
        Assert.Equal(gems + 5, Play.Gems);
        CloseItems("Day 1");
        Assert.All(OpenSign(), d => Assert.False(d.BgButton.interactable));
        Close(Play.Panel<SignPanel>(UIID.SignPanel), "m_CloseBtn");
        Assert.Equal(gems + 5, Play.Gems);
    }

    static BigInteger CatchCoins(int fishId)
    {
        var fish = FishMgr.S.CreateFish(fishId, new Vector3(0, -3, 0), new Vector3(4, -3, 0));
        Play.Frames(0.1f);
        var coins = Play.Coins;
        RandomHelper.Seed(5);
        fish.OnCatched();
        return Play.Coins - coins;
    }

    [Fact]
    public void TheDoubleCatchMultipliesCatchCoinsForItsTimeAndShowsItsSideIcon()
    {
        using var quiet = Play.NoCat();
        Assert.Equal(1, (int)Play.Data.spinBonusRate);
        var single = CatchCoins(6);
        NewSignDay(2);
        Play.Click(OpenSign()[3].BgButton);
        CloseItems("Day 4");
        Assert.Equal(2, (int)Play.Data.spinBonusRate);
        var doubled = CatchCoins(6);
        float bonus = float.Parse(SkillMgr.S.GetValueById(1035).ToString()) + Play.Data.fishData.enableFishExp;
        Assert.Equal((200 + bonus) / (100 + bonus), float.Parse(doubled.ToString()) / float.Parse(single.ToString()), 2);

        var icon = Play.Field<GamingInfoItemBase>(Side, "m_WheelBonusItem");
        Assert.Equal("2X", icon.txtProgress.text);
        var panel = Tap(icon.gameObject);
        Assert.StartsWith("LeftTime:\n", Play.Field<MotivationSpinGroup>(panel, "m_GroupSpin").txtVal.text);
        Close(panel);

        Play.Data.spinBonusEndTimeString = GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), 2);
        SkillMgr.S.StartSpinBonusTimer();
        Play.Frames(2.5f);
        Assert.Equal(1, (int)Play.Data.spinBonusRate);
        Assert.Null(Play.Field<GamingInfoItemBase>(Side, "m_WheelBonusItem"));
    }

    /// <summary>Seeds the game's random numbers so the next spin stops on a gem slot; returns its reward.</summary>
    static SignReward SeedForGemSlot(out int slot)
    {
        for (int seed = 1; ; seed++)
        {
            RandomHelper.Seed(seed);
            slot = TDSpinTable.CalcReward(RandomHelper.Range(0, TDSpinTable.SumRate()));
            var reward = TDSpinTable.GetData(slot + 1).SignReward;
            RandomHelper.Seed(seed);
            if (reward.rewardId == (int)SignRewardType.Diamond) return reward;
        }
    }

    static WheelBonusItem OpenWheel(int freeSpins)
    {
        PlayerPrefs.SetInt("freespin368653", freeSpins);
        Play.Click(Gaming, "m_BtnWheel");
        Play.Frames(0.1f);
        return Play.Field<WheelBonusItem>(Play.Panel<WheelPanel>(UIID.WheelPanel), "m_Wheel");
    }

    [Fact]
    public void AFreeSpinStopsOnASlotAndPaysItWhenTheWheelStops()
    {
        var wheel = OpenWheel(1);
        Assert.Equal("Free To Spin", Play.Field<Text>(wheel, "m_WheelText").text);
        var reward = SeedForGemSlot(out int slot);
        var gems = Play.Gems;
        Play.Click(wheel, "m_BtnWheel");
        Assert.Equal(0, PlayerPrefs.GetInt("freespin368653", 1));
        Play.Frames(3f);
        Assert.Equal(gems, Play.Gems);
        Play.Frames(0.6f);
        Assert.Equal(gems + reward.rewardNum, Play.Gems);
        float angle = Play.Field<GameObject>(wheel, "m_WheelBg").transform.localEulerAngles.z;
        Assert.Equal((360 - slot * 90) % 360, Mathf.RoundToInt(angle) % 360);
        CloseItems("Spin Award");
        Assert.Null(UIMgr.S.FindPanel(UIID.WheelPanel));
    }

    [Fact]
    public void WithoutAFreeSpinTheAdSpinsTheWheelAndTheRatesPickTheSlots()
    {
        var rates = TDSpinTable.dataList.Select(d => d.rate).ToList();
        var draws = new[] { 0, rates[0] - 1, rates[0], rates[0] + rates[1], TDSpinTable.SumRate() - 1 };
        Assert.Equal(new[] { 0, 0, 1, 2, 3 }, draws.Select(TDSpinTable.CalcReward));
        var wheel = OpenWheel(0);
        Assert.Equal("Watch Ad to Spin", Play.Field<Text>(wheel, "m_WheelText").text);
        var reward = SeedForGemSlot(out _);
        var gems = Play.Gems;
        Play.Click(wheel, "m_BtnWheel");
        Assert.False(Play.Field<Button>(wheel, "m_BtnWheel").interactable);
        Play.Frames(3.7f);
        Assert.True(m_Game.Logged("[Ads stand-in] rewarded ad ShopReward from ShopPanel"));
        Assert.Equal(gems + reward.rewardNum, Play.Gems);
        CloseItems("Spin Award");
    }

    [Fact]
    public void ACoinBoxPaysItsCoinsOnceByTheButtonOrTheClose()
    {
        using var quiet = Play.NoCat();
        var panel = OpenBox(BoxTypeEnum.Coin, 500, null, out var box);
        var money = Play.Field<MotivationBoxGroup>(panel, "m_GroupMoney");
        Assert.Equal("$500", money.txtVal.text);
        var coins = Play.Coins;
        Play.Click(money.btnClaim);
        Close(panel);
        Assert.Equal(coins + 500, Play.Coins);
        Assert.DoesNotContain(box, Play.Data.boxData.GetBoxes());

        Close(OpenBox(BoxTypeEnum.Coin, 300, null, out box));
        Assert.Equal(coins + 800, Play.Coins);
        Assert.DoesNotContain(box, Play.Data.boxData.GetBoxes());
    }

    [Fact]
    public void GemEquipmentAndStarRewardsPayOnceAndOnlyWhenEarned()
    {
        var gems = Play.Gems;
        Close(OpenBox(BoxTypeEnum.Gem, 7, null, out var box));
        Assert.Contains(box, Play.Data.boxData.GetBoxes());
        var panel = OpenBox(BoxTypeEnum.Gem, 7, null, out box);
        var gemGroup = Play.Field<MotivationGemGroup>(panel, "m_GroupGem");
        Play.Click(gemGroup.btnClaim);
        Play.Frames(0.1f);
        Assert.True(m_Game.Logged("[Ads stand-in] rewarded ad ShopReward from MotivationBox"));
        Play.Click(gemGroup.btnClaim);
        Play.Frames(0.1f);
        Close(panel);
        Assert.Equal(gems + 7, Play.Gems);
        Assert.DoesNotContain(box, Play.Data.boxData.GetBoxes());

        var rank = TDEquipBoxTable.GetData(1);
        PlayerInfoMgr.AddGems(-Play.Gems + rank.unlockDiamond - 1);
        panel = OpenBox(BoxTypeEnum.Equipment, 0, GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), rank.unlockTime), out box);
        var item = Play.Field<MotivationEquipGroup>(panel, "m_GroupItem");
        Assert.False(item.btnClaim.interactable);
        PlayerInfoMgr.AddGems(1);
        Play.Frames(0.1f);
        int pieces = Pieces();
        Play.Click(item.btnClaim);
        PlayerInfoMgr.AddGems(100);
        Play.Frames(0.1f);
        Play.Click(item.btnClaim);
        Assert.Equal(pieces + rank.boxNum, Pieces());
        Assert.Equal(new BigInteger(100), Play.Gems);
        Close(panel);
        CloseEquipBox();

        CatchAsNew(5);
        var stars = Play.Field<List<GameObject>>(Side, "m_StarItems");
        var star = stars.Last();
        panel = Tap(star);
        var fishGroup = Play.Field<MotivationFishGroup>(panel, "m_GroupFish");
        Assert.Equal(TDLanguageTable.Get(TDFishTable.GetData(5).fishName), fishGroup.txtName.text);
        int claims = 0;
        OnEvent count = (k, p) => claims++;
        EventSystem.S.Register(EventID.OnStarClaim, count);
        Play.Click(fishGroup.btnClaim);
        Close(panel);
        EventSystem.S.UnRegister(EventID.OnStarClaim, count);
        Assert.Equal(1, claims);
        Assert.DoesNotContain(5, Play.Data.fishData.GetUnClaimFishIds());
        Assert.DoesNotContain(star, stars);
    }
}
