using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 15: status display, map unlock, new game, fish archive.</summary>
[Collection("Game")]
public class ProgressTests
{
    public ProgressTests(GameFixture game) { }

    static GamingPanel Gaming { get { return Play.Panel<GamingPanel>(UIID.GamingPanel); } }

    static CompassPanel OpenCompass()
    {
        Play.TapBottom("Map");
        Play.Frames(0.3f);
        return Play.Panel<CompassPanel>(UIID.CompassPanel);
    }

    static void SetCoins(BigInteger coins) { PlayerInfoMgr.AddCoins(coins - Play.Coins); }

    [Fact]
    public void TheHeaderShowsCoinsGemsMapProgressNameAndEquipment()
    {
        using var quiet = Play.NoCat();
        var info = Play.Panel<GameInfoPanel>(UIID.GameInfoPanel);
        BigInteger cost = TDMapTable.GetCostByIndex(Play.Data.nowLevel);
        SetCoins(cost / 4);
        Assert.Equal("$" + BigIntToShortHelper.BigToShortString(cost / 4, BigIntToShortHelper.ShortType.ShortLine), Play.Field<Text>(info, "m_TxtCoins").text);
        Assert.Equal(0.25f, Play.Field<Slider>(info, "m_CoinSlider").value, 3);
        PlayerInfoMgr.AddCoins(cost);
        Assert.Equal(1f, Play.Field<Slider>(info, "m_CoinSlider").value);
        PlayerInfoMgr.AddGems(4);
        Assert.Equal(Play.Gems.ToString(), Play.Field<Text>(info, "m_TxtGems").text);
        Assert.Equal(TDLanguageTable.Get(TDMapTable.GetData(Play.Data.nowLevel).mapName), Play.Field<Text>(info, "m_MapName").text);

        var equip = EquipMgr.S.GetEquipInfoById(1);
        if (equip.isEquiped) EquipMgr.S.SwitchEquip(equip);
        int slot = EquipMgr.S.GetEquipedList().IndexOf(-1);
        var icon = Play.Field<Image[]>(info, "m_EquipIcons")[slot];
        Assert.Equal(0f, icon.color.a);
        EquipMgr.S.SwitchEquip(equip);
        Assert.Equal(1f, icon.color.a);
        EquipMgr.S.SwitchEquip(equip);
        Assert.Equal(0f, icon.color.a);
    }

    [Fact]
    public void UnlockingTheNextMapChargesItFadesSailsAndSpawnsTheNewMapsFish()
    {
        int level = Play.Data.nowLevel;
        var next = TDMapTable.GetData(level + 1);
        // A map price cut of 20% (skill 1037) is shown and charged.
        var skills = Play.Field<System.Collections.Generic.Dictionary<int, BigInteger>>(SkillMgr.S, "m_CoreSkillMap");
        skills[1037] = 20;
        var price = new BigInteger(next.unlock) * 80 / 100;
        SetCoins(price + 10);
        var page = Play.Field<CompassUnlockPage>(OpenCompass(), "m_UnlockPage");
        Assert.Equal(BigIntToShortHelper.BigToShortString(price, BigIntToShortHelper.ShortType.ShortLine), Play.Field<Text>(page, "m_PriceText").text);

        Play.Click(page, "m_BtnUnlock");
        skills.Remove(1037);
        Assert.Equal(new BigInteger(10), Play.Coins);
        Play.Frames(1f);
        var loading = Play.Panel<LoadingPanel>(UIID.LoadingPanel);
        Assert.InRange(Play.Field<Image>(loading, "m_ImgMask").color.a, 0.3f, 0.7f);
        Assert.True(BoatMgr.S.transform.position.y > 0.5f);
        Assert.Equal(level, Play.Data.nowLevel);

        Play.Frames(2.2f);
        Assert.Equal(level + 1, Play.Data.nowLevel);
        Assert.Empty(FishMgr.S.Fishs);
        var info = Play.Panel<GameInfoPanel>(UIID.GameInfoPanel);
        Assert.Equal(TDLanguageTable.Get(next.mapName), Play.Field<Text>(info, "m_MapName").text);
        Play.Frames(3.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.LoadingPanel));
        Assert.Null(UIMgr.S.FindPanel(UIID.CompassPanel));
        Assert.Equal(0f, BoatMgr.S.transform.position.y, 2);
        CloseRatePrompt();

        Play.Frames(4f);
        var ids = next.fishId.Split('#').Select(int.Parse).ToList();
        Assert.NotEmpty(FishMgr.S.Fishs);
        Assert.All(FishMgr.S.Fishs, f => Assert.Contains(f.GetID(), ids));
    }

    static void CloseRatePrompt()
    {
        var rate = Play.Panel<RatePanel>(UIID.RatePanel);
        if (rate == null) return;
        Play.Click(rate, "m_CancelButton");
        Play.Frames(0.5f);
    }

    static void NewGameFromCompass()
    {
        var item = Play.Field<NewGameItem>(OpenCompass(), "m_ItemNewGame");
        Play.Click(item.btnNewGame);
        Play.Click(Play.Panel<NewGamePanel>(UIID.NewGamePanel), "m_NewGameButton");
        Play.Frames(7f);
    }

    [Fact]
    public void ANewGameResetsCoinsCoreAndMapAndBanksTheExperience()
    {
        PlayerInfoMgr.AddCoins(123456);
        Play.Data.coreData.AddCoreLvl();
        var fish = Play.Data.fishData;
        fish.totalFishExp += 7.6;
        int banked = fish.enableFishExp + (int)fish.totalFishExp;
        int count = PlayerPrefs.GetInt("NewGameCount", 0);

        var item = Play.Field<NewGameItem>(OpenCompass(), "m_ItemNewGame");
        Assert.Equal(((int)fish.totalFishExp).ToString(), item.txtTotalAdding.text);
        Play.Click(item.btnNewGame);
        var panel = Play.Panel<NewGamePanel>(UIID.NewGamePanel);
        Assert.Equal(fish.enableFishExp.ToString(), Play.Field<Text>(panel, "m_TxtNowExp").text);
        Play.Click(panel, "m_NewGameButton");
        Assert.Equal(new BigInteger(0), Play.Coins);
        Assert.Equal(0, (int)Play.Data.coreData.coreLvl);
        Assert.Equal(banked, fish.enableFishExp);
        Assert.Equal(0, fish.totalFishExp);
        Assert.Equal(1, Play.Data.nowLevel);
        Assert.Equal(count + 1, PlayerPrefs.GetInt("NewGameCount", 0));

        Play.Frames(7f);
        Assert.Null(UIMgr.S.FindPanel(UIID.NewGamePanel));
        Assert.Null(UIMgr.S.FindPanel(UIID.CompassPanel));
        Assert.Null(UIMgr.S.FindPanel(UIID.LoadingPanel));
        Assert.Equal(1, Play.Data.nowLevel);
        Assert.Equal(TDLanguageTable.Get(TDMapTable.GetData(1).mapName), Play.Field<Text>(Play.Panel<GameInfoPanel>(UIID.GameInfoPanel), "m_MapName").text);
    }

    [Fact]
    public void TheArchiveShowsCaughtFishLitAndTheChosenOnesCard()
    {
        Play.Data.fishData.CatchFish(1);
        Play.Click(Gaming, "m_BtnFish");
        var archive = Play.Panel<ArchivePanel>(UIID.ArchivePanel);
        Play.Frames(0.3f);
        var page = Play.Field<ArchiveChoosedPage>(archive, "m_ChoosedPage");
        Assert.False(page.gameObject.activeSelf);

        var cells = Play.Field<IUListView>(archive, "m_ListView").transform.GetComponentsInChildren<ArchiveItem>(true);
        Assert.Equal(TDFishTable.count + 3, cells.Count(c => c.gameObject.activeSelf));
        Assert.Equal(1f, Play.Field<Spine.Unity.SkeletonGraphic>(cells[0], "m_FishAnim").color.r);

        Play.Click(Play.Field<Button>(cells[0], "m_BgButton"));
        Assert.True(page.gameObject.activeSelf);
        Assert.Equal(TDLanguageTable.Get(TDFishTable.GetData(1).fishName), Play.Field<Text>(page, "m_TitleText").text);

        Play.Click(archive, "m_CloseButton");
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.ArchivePanel));
    }

    [Fact]
    public void TooFewCoinsLeaveTheUnlockOffAndTheMapAsItIs()
    {
        using var quiet = Play.NoCat();
        int level = Play.Data.nowLevel;
        var cost = new BigInteger(TDMapTable.GetData(level + 1).unlock);
        SetCoins(cost - 1);
        Play.Click(Play.Panel<GameInfoPanel>(UIID.GameInfoPanel), "m_HeadButton");
        Play.Frames(0.3f);
        var compass = Play.Panel<CompassPanel>(UIID.CompassPanel);
        var page = Play.Field<CompassUnlockPage>(compass, "m_UnlockPage");
        var unlock = Play.Field<Button>(page, "m_BtnUnlock");
        Assert.False(unlock.interactable || Play.Field<Button>(page, "m_BtnBgUnlock").interactable);
        unlock.onClick.Invoke();
        Play.Frames(3.5f);
        Assert.Equal(cost - 1, Play.Coins);
        Assert.Equal(level, Play.Data.nowLevel);
        Assert.Null(UIMgr.S.FindPanel(UIID.LoadingPanel));
        PlayerInfoMgr.AddCoins(1);
        Assert.True(unlock.interactable);

        Play.Click(compass, "m_ArchiveButton");
        Assert.NotNull(UIMgr.S.FindPanel(UIID.ArchivePanel));
        Play.Click(Play.Panel<ArchivePanel>(UIID.ArchivePanel), "m_MaskCloseButton");
        Play.Click(compass, "m_BtnBack");
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.CompassPanel));
        Assert.Null(UIMgr.S.FindPanel(UIID.ArchivePanel));
    }

    [Fact]
    public void AtTheLastMapTheHeaderHidesTheProgressAndNoUnlockIsOffered()
    {
        while (Play.Data.nowLevel < TDMapTable.count)
        {
            SetCoins(new BigInteger(TDMapTable.GetData(Play.Data.nowLevel + 1).unlock));
            Play.Click(Play.Field<CompassUnlockPage>(OpenCompass(), "m_UnlockPage"), "m_BtnUnlock");
            Play.Frames(7f);
            CloseRatePrompt();
        }
        Assert.False(Play.Field<Slider>(Play.Panel<GameInfoPanel>(UIID.GameInfoPanel), "m_CoinSlider").gameObject.activeSelf);
        var compass = OpenCompass();
        Assert.False(Play.Field<CompassUnlockPage>(compass, "m_UnlockPage").gameObject.activeSelf);
        Play.Data.AddLevel(false);
        Assert.Equal(TDMapTable.count, Play.Data.nowLevel);
        Play.Click(compass, "m_BtnBack");
        Play.Frames(0.5f);
        NewGameFromCompass();
        Assert.True(Play.Field<Slider>(Play.Panel<GameInfoPanel>(UIID.GameInfoPanel), "m_CoinSlider").gameObject.activeSelf);
    }

    [Fact]
    public void ANewCatchWhileTheArchiveIsOpenLightsItAndKeepsEveryCell()
    {
        Play.Click(Gaming, "m_BtnFish");
        var archive = Play.Panel<ArchivePanel>(UIID.ArchivePanel);
        var cells = Play.Field<IUListView>(archive, "m_ListView").transform.GetComponentsInChildren<ArchiveItem>(true);
        var fish = Play.Data.fishData;
        fish.GetFishMap().Remove(4);
        fish.lstFishes.RemoveAll(f => f.id == 4);
        fish.CatchFish(4);
        Assert.Equal(TDFishTable.count + 3, cells.Count(c => c.gameObject.activeSelf));
        Assert.Equal(1f, Play.Field<Spine.Unity.SkeletonGraphic>(cells[3], "m_FishAnim").color.r);
        Play.Click(archive, "m_CloseButton");
        Play.Frames(0.5f);
    }
}
