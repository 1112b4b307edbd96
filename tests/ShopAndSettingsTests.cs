/*
 * Drives the shop, settings, rating and first-run guide panels through simulated clicks, swipes
 * and frame advances. It then checks balances, PlayerPrefs values, which panels are open, and log
 * lines. Private panel fields are reached by name through Play.Field, and Item takes the first
 * child item of a type from an open shop. Several steps set gems to an exact amount first, so a
 * price or a refusal shows up as a precise balance. Billing, store and analytics calls are
 * observed only through the fixture's log.
 */
using System;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class ShopAndSettingsTests
{
    /// <summary>
    /// Used for log checks through Logged and through the Log list.
    /// </summary>
    readonly GameFixture m_Game;
    public ShopAndSettingsTests(GameFixture game) { m_Game = game; }

    /// <summary>
    /// Takes the first item of type T found under the shop. It throws if the shop holds none,
    /// because index 0 of an empty array is out of range.
    /// </summary>
    static T Item<T>(BonusPanel shop) where T : BaseBonusItem { return shop.GetComponentsInChildren<T>()[0]; }

    [Fact]
    public void TheShopGivesTheDailyGiftBoostsChestsAndCrewForGems()
    {
        using var quiet = Play.NoCat();
        // A stored gift time of "0" makes the daily gift claimable at once.
        Play.Data.lastDailyGiftTimeString = "0";
        var shop = Play.OpenShop();
        Play.Frames(1f);
        // Checks the shop's items in their exact order, read from the field m_BounsItems.
        Assert.Equal(new[] { typeof(DailyGiftItem), typeof(BoostsItem), typeof(BoxItem), typeof(RandomCrewItem), typeof(CountDownItem), typeof(GemsItem), typeof(LegendBoxItem), typeof(SpecialOfferItem) },
            Play.Field<BaseBonusItem[]>(shop, "m_BounsItems").Select(i => i.GetType()));

        var gems = Play.Gems;
        var daily = Item<DailyGiftItem>(shop);
        Play.Click(daily, "m_DailyButton");
        Play.Frames(1.5f);
        // The gift must be 6 to 8 gems. The BigInteger difference goes through its string to
        // become an int.
        Assert.InRange(int.Parse((Play.Gems - gems).ToString()), 6, 8);
        Assert.False(Play.Field<Button>(daily, "m_DailyButton").interactable);
        Assert.StartsWith("Next gift in", Play.Field<Text>(daily, "m_LastTimeText").text);

        // Sets gems to exactly 7 by subtracting the balance and adding 7. The middle boost leaves
        // 2, so it costs 5, and a second press with 2 gems is refused.
        PlayerInfoMgr.AddGems(-Play.Gems + 7);
        var boosts = Play.Field<BoostItemPrefeb[]>(Item<BoostsItem>(shop), "m_Items");
        Assert.Equal(3, boosts.Length);
        Assert.Equal(TDLanguageTable.Get("Boosts_1"), Play.Field<Text>(boosts[0], "m_TitleText").text);
        Assert.Equal(TDLanguageTable.Get("Boosts_1_Des"), Play.Field<Text>(boosts[0], "m_DescText").text);
        var coins = Play.Coins;
        Play.Click(boosts[1], "m_BoostButton");
        Assert.Equal(new BigInteger(2), Play.Gems);
        Assert.True(Play.Coins > coins);
        coins = Play.Coins;
        Play.Click(boosts[1], "m_BoostButton");
        Assert.Equal(new BigInteger(2), Play.Gems);
        // During the refused press coins may still grow by up to 100, so only that bound is
        // checked.
        Assert.True(Play.Coins <= coins + 100);
        Assert.True(m_Game.Logged("[FloatMessage] Not enough gems"));

        PlayerInfoMgr.AddGems(200);
        gems = Play.Gems;
        int golden = 0;
        // Counts OnGoldTimeStart events around the first boost's press. The handler is removed
        // right after so it counts nothing later.
        OnEvent onGolden = (key, param) => golden++;
        EventSystem.S.Register(EventID.OnGoldTimeStart, onGolden);
        Play.Click(boosts[0], "m_BoostButton");
        EventSystem.S.UnRegister(EventID.OnGoldTimeStart, onGolden);
        Assert.Equal(1, golden);
        // The first boost costs 5 gems.
        Assert.Equal(gems - 5, Play.Gems);

        gems = Play.Gems;
        var chests = Play.Field<BoxItemPrefeb[]>(Item<BoxItem>(shop), "m_Boxes");
        Assert.Equal(3, chests.Length);
        var chest = chests[0];
        Play.Click(chest, "m_BuyButton");
        // The first chest is priced from row 2 of TDEquipBoxTable. The box panel that a purchase
        // opens is closed so the later steps start clean.
        Assert.Equal(gems - TDEquipBoxTable.GetData(2).price, Play.Gems);
        Assert.NotNull(UIMgr.S.FindPanel(UIID.EquipBoxPanel));
        UIMgr.S.ClosePanelAsUIID(UIID.EquipBoxPanel);

        // Adds crew 4's unlock cost in gems before the hire. The hire is only tried while fewer
        // crews are owned than the table has rows.
        PlayerInfoMgr.AddGems(TDCrewTable.GetData(4).unlock);
        int crews = CrewMgr.S.GetOwnCrews().Count;
        var hire = Item<RandomCrewItem>(shop);
        if (crews < TDCrewTable.count)
        {
            gems = Play.Gems;
            Play.Click(hire, "m_Button");
            Assert.Equal(crews + 1, CrewMgr.S.GetOwnCrews().Count);
            Assert.True(Play.Gems < gems);
            UIMgr.S.ClosePanelAsUIID(UIID.CrewPanel);
        }

        Play.CloseShop(shop);
        // The closed shop's daily gift no longer ticks.
        Assert.DoesNotContain(Play.TimerCallbacks, c => c.Target is DailyGiftItem);
    }

    [Fact]
    public void ABoostOrChestWithTooFewGemsIsRefusedAndTheBossBoostWhileABossSwims()
    {
        var shop = Play.OpenShop();
        // Leaves exactly 4 gems. A chest buy with these changes nothing and opens no box panel.
        PlayerInfoMgr.AddGems(-Play.Gems + 4);
        var boosts = Play.Field<BoostItemPrefeb[]>(Item<BoostsItem>(shop), "m_Items");
        Play.Click(Play.Field<BoxItemPrefeb[]>(Item<BoxItem>(shop), "m_Boxes")[0], "m_BuyButton");
        Assert.Equal(new BigInteger(4), Play.Gems);
        Assert.Null(UIMgr.S.FindPanel(UIID.EquipBoxPanel));

        PlayerInfoMgr.AddGems(20);
        // The third boost brings a boss. It is pressed only if no boss swims yet, and 0.3 seconds
        // of frames let the boss appear.
        if (!FishMgr.S.IsBossing)
        {
            Play.Click(boosts[2], "m_BoostButton");
            Play.Frames(0.3f);
        }
        Assert.True(FishMgr.S.IsBossing);
        var gems = Play.Gems;
        // A second press while the boss swims must charge nothing.
        Play.Click(boosts[2], "m_BoostButton");
        Assert.Equal(gems, Play.Gems);
        Play.CloseShop(shop);
    }

    [Fact]
    public void AGemPackGivesNoGemsWhileBillingIsUnpaidAndThePacksGemsOnceTheTestPaysForIt()
    {
        var shop = Play.OpenShop();
        var packs = Play.Field<GemsItemPrefeb[]>(Item<GemsItem>(shop), "m_Purchases");
        // The four packs' displayed prices, in order.
        Assert.Equal(new[] { "$0.99", "$1.99", "$4.99", "$9.99" }, packs.Select(p => Play.Field<Text>(p, "m_PriceText").text));
        var pack = packs[0];
        var gems = Play.Gems;
        // With billing unpaid, a buy grants nothing and logs that p1 was not paid.
        Play.Click(pack, "m_BuyButton");
        Assert.Equal(gems, Play.Gems);
        Assert.True(m_Game.Logged("[Billing stand-in] purchase p1 not paid"));

        // Payment is switched on for one click only. The finally block switches it off even if the
        // click throws, so later tests see unpaid billing.
        PurchaseMgr.S.SetPaidForTest(true);
        try { Play.Click(pack, "m_BuyButton"); }
        finally { PurchaseMgr.S.SetPaidForTest(false); }
        Assert.Equal(gems + TDPurchaseTable.GetData("p1").itemNum, Play.Gems);

        // The legend box and the special offer show the products their day drew.
        var legend = TDPurchaseTable.GetData("p" + PlayerPrefs.GetInt("lengendbox454", 5));
        Assert.InRange(int.Parse(legend.id.Substring(1)), 5, 7);
        Assert.Equal(legend.price, Play.Field<Text>(Item<LegendBoxItem>(shop), "m_PriceText").text);
        // The offer's number is kept under specialoffer368653, with a default of 9, and must lie
        // from 8 to 10. The item shows the product's gem count with a plus sign.
        var offer = TDPurchaseTable.GetData("p" + PlayerPrefs.GetInt("specialoffer368653", 9));
        Assert.InRange(int.Parse(offer.id.Substring(1)), 8, 10);
        Assert.Equal("+" + offer.itemNum, Play.Field<Text>(Item<SpecialOfferItem>(shop), "m_GemText").text);
        Play.CloseShop(shop);
    }

    [Fact]
    public void SettingsSwitchSoundTogetherAndQualityKeepTheNameAndLeaveTheSubscriptionUnpaid()
    {
        // Opening settings disables the info panel's settings button until the settings panel has
        // closed.
        var info = Play.Panel<GameInfoPanel>(UIID.GameInfoPanel);
        Play.Click(info, "m_BtnSetting");
        var settings = Play.Panel<SettingPanel>(UIID.SettingPanel);
        Assert.False(Play.Field<Button>(info, "m_BtnSetting").enabled);

        bool music = AudioMgr.S.isMusicEnable;
        // The music button switches sound with it, and its label shows the new state. A second
        // click restores the first state.
        Play.Click(settings, "m_BtnMusic");
        Assert.Equal(!music, AudioMgr.S.isMusicEnable);
        Assert.Equal(AudioMgr.S.isMusicEnable, AudioMgr.S.isSoundEnable);
        Assert.Equal(music ? "SOUND:OFF" : "SOUND:ON", Play.Field<Button>(settings, "m_BtnMusic").GetComponentInChildren<Text>().text);
        Play.Click(settings, "m_BtnMusic");

        // Quality is kept under Quailty123123 as 1 or 0, with a default of 1. A click flips it to
        // 1 - quality, so 1 becomes 0 and the label reads QUALITY:LOW.
        int quality = PlayerPrefs.GetInt("Quailty123123", 1);
        Play.Click(settings, "m_BtnQuality");
        Assert.Equal(1 - quality, PlayerPrefs.GetInt("Quailty123123", 1));
        Assert.Equal(quality == 1 ? "QUALITY:LOW" : "QUALITY:HIGH", Play.Field<Button>(settings, "m_BtnQuality").GetComponentInChildren<Text>().text);
        Play.Click(settings, "m_BtnQuality");

        // Ending an edit of the name field saves the text under username12435.
        Play.Field<InputField>(settings, "m_NameInput").onEndEdit.Invoke("Skipper");
        Assert.Equal("Skipper", PlayerPrefs.GetString("username12435", "UserName"));

        // The subscription button reaches only the billing log, which records it as not paid.
        Play.Click(settings, "m_BtnSub");
        Assert.True(m_Game.Logged("[Billing stand-in] subscription cat_idle_fishing_hook_game_sub1 (subs) not paid"));

        Play.Click(settings, "m_BtnClose");
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.SettingPanel));
        Assert.True(Play.Field<Button>(info, "m_BtnSetting").enabled);
    }

    [Fact]
    public void AMapSwitchFromMapTwoOnAsksForARatingOnceAndFiveStarsOpenTheStore()
    {
        // With HasRate cleared the rating prompt can show. SwitchLevel(false) and 8 seconds of
        // frames carry play to map 2 or later, where the prompt opens.
        PlayerPrefs.SetInt("HasRate", 0);
        LevelMgr.S.SwitchLevel(false);
        Play.Frames(8f);
        Assert.True(Play.Data.nowLevel >= 2);
        var stars = Play.Field<Toggle[]>(Play.Panel<RatePanel>(UIID.RatePanel), "m_StarToggles");
        Assert.Equal(5, stars.Length);
        // Turning on the fifth star opens the store's rating page, writes exactly one RateStar
        // analytics line and sets HasRate to 1. The Log list is locked while it is scanned.
        stars[4].isOn = true;
        Assert.True(m_Game.Logged("[SDK stand-in] SocialMgr.OpenMarketRatePage"));
        lock (m_Game.Log) Assert.Single(m_Game.Log, l => l.Contains("[Analytics stand-in] RateStar "));
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.RatePanel));
        Assert.Equal(1, PlayerPrefs.GetInt("HasRate"));
    }

    [Fact]
    public void TheFirstRunGuideShowsUntilTheFirstTouchAndThenLetsTheSignInShow()
    {
        // Clearing FirstShowSign and isGuided makes the gaming panel open both guide panels. The
        // first swipe closes them and sets FirstShowSign to 1.
        PlayerPrefs.SetInt("FirstShowSign", 0);
        GameplayMgr.S.isGuided = false;
        UIMgr.S.OpenPanel(UIID.GamingPanel);
        Play.Frames(0.5f);
        Assert.NotNull(UIMgr.S.FindPanel(UIID.GuideWordsPanel));
        Assert.NotNull(UIMgr.S.FindPanel(UIID.TempGuidePanel));

        Play.Swipe(new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.TempGuidePanel));
        Assert.Null(UIMgr.S.FindPanel(UIID.GuideWordsPanel));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstShowSign", 0));
    }
}
