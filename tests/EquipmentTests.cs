/*
 * Moves equipment pieces through the shop chest, the box reveal panel, the item list's equip slots
 * and the equip panel. It checks gem and piece costs, which slot a piece lands in, the skill
 * values an equipped piece gives and the HUD icons. Start resets a chosen piece's level and piece
 * count, unequips everything and opens the item list, reusing Scroll and Rows from
 * BoatAndCrewTests. Close clicks a panel button and closes the list again. The last test copies
 * the save, starts a separate host process on the copy and compares the written pieces with those
 * in memory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ixberex;
using LitJson;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BoatAndCrewTests;

[Collection("Game")]
public class EquipmentTests
{
    public EquipmentTests(GameFixture game) { }

    /// <summary>
    /// Returns slot i of the equip group that sits inside the item list's scroll.
    /// </summary>
    static EquipItemPrefeb Slot(int i) { return Play.Field<EquipItemPrefeb[]>(Play.Field<UpgradeEquipGroup>(Scroll, "m_EquipGroup"), "m_Slots")[i]; }
    static Image HudIcon(int i) { return Play.Field<Image[]>(Play.Panel<GameInfoPanel>(UIID.GameInfoPanel), "m_EquipIcons")[i]; }
    static EquipPanel Panel { get { return Play.Panel<EquipPanel>(UIID.EquipPanel); } }
    static string Text(string field) { return Play.Field<Text>(Panel, field).text; }
    static bool CanUpgrade { get { return Play.Field<Button>(Panel, "m_BtnUpgrade").interactable; } }
    /// <summary>
    /// Total owned pieces over all equipment. A draw can be checked by this sum without knowing
    /// which pieces it gave.
    /// </summary>
    static int Pieces { get { return Play.Data.equipData.GetEquipsList().Sum(e => e.ownPiece); } }

    /// <summary>Nothing equipped, the item list open, a piece at the level and piece count the test needs, no gems.</summary>
    static EquipInfo Start(int id, int level, int pieces)
    {
        // The equipped set is fixed with ToList before SwitchEquip unequips each piece, so the
        // query is not re-evaluated while isEquiped changes.
        foreach (var e in Play.Data.equipData.GetEquipsList().Where(e => e.isEquiped).ToList()) EquipMgr.S.SwitchEquip(e);
        var info = EquipMgr.S.GetEquipInfoById(id);
        info.level = level;
        // Adds the difference to reach the wanted count, and the difference may be negative. For
        // example, owning 3 and wanting 1 calls AddPiece(id, −2).
        Play.Data.equipData.AddPiece(id, pieces - info.ownPiece);
        PlayerInfoMgr.AddGems(-Play.Gems);
        // The item list is opened unless the scroll is already showing it, which is detected by
        // row 0's equipRoot being active.
        if (!Scroll.gameObject.activeSelf || !Rows[0].equipRoot.activeSelf) Play.TapBottom("Item");
        return info;
    }

    static void Close(object panel, string button)
    {
        Play.Click(panel, button);
        Play.Frames(0.5f);
        // Closes the list if it is still open, so the next test's Start finds a known state.
        if (Scroll.gameObject.activeSelf) Play.TapBottom("Item");
    }

    [Fact]
    public void AShopChestOpensABoxThatRevealsItsPiecesOneByOne()
    {
        var shop = Play.OpenShop();
        var chest = Play.Field<BoxItemPrefeb[]>(shop.GetComponentInChildren<BoxItem>(), "m_Boxes")[0];
        Assert.Equal("60", Play.Field<Text>(chest, "m_PriceText").text);
        PlayerInfoMgr.AddGems(-Play.Gems + 70);
        int pieces = Pieces;

        Play.Click(chest, "m_BuyButton");

        Assert.Equal(new BigInteger(10), Play.Gems);
        Assert.Equal(pieces + 24, Pieces);
        var box = Play.Panel<EquipBoxPanel>(UIID.EquipBoxPanel);
        Assert.Equal("icon-boxes-box2-big", Play.Field<Image>(box, "m_BoxImage").sprite.name);
        var shown = Play.Field<List<GameObject>>(box, "m_Items");
        Play.Frames(3f);
        Assert.InRange(shown.Count, 1, 23);
        Assert.Equal("icon-boxes-box2(open)", Play.Field<Image>(box, "m_BoxImage").sprite.name);
        Play.Click(box, "m_BtnCloseMask");
        Assert.Equal(24, shown.Count);
        Play.Click(box, "m_BtnCloseMask");
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.EquipBoxPanel));
        Play.CloseShop(shop);
    }

    [Fact]
    public void TheEquipPanelUpgradesAPieceEquipsItIntoAFreeSlotAndUnequipsItFromTheSlot()
    {
        // One piece at level 0 gives "1/1", and equipping is disabled at level 0. The upgrade uses
        // that piece and the 15 gems, and the next level then needs 2 pieces.
        Start(1, 0, 1);
        PlayerInfoMgr.AddGems(15);
        Play.Click(Rows[0].btnIcon);
        Assert.Equal("Lv.0", Text("m_LevelText"));
        Assert.Equal("1/1", Text("m_PieceText"));
        Assert.False(Play.Field<Button>(Panel, "m_BtnEquip").interactable);

        Play.Click(Panel, "m_BtnUpgrade");
        Assert.Equal("Lv.1", Text("m_LevelText"));
        Assert.Equal("0/2", Text("m_PieceText"));
        Assert.Equal(new BigInteger(0), Play.Gems);
        // Each row greys its own icon: piece 1 is owned now, piece 2 not yet.
        EquipMgr.S.GetEquipInfoById(2).level = 0;
        PlayerInfoMgr.AddGems(0);
        Assert.Equal(0f, Rows[0].equipIcon.material.GetFloat("_EffectAmount"));
        Assert.Equal(1f, Rows[1].equipIcon.material.GetFloat("_EffectAmount"));

        // Equipping puts piece 1 into slot 0, sets skill 1023 to 5 and shows its icon on the HUD
        // at full alpha.
        Play.Click(Panel, "m_BtnEquip");
        Assert.Equal("Unequip", Text("m_EquipText"));
        Assert.Equal(1, EquipMgr.S.GetEquipedList()[0]);
        Assert.Equal(new BigInteger(5), SkillMgr.S.GetValueById(1023));
        Assert.Equal("equip_icon_1", HudIcon(0).sprite.name);
        Assert.Equal(1f, HudIcon(0).color.a);
        Play.Click(Panel, "m_BtnClose");
        Play.Frames(0.5f);
        Assert.Equal("Lv.1", Play.Field<Text>(Slot(0), "m_LevelText").text);

        // Tapping the filled slot reopens the panel. The same equip button now unequips, which
        // clears slot 0 to −1, drops skill 1023 to 0, hides the HUD icon and disables the slot
        // button.
        Play.Click(Play.Field<Button>(Slot(0), "m_ClickButton"));
        Play.Click(Panel, "m_BtnEquip");
        Assert.Equal(-1, EquipMgr.S.GetEquipedList()[0]);
        Assert.Equal(new BigInteger(0), SkillMgr.S.GetValueById(1023));
        Assert.Equal(0f, HudIcon(0).color.a);
        Assert.False(Play.Field<Button>(Slot(0), "m_ClickButton").interactable);
        Close(Panel, "m_BtnClose");
    }

    // ---- rules, branches and error paths ----

    [Fact]
    public void AnEquippedSkillGrowsByItsAddValueAndAChooseModeTapSwapsTheSlot()
    {
        // The second Start finds nothing equipped. Only Rows[1], piece 2 at level 2, is equipped,
        // and it gives skill 1028 the value 15.
        Start(2, 2, 0);
        Start(1, 1, 0);
        Play.Click(Rows[1].btnIcon);
        Play.Click(Panel, "m_BtnEquip");
        Play.Click(Panel, "m_BtnClose");
        Play.Frames(0.5f);
        Assert.Equal(new BigInteger(10 + 5), SkillMgr.S.GetValueById(1028));

        // With every slot taken the panel hands the piece to the slot group, and the tapped slot takes it.
        var group = Play.Field<UpgradeEquipGroup>(Scroll, "m_EquipGroup");
        // Choose mode with piece 1 makes the next slot tap place it. Tapping slot 0 swaps out
        // piece 2, so skill 1028 drops to 0 and 1023 becomes 5, and it also ends choose mode and
        // leaves no equip panel open.
        group.EnterChooseMode(1);
        Play.Click(Play.Field<Button>(Slot(0), "m_ClickButton"));
        Assert.False(group.isChooseMode);
        Assert.Null(UIMgr.S.FindPanel(UIID.EquipPanel));
        Assert.Equal(1, EquipMgr.S.GetEquipedList()[0]);
        Assert.Equal(new BigInteger(5), SkillMgr.S.GetValueById(1023));
        Assert.Equal(new BigInteger(0), SkillMgr.S.GetValueById(1028));
        Assert.Equal("equip_icon_1", HudIcon(0).sprite.name);

        // A choose-mode tap on a taken slot while other slots are free takes the old piece off.
        Start(2, 1, 0);
        EquipMgr.S.SwitchEquip(EquipMgr.S.GetEquipInfoById(2));
        group.EnterChooseMode(1);
        Play.Click(Play.Field<Button>(Slot(0), "m_ClickButton"));
        Assert.Equal(1, EquipMgr.S.GetEquipedList()[0]);
        Assert.False(EquipMgr.S.GetEquipInfoById(2).isEquiped);
        // The last Start unequips all again, and the tap closes the list that Start opened.
        Start(1, 1, 0);
        Play.TapBottom("Item");
    }

    [Fact]
    public void AnUpgradeWithTooFewPiecesOrGemsIsRefusedAndNothingIsTaken()
    {
        // One piece is not enough for level 2, so even with 1000 gems the row and the panel button
        // are off. Invoking the listener directly must take no gems.
        var info = Start(3, 1, 1);
        PlayerInfoMgr.AddGems(1000);
        Assert.False(Rows[2].btnConfirm.interactable);
        Play.Click(Rows[2].btnIcon);
        Assert.False(CanUpgrade);
        Play.Field<Button>(Panel, "m_BtnUpgrade").onClick.Invoke();
        Assert.Equal(new BigInteger(1000), Play.Gems);
        Close(Panel, "m_BtnClose");

        // With 2 pieces but 39 gems against a price of 40, both the panel listener and the row
        // listener refuse. Level, pieces and gems stay as they were.
        Start(3, 1, 2);
        PlayerInfoMgr.AddGems(39);
        Assert.False(Rows[2].btnConfirm.interactable);
        Play.Click(Rows[2].btnIcon);
        Assert.Equal("40", Text("m_PriceText"));
        Assert.False(CanUpgrade);
        Play.Field<Button>(Panel, "m_BtnUpgrade").onClick.Invoke();
        Rows[2].btnConfirm.onClick.Invoke();

        Assert.Equal(1, info.level);
        Assert.Equal(2, info.ownPiece);
        Assert.Equal(new BigInteger(39), Play.Gems);
        Close(Panel, "m_BtnClose");

        // At the level cap nothing more is offered or taken.
        info = Start(3, info.Data().lvlLimit, 3);
        PlayerInfoMgr.AddGems(1000);
        Assert.False(Rows[2].btnConfirm.interactable);
        Play.Click(Rows[2].btnIcon);
        Assert.False(CanUpgrade);
        EquipMgr.S.EquipLevelUp(info);
        Assert.Equal(info.Data().lvlLimit, info.level);
        Assert.Equal(3, info.ownPiece);
        Close(Panel, "m_BtnClose");
    }

    [Fact]
    public void ABoxDrawsItsCountOfPiecesOnlyOfTheQualitiesItsRatesNameAndItsPictureFollowsTheCount()
    {
        int pieces = Pieces;
        // Box 1 yields 8 pieces, each of quality 1 or 2, and adds them to the save. Box id 99
        // yields an empty list.
        var drawn = Play.Data.equipData.GenRewardPiece(1);
        Assert.Equal(8, drawn.Count);
        Assert.All(drawn, e => Assert.InRange(e.equipQua, 1, 2));
        Assert.Equal(pieces + 8, Pieces);
        Assert.Empty(Play.Data.equipData.GenRewardPiece(99));

        // Box 3's draw is added before the panel opens. It adds 40 pieces, bringing the total gain
        // to 48 with box 1's 8, and the panel shows the box 3 picture. The two mask taps reveal
        // the rest and close the panel.
        UIMgr.S.OpenPanel(UIID.EquipBoxPanel, Play.Data.equipData.GenRewardPiece(3), 1);
        var box = Play.Panel<EquipBoxPanel>(UIID.EquipBoxPanel);
        Assert.Equal("icon-boxes-box3-big", Play.Field<Image>(box, "m_BoxImage").sprite.name);
        Assert.Equal(pieces + 48, Pieces);
        Play.Click(box, "m_BtnCloseMask");
        Play.Click(box, "m_BtnCloseMask");
        Play.Frames(0.5f);
        Assert.Null(UIMgr.S.FindPanel(UIID.EquipBoxPanel));
    }

    [Fact]
    public void ASecondStartKeepsThePiecesTheSaveHad()
    {
        // Focus is lost and regained before the copy. The copied GameData.json is compared with
        // the in-memory pieces, so the test depends on that focus change having written the save
        // to disk.
        FrameDriver.SetApplicationFocus(false);
        FrameDriver.SetApplicationFocus(true);
        var saved = Play.Data.equipData.GetEquipsList().ToDictionary(e => e.id, e => e.ownPiece);
        var copy = Application.persistentDataPath + "-equip";
        Directory.CreateDirectory(copy);
        foreach (var file in Directory.GetFiles(Application.persistentDataPath)) File.Copy(file, Path.Combine(copy, Path.GetFileName(file)), true);
        // The host runs from the test output directory with the argument 1, and
        // UNITY_PERSISTENT_DATA_PATH points it at the copy, so the live save is not touched.
        // Reading standard output to the end before WaitForExit keeps a full output pipe from
        // stalling the child.
        var start = new ProcessStartInfo("dotnet", "Host.dll 1") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = copy;
        using (var host = Process.Start(start)) { host.StandardOutput.ReadToEnd(); host.WaitForExit(); }

        var again = JsonMapper.ToObject(File.ReadAllText(Path.Combine(copy, "GameData.json")));
        // Each saved equipment entry must keep the piece count recorded before the restart. An id
        // missing from the dictionary would throw.
        foreach (JsonData e in again["equipData"]["m_EquipsList"]) Assert.Equal(saved[(int)e["id"]], (int)e["ownPiece"]);
    }
}
