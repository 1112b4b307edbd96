/*
 * Drives the running game through its bottom bar, upgrade lists and panels. It checks that buying
 * boats, boat skills and crew takes exactly the coins or gems shown, and that each purchase
 * changes the level, skill values, boat model, camera, cat and timers. All tests share one game
 * and save, so each test first sets what it relies on: it closes the scroll list, zeroes the
 * balances with Spend, sets coreLvl or trims the crew with KeepCrew. The helpers reach private UI
 * fields by name through Play.Field, so renaming those fields in the game breaks these lookups.
 * Some tests set a level or preference back at the end for the tests that follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using Spine.Unity;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Being in the "Game" collection makes xUnit run these tests one at a time, never in parallel with
/// the other classes in that collection, all against the same GameFixture.
/// </summary>
[Collection("Game")]
public class BoatAndCrewTests
{
    /// <summary>
    /// The fixture is requested only so xUnit builds the shared game before any test runs; the
    /// instance is not kept.
    /// </summary>
    public BoatAndCrewTests(GameFixture game) { }

    /// <summary>
    /// Gaming, Scroll and Rows are looked up on every read rather than cached, so each read sees
    /// the rows of whichever list is built at that moment. They are internal so EquipmentTests can
    /// reach them through its using static.
    /// </summary>
    internal static GamingPanel Gaming { get { return Play.Panel<GamingPanel>(UIID.GamingPanel); } }
    internal static GamingScrollGroup Scroll { get { return Play.Field<GamingScrollGroup>(Gaming, "m_ScrollGroup"); } }
    internal static List<GamingUpgradePrefab> Rows { get { return Play.Field<List<GamingUpgradePrefab>>(Scroll, "m_Rows"); } }
    /// <summary>
    /// Reads whether the dot image inside the named bottom button's RedPoint is active. The tests
    /// expect that dot to follow what the current balance can buy.
    /// </summary>
    static bool Red(string button) { return Play.Field<Image>(Play.Field<RedPoint>(Play.Bottom(button), "m_RedPoint"), "m_RedPoint").gameObject.activeSelf; }
    static int SkillLvl(int id) { return Play.Data.coreData.GetCoreEffData(id).effLvl; }
    /// <summary>
    /// Subtracts the current balances, leaving zero coins and zero gems. Each test then adds
    /// exactly what it needs and can assert exact remainders such as 0 or 7.
    /// </summary>
    static void Spend() { PlayerInfoMgr.AddCoins(-Play.Coins); PlayerInfoMgr.AddGems(-Play.Gems); }
    /// <summary>
    /// The first tap on "Item" may switch an open boat or crew list to the item list instead of
    /// closing it, so the check and the tap are repeated. If the scroll is already closed, nothing
    /// is tapped.
    /// </summary>
    static void CloseScroll() { if (Scroll.gameObject.activeSelf) Play.TapBottom("Item"); if (Scroll.gameObject.activeSelf) Play.TapBottom("Item"); }

    /// <summary>Keeps only the given crew members on the save (a start as the test needs it).</summary>
    static void KeepCrew(params int[] ids)
    {
        // The crew list and the crew map are both trimmed, because the save keeps them separately.
        // The map's keys are copied with ToList before removing, since removing while enumerating
        // the live Keys collection would throw.
        Play.Data.crewData.Crews().RemoveAll(c => !ids.Contains(c.id));
        foreach (var id in Play.Data.crewData.CrewMap().Keys.Where(k => !ids.Contains(k)).ToList()) Play.Data.crewData.CrewMap().Remove(id);
        // RefeshCrew lets listeners rebuild from the trimmed crew before the test reads any UI or
        // skill value.
        EventSystem.S.Send(EventID.RefeshCrew);
    }

    /// <summary>Counts MoneyNotEnough events while a test body runs.</summary>
    static int Refusals(Action body)
    {
        int n = 0;
        // The same delegate object is given to Register and UnRegister, so the handler that is
        // removed is exactly the one that counted. Only MoneyNotEnough events raised while body
        // runs are counted.
        OnEvent count = (k, p) => n++;
        EventSystem.S.Register(EventID.MoneyNotEnough, count);
        body();
        EventSystem.S.UnRegister(EventID.MoneyNotEnough, count);
        return n;
    }

    /// <summary>
    /// Each list button toggles the shared scroll: a second tap on the same button closes it. The
    /// boat list holds one boat row plus one row per core effect. Row 0 names the next boat's
    /// level, coreLvl + 1, so coreLvl 0 shows "Lv.1". The crew list has one row per crew table
    /// entry. The item list has one row per equipment entry and also shows the equip slot group.
    /// </summary>
    [Fact]
    public void TheBottomBarOpensTheListsTheMapTheShopAndTheUpgradePanel()
    {
        CloseScroll();
        Assert.Equal(new[] { "Crew", "Boat", "Item", "Map", "Shop" }, Play.Field<GamingBottomBtn[]>(Gaming, "m_bottomBtns").Select(b => b.name));
        Play.TapBottom("Boat");
        Assert.Equal(1 + Play.Data.coreData.lstEffDatas.Count, Rows.Count);
        Assert.Equal("Lv." + ((int)Play.Data.coreData.coreLvl + 1), Rows[0].levelText.text);
        Play.TapBottom("Boat");
        Assert.False(Scroll.gameObject.activeSelf);
        Play.TapBottom("Crew");
        Assert.Equal(TDCrewTable.count, Rows.Count);
        Play.TapBottom("Crew");
        Assert.False(Scroll.gameObject.activeSelf);
        Play.TapBottom("Item");
        Assert.Equal(TDEquipmentTable.count, Rows.Count);
        Assert.True(Play.Field<UpgradeEquipGroup>(Scroll, "m_EquipGroup").gameObject.activeSelf);
        Play.TapBottom("Item");
        Assert.False(Scroll.gameObject.activeSelf);

        Play.TapBottom("Map");
        // The half-second waits let the compass panel open and close before the next tap or the
        // shop lookup.
        Play.Frames(0.5f);
        Play.Click(Play.Panel<CompassPanel>(UIID.CompassPanel), "m_BtnBack");
        Play.Frames(0.5f);
        var shop = Play.OpenShop();
        Assert.Equal(8, Play.Field<BaseBonusItem[]>(shop, "m_BounsItems").Length);
        Play.CloseShop(shop);
        // After the shop closes, the bottom bar must be visible again.
        Assert.True(Play.Bottom("Crew").gameObject.activeSelf);

        // The upgrade panel's crew button switches it from the boat list to the crew list.
        UIMgr.S.OpenPanel(UIID.UpgradePanel, UpgradePanel.UpgradeState.Boat);
        var upgrade = Play.Panel<UpgradePanel>(UIID.UpgradePanel);
        var rows = Play.Field<List<GamingUpgradePrefab>>(Play.Field<GamingScrollGroup>(upgrade, "m_ScrollGroup"), "m_Rows");
        Assert.Equal("Lv." + ((int)Play.Data.coreData.coreLvl + 1), rows[0].levelText.text);
        Play.Click(Play.Field<GamingCrewGroup>(upgrade, "m_CrewGroup"), "m_CrewBtn");
        Assert.Equal(TDCrewTable.count, rows.Count);
        Play.Click(upgrade, "m_BtnClose");
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.UpgradePanel));
    }

    /// <summary>
    /// coreLvl 0 makes row 0 offer the second boat for 500 coins. The loop first waits until the
    /// bird spawner's timer is at or below 36, so the later check that it is above 37 can pass only
    /// if the purchase changed that timer. With 507 coins the purchase leaves exactly 7.
    /// </summary>
    [Fact]
    public void TheBoatRowPaysTheNextBoatAndSwapsBoatCameraCatAndTimers()
    {
        using var quiet = Play.NoCat();
        Play.Data.coreData.coreLvl = 0;
        CloseScroll();
        Play.TapBottom("Boat");
        var bird = Play.Field<List<TimeCreater>>(BoatMgr.S, "m_creaters").OfType<BirdCreater>().First();
        while (Play.Field<float>(bird, "m_CalcTimer") > 36f) Play.Frames(1f);
        Spend();
        PlayerInfoMgr.AddCoins(500 + 7);

        Play.Click(Rows[0].btnConfirm);

        Assert.Equal(1, (int)Play.Data.coreData.coreLvl);
        Assert.Equal(new BigInteger(7), Play.Coins);
        // The new boat shows only after half a second. By then the camera size is 5 × 1.05 = 5.25,
        // the cat sits at y 0.1, row 0 offers Lv.2, and core effect 3 exists.
        Play.Frames(0.5f);
        Assert.Equal("Boat2SkeletonDataAsset", BoatMgr.S.GetBoat().modelCtrl.modelAnim.Anim.skeletonDataAsset.name);
        Assert.Equal(5f * 1.05f, Camera.main.orthographicSize, 3);
        Assert.Equal(0.1f, GameplayMgr.S.trsRootEntity.Find("BoatRoot/Cat").localPosition.y, 3);
        Assert.True(Play.Field<float>(bird, "m_CalcTimer") > 37f);
        Assert.Equal("Lv.2", Rows[0].levelText.text);
        Assert.NotNull(Play.Data.coreData.GetCoreEffData(3));
        CloseScroll();
    }

    /// <summary>
    /// Skill 1 is set to level 0 and OnCoreItemLevelUp is sent so that skill values are recomputed
    /// before the baseline of skill 1021 is read. At level 0 the row asks $100. One upgrade takes
    /// all 100 coins, adds 5 to skill 1021, opens SkillInfoPanel and raises the next price to $115.
    /// </summary>
    [Fact]
    public void ABoatSkillRowOrItsIconsPanelPaysCoinsAndRaisesTheSkill()
    {
        Play.Data.coreData.GetCoreEffData(1).effLvl = 0;
        EventSystem.S.Send(EventID.OnCoreItemLevelUp);
        var before = SkillMgr.S.GetValueById(1021);
        CloseScroll();
        Play.TapBottom("Boat");
        Spend();
        PlayerInfoMgr.AddCoins(100);
        Assert.Equal("$100", Rows[1].priceText.text);

        Play.Click(Rows[1].btnConfirm);

        Assert.Equal(new BigInteger(0), Play.Coins);
        Assert.Equal(1, SkillLvl(1));
        Assert.Equal(before + 5, SkillMgr.S.GetValueById(1021));
        Assert.Equal("Lv1", Play.Field<Text>(Play.Panel<SkillInfoPanel>(UIID.SkillInfoPanel), "m_levelText").text);
        Assert.Equal("$115", Rows[1].priceText.text);

        // The row's icon opens the skill in the crew panel, which upgrades it too.
        PlayerInfoMgr.AddCoins(115 + 1);
        Play.Click(Rows[1].btnIcon);
        var panel = Play.Panel<CrewPanel>(UIID.CrewPanel);
        Assert.Equal("Lv.1", Play.Field<Text>(panel, "m_LevelText").text);
        Assert.Equal("$115", Play.Field<Text>(panel, "m_PriceText").text);
        Play.Click(panel, "m_UpgradeBtn");
        Assert.Equal(2, SkillLvl(1));
        Assert.Equal(new BigInteger(1), Play.Coins);
        Assert.Equal(before + 10, SkillMgr.S.GetValueById(1021));
        Assert.Equal("Lv.2", Play.Field<Text>(panel, "m_LevelText").text);
        Play.Click(panel, "m_CloseMaskBtn");
        // The 3.5 s wait lets the SkillInfoPanel opened by the first upgrade go away before the
        // final check.
        Play.Frames(3.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.SkillInfoPanel));
        CloseScroll();
    }

    /// <summary>
    /// KeepCrew(1) leaves crew 2 unowned. Gems equal to crew 2's unlock price make the Crew
    /// button's one-tap button appear with the price "30". Hiring spends every gem, gives crew 2
    /// level 1 and adds 10 to skill 1021.
    /// </summary>
    [Fact]
    public void HiringACrewMemberForGemsAndPuttingItOnTheBoatChangesTheCat()
    {
        KeepCrew(1);
        CloseScroll();
        Spend();
        var before = SkillMgr.S.GetValueById(1021);
        PlayerInfoMgr.AddGems(TDCrewTable.GetData(2).unlock);
        Assert.True(Play.Bottom("Crew").ThroughButton.gameObject.activeSelf);
        Assert.Equal("30", Play.Field<Text>(Play.Bottom("Crew").ThroughButton, "m_PriceText").text);

        Play.Click(Play.Bottom("Crew").ThroughButton.Button);

        Assert.Equal(new BigInteger(0), Play.Gems);
        Assert.Equal(1, CrewMgr.S.GetCrewInfoById(2).level);
        Assert.Equal(before + 10, SkillMgr.S.GetValueById(1021));
        var panel = Play.Panel<CrewPanel>(UIID.CrewPanel);
        Assert.Equal("Lv.1", Play.Field<Text>(panel, "m_LevelText").text);
        // Pressing OK in the crew panel puts the new member on the boat. After half a second the
        // saved CatSkin is 2 and the cat's skeleton wears the "cat_2" skin.
        Play.Click(panel, "m_OkBtn");
        Play.Frames(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("CatSkin"));
        Assert.Equal("cat_2", GameplayMgr.S.trsRootEntity.Find("BoatRoot/Cat").GetComponent<SkeletonAnimation>().Skeleton.Skin.Name);
    }

    // ---- rules, branches and error paths ----

    [Fact]
    public void BoatRowsChargeTheCutPriceTheyShowAndShortOfItASkillOffersTheAdWhoseRewardUpgradesAndAlwaysIsRemembered()
    {
        // The no-ad preference is set to 0 so that the ad confirmation panel is shown. If crew 4
        // is missing, GetCrewById is called to obtain it, and the crew panel this opens is then
        // closed.
        using var quiet = Play.NoCat();
        PlayerPrefs.SetInt("UpgradeNoAdPopUp3365123", 0);
        // Crew 4's price cut: the boat and skill rows show and charge the cut price.
        if (CrewMgr.S.GetCrewInfoById(4) == null) CrewMgr.S.GetCrewById(4);
        UIMgr.S.ClosePanelAsUIID(UIID.CrewPanel);
        Play.Data.coreData.coreLvl = 0;
        CloseScroll();
        Play.TapBottom("Boat");
        var skill = TDCarrierSkillTable.GetData(2);
        // Applies the price cut from skill 1038 with BigInteger integer division. For example, if
        // skill 1038 were 10, a 500 price would become 500 × 90 / 100 = 450. skillPrice recomputes
        // the price from skill 2's current level each time it is called, so it follows every
        // upgrade.
        Func<BigInteger, BigInteger> cut = price => price * (100 - int.Parse(SkillMgr.S.GetValueById(1038).ToString())) / 100;
        Func<BigInteger> skillPrice = () => cut(FormulaCaculator.CalcFormulaVal(skill.formulald, SkillLvl(2), skill.PriceFloats));
        Spend();
        PlayerInfoMgr.AddCoins(cut(500));
        Assert.Equal("$" + cut(500), Rows[0].priceText.text);
        Play.Click(Rows[0].btnConfirm);
        Assert.Equal(1, (int)Play.Data.coreData.coreLvl);
        Assert.Equal(new BigInteger(0), Play.Coins);

        // Rows[2] is the row of boat skill 2. Adding exactly its cut price and buying must leave 0
        // coins and raise the level by one.
        int lvl = SkillLvl(2);
        PlayerInfoMgr.AddCoins(skillPrice());
        Play.Click(Rows[2].btnConfirm);
        Assert.Equal(lvl + 1, SkillLvl(2));
        Assert.Equal(new BigInteger(0), Play.Coins);
        Play.Frames(3.5f);

        // Short of the price the row is off, and the upgrade's refusal offers the ad.
        lvl = SkillLvl(2);
        // One coin short, the row's button is not interactable. onClick.Invoke calls the listeners
        // anyway, which exercises the refusal path that opens AdConfirmPanel. Cancel must leave
        // the level unchanged.
        PlayerInfoMgr.AddCoins(skillPrice() - 1);
        Assert.False(Rows[2].btnConfirm.interactable);
        Rows[2].btnConfirm.onClick.Invoke();
        Play.Click(Play.Panel<AdConfirmPanel>(UIID.AdConfirmPanel), "m_BtnCancel");
        Play.Frames(0.5f);
        Assert.Equal(lvl, SkillLvl(2));

        // Accepting with "always" ticked grants the upgrade as the ad's reward and stores 1 in the
        // preference.
        Rows[2].btnConfirm.onClick.Invoke();
        Play.Field<Toggle>(Play.Panel<AdConfirmPanel>(UIID.AdConfirmPanel), "m_ToggleAlways").isOn = true;
        Play.Click(Play.Panel<AdConfirmPanel>(UIID.AdConfirmPanel), "m_BtnOk");
        Play.Frames(0.5f);
        Assert.Equal(lvl + 1, SkillLvl(2));
        Assert.Equal(1, PlayerPrefs.GetInt("UpgradeNoAdPopUp3365123"));

        // Spend is needed first because the coins one short from before are still held. With the
        // preference at 1, a refused upgrade opens no panel and upgrades directly within half a
        // second.
        Spend();
        PlayerInfoMgr.AddCoins(skillPrice() - 1);
        Rows[2].btnConfirm.onClick.Invoke();
        Assert.Null(UIMgr.S.FindPanel(UIID.AdConfirmPanel));
        Play.Frames(0.5f);
        Assert.Equal(lvl + 2, SkillLvl(2));
        // The preference is set back to 0 for later tests.
        PlayerPrefs.SetInt("UpgradeNoAdPopUp3365123", 0);
        CloseScroll();
    }

    [Fact]
    public void ACrewRowUnlocksItsMemberThenUpgradesItAndTheSkillsFollowEveryStep()
    {
        // With only crew 1 owned, Rows[2] (crew 3) offers an unlock. The 80 gems pay the 60 unlock
        // and leave 20. Unlocking adds 5 to skill 1039 and opens the crew panel.
        KeepCrew(1);
        CloseScroll();
        Play.TapBottom("Crew");
        Spend();
        PlayerInfoMgr.AddGems(60 + 20);
        var crit = SkillMgr.S.GetValueById(1039);

        Play.Click(Rows[2].btnConfirm);
        Assert.Equal(1, CrewMgr.S.GetCrewInfoById(3).level);
        Assert.Equal(crit + 5, SkillMgr.S.GetValueById(1039));
        Play.Click(Play.Panel<CrewPanel>(UIID.CrewPanel), "m_OkBtn");
        Play.Frames(0.5f);
        // After OK the stage mark moves to crew 3's row and off crew 1's row.
        Assert.True(Rows[2].stageImage.gameObject.activeSelf);
        Assert.False(Rows[0].stageImage.gameObject.activeSelf);

        // The next level costs exactly the 20 gems left, ends at 0 gems and adds 1 more to skill
        // 1039.
        Assert.Equal("20", Rows[2].priceText.text);
        Play.Click(Rows[2].btnConfirm);
        Assert.Equal(2, CrewMgr.S.GetCrewInfoById(3).level);
        Assert.Equal(crit + 6, SkillMgr.S.GetValueById(1039));
        Assert.Equal(new BigInteger(0), Play.Gems);
        Assert.Equal("Lv.2", Rows[2].levelText.text);
        Play.Frames(3.5f);
        CloseScroll();
    }

    [Fact]
    public void TheOneTapButtonsAndRedPointsFollowWhatCanBeAfforded()
    {
        // With coreLvl 0 and no money, the boat one-tap does nothing, stays hidden and shows no
        // red points. 500 coins, the second boat's price, makes it appear with "500" and turns
        // Boat red. Tapping it takes all 500 and raises coreLvl to 1.
        using var quiet = Play.NoCat();
        Play.Data.coreData.coreLvl = 0;
        CloseScroll();
        Spend();
        Gaming.OnClickThroughBoat();
        Assert.False(Play.Bottom("Boat").ThroughButton.gameObject.activeSelf);
        Assert.False(Red("Boat"));
        Assert.False(Red("Crew"));

        PlayerInfoMgr.AddCoins(500);
        Assert.True(Red("Boat"));
        Assert.True(Play.Bottom("Boat").ThroughButton.gameObject.activeSelf);
        Assert.Equal("500", Play.Field<Text>(Play.Bottom("Boat").ThroughButton, "m_PriceText").text);
        Play.Click(Play.Bottom("Boat").ThroughButton.Button);
        Assert.Equal(1, (int)Play.Data.coreData.coreLvl);
        Assert.Equal(new BigInteger(0), Play.Coins);

        PlayerInfoMgr.AddGems(1000);
        Assert.True(Red("Crew"));
        // With the list open the one-tap hides.
        Play.TapBottom("Boat");
        PlayerInfoMgr.AddCoins(1);
        Assert.False(Play.Bottom("Boat").ThroughButton.gameObject.activeSelf);
        CloseScroll();

        // A boat picked for the one-tap, then bought through the list as the last one, gives way to a skill.
        Spend();
        // At coreLvl count − 2, the next boat is the last one, and exactly its unlock price makes
        // the one-tap offer that boat. Buying it through the list instead leaves the one-tap with
        // no boat to buy. Given 1,000,000 coins it must then raise one skill: coreLvl stays at
        // count − 1 and the sum of effect levels grows by 1.
        Play.Data.coreData.coreLvl = TDCarrierTable.count - 2;
        PlayerInfoMgr.AddCoins(new BigInteger(TDCarrierTable.GetData(TDCarrierTable.count).unlock));
        Assert.True(Play.Bottom("Boat").ThroughButton.gameObject.activeSelf);
        Play.TapBottom("Boat");
        Play.Click(Rows[0].btnConfirm);
        CloseScroll();
        int levels = Play.Data.coreData.lstEffDatas.Sum(d => d.effLvl);
        PlayerInfoMgr.AddCoins(1000000);
        Play.Click(Play.Bottom("Boat").ThroughButton.Button);
        Assert.Equal(TDCarrierTable.count - 1, (int)Play.Data.coreData.coreLvl);
        Assert.Equal(levels + 1, Play.Data.coreData.lstEffDatas.Sum(d => d.effLvl));
        Play.Frames(3.5f);
        // coreLvl is set back to 0 for later tests.
        Play.Data.coreData.coreLvl = 0;
    }

    [Fact]
    public void TooFewCoinsOrGemsIsRefusedAndNothingIsTaken()
    {
        // 499 coins is one short of the 500 boat price, and 7 gems cannot pay crew 1's upgrade.
        Play.Data.coreData.coreLvl = 0;
        KeepCrew(1);
        CloseScroll();
        Spend();
        PlayerInfoMgr.AddCoins(499);
        PlayerInfoMgr.AddGems(7);
        var crewLevel = CrewMgr.S.GetCrewInfoById(1).level;
        Play.TapBottom("Boat");
        Assert.False(Rows[0].btnConfirm.interactable);

        int refused = Refusals(() =>
        {
            // Three calls each raise one MoneyNotEnough: the boat row, the crew one-tap and crew
            // row 0. Invoke bypasses the disabled buttons, so it is the handlers that refuse.
            Rows[0].btnConfirm.onClick.Invoke();
            Gaming.OnClickThroughCrew();
            Play.TapBottom("Crew");
            Assert.False(Rows[0].btnConfirm.interactable);
            Rows[0].btnConfirm.onClick.Invoke();
        });

        Assert.Equal(3, refused);
        // A crew upgrade for a row the crew table lacks does nothing.
        UpgradeHandlerMgr.S.GetUpgradeHandler(TDUpgradeItemTable.DictGroupItems[(int)UpgradeTypeEnum.Crew][0].id).OnUpgradeClick(TDCrewTable.count);
        Assert.Equal(0, (int)Play.Data.coreData.coreLvl);
        Assert.Equal(new BigInteger(499), Play.Coins);
        Assert.Equal(new BigInteger(7), Play.Gems);
        Assert.Single(CrewMgr.S.GetOwnCrews());
        Assert.Equal(crewLevel, CrewMgr.S.GetCrewInfoById(1).level);
        CloseScroll();
    }
}
