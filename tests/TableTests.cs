/*
 * Checks the shipped data tables under Bin/Table through known lookups, reloads from altered
 * bytes, and the tab-separated reader. Each reload test changes one value in the text, reloads and
 * checks it. It then reloads the unchanged text so later tests in the shared collection see the
 * shipped data.
 */
using System;
using System.IO;
using System.Text;
using Ixberex;
using SydaTia.Game;
using Xunit;

[Collection("Game")]
public class TableTests
{
    public TableTests(GameFixture game) { }

    [Fact]
    public void TheShippedTablesLoadAndAnswerTheLookupsTheJobsMake()
    {
        Assert.Equal(new BigInteger(10), TDFishTable.GetData(1).FishVal);
        Assert.Equal(new BigInteger(5000), TDMapTable.GetCostByIndex(1));
        Assert.Equal("Quiet Bay", TDLanguageTable.Get(TDMapTable.GetData(1).mapName));
        Assert.Equal(7, TDConstTable.QueryInt(ConstType.MAX_EQUIP_NUM));
        Assert.Equal(4, TDUpgradeItemTable.DictGroupItems[(int)UpgradeTypeEnum.CarrierSkill].Count);
        Assert.Equal(9, TDQuestTable.RepeatQuestDict.Count);
        Assert.Equal(100, TDEquipBoxTable.BoxRanks[TDEquipBoxTable.BoxRanks.Count - 1]);
        Assert.NotEmpty(TDEquipmentTable.QualifiedEquips[3]);
        Assert.Equal(60, TDPurchaseTable.GetData("p1").itemNum);
    }

    [Fact]
    public void AReloadReplacesATablesRowsAndListsAndACrewRowWithoutItsUnlockMapStillLoads()
    {
        var dir = Path.Combine(AppContext.BaseDirectory, "Bin", "Table");
        // Reloading the same Fish.txt must leave CommonList at its old size, so the lists are
        // replaced and not appended to.
        int common = TDFishTable.CommonList.Count;
        TDFishTable.Reload(File.ReadAllBytes(Path.Combine(dir, "Fish.txt")));
        Assert.Equal(common, TDFishTable.CommonList.Count);

        var map = File.ReadAllText(Path.Combine(dir, "Map.txt"));
        // Map index 1 costs 5000. Swapping the tab-bounded 5000 for 6000 shows that the reload
        // takes the new row.
        TDMapTable.Reload(Encoding.UTF8.GetBytes(map.Replace("\t5000\t", "\t6000\t")));
        Assert.Equal(new BigInteger(6000), TDMapTable.GetCostByIndex(1));
        TDMapTable.Reload(Encoding.UTF8.GetBytes(map));
        Assert.Equal(new BigInteger(5000), TDMapTable.GetCostByIndex(1));

        var crew = File.ReadAllText(Path.Combine(dir, "Crew.txt"));
        // Blanking the cell after Crew_Name_2 leaves crew 2's unlockMap at 0, and the table's last
        // row still loads. With the shipped text restored, unlockMap reads 1 again.
        TDCrewTable.Reload(Encoding.UTF8.GetBytes(crew.Replace("Crew_Name_2\t1#0\t", "Crew_Name_2\t\t")));
        Assert.Equal(0, Play.Field<int>(TDCrewTable.GetData(2), "unlockMap"));
        Assert.NotNull(TDCrewTable.GetData(TDCrewTable.count));
        TDCrewTable.Reload(Encoding.UTF8.GetBytes(crew));
        Assert.Equal(1, Play.Field<int>(TDCrewTable.GetData(2), "unlockMap"));
    }

    [Fact]
    public void TheReaderMapsColumnsByNameSkipsUnmappedOnesAndReadsEmptyNumbersAsZero()
    {
        // The text has a byte-order mark, CRLF and LF endings, an empty line and an escaped \n.
        // Two data rows are counted.
        var text = "\uFEFFValue\tNote\tId\r\nfirst\\nsecond\tignored\tK1\r\n\r\n\tx\tK2\n";
        var reader = new DataStreamReader(Encoding.UTF8.GetBytes(text));
        Assert.Equal(2, reader.GetRowCount());
        var index = reader.GetFieldIndex(TDAppConfig.GetFieldHeadIndex());
        // Each column gets the number of the field it fills: Value gets 1, Note gets -1 and is
        // skipped, and Id gets 0.
        Assert.Equal(new[] { 1, -1, 0 }, index);
        var row = new TDAppConfig();
        row.ReadRow(reader, index);
        Assert.Equal("K1", row.id);
        Assert.Equal("first\nsecond", row.value);
        row = new TDAppConfig();
        row.ReadRow(reader, index);
        Assert.Equal("K2", row.id);
        // An empty Value cell reads as an empty string.
        Assert.Equal("", row.value);

        reader = new DataStreamReader(Encoding.UTF8.GetBytes("Id\tText\n\tEffect_x\n"));
        var effect = new TDEffect();
        effect.ReadRow(reader, reader.GetFieldIndex(TDEffect.GetFieldHeadIndex()));
        // An empty numeric Id cell reads as 0.
        Assert.Equal(0, effect.id);
        Assert.Equal("Effect_x", effect.text);
    }
}
