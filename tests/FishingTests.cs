/*
 * Tests the catch loop on the live scene: the swipe line, fish, bosses, birds, boxes, golden time,
 * the cat's timed catches and passive income. Spawn records the entities present, runs a creation
 * call, steps frames and returns the new entity. Swipe then draws a finger stroke through that
 * entity's model. Count tallies one event while in use. Plain clears the sea and the three skill
 * maps and neutralises fish experience, the spin rate and the cat, then restores all of them on
 * dispose, so payouts can be compared with table values exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Finger = HedgehogTeam.EasyTouch.EasyTouch;

/// <summary>The core loop: the swipe line and what swims or flies (jobs J5–J10, J12, J13).</summary>
[Collection("Game")]
public class FishingTests
{
    readonly GameFixture m_Game;
    /// <summary>
    /// The fixture is kept to ask whether a line was logged, such as the boss music.
    /// </summary>
    public FishingTests(GameFixture game) { m_Game = game; }

    static List<EntityBase> Entities => Play.Field<List<EntityBase>>(EntityMgr.S, "_entities");
    static Transform Model(EntityInWater e) => Play.Field<EntityModel>(e, "m_Model").TrsModel;
    /// <summary>
    /// The water's current material colour. Tests compare only its green channel with the map's
    /// colour or an effect colour.
    /// </summary>
    static Color Water => Play.Field<Renderer>(EffectControl.S, "m_WaterRefractRender").material.color;
    static Color MapWater => TDMapTable.GetData(Play.Data.nowLevel).WaterColor;
    static bool Lightning => Play.Field<LighteningCtrller>(EffectControl.S, "m_Lightning").gameObject.activeSelf;
    /// <summary>
    /// Takes the last component of type T under the score text root, in hierarchy order, as the
    /// newest popup.
    /// </summary>
    static Text LastText<T>() where T : Component => Play.Field<Text>(Play.Field<Transform>(WorldUIPanel.S, "m_ScoreTextRoot").GetComponentsInChildren<T>().Last(), "m_Text");
    static GamingPanel Gaming => Play.Panel<GamingPanel>(UIID.GamingPanel);
    static int Icons(string list) => Play.Field<List<GameObject>>(Play.Field<GamingInfoGroup>(Gaming, "m_InfoGroup"), list).Count;
    static float Hp(BossFish boss) => Play.Field<Slider>(Play.Field<HPSliderHandler>(boss, "m_HpSlider"), "m_Slider").value;
    static BigInteger Value(int fishId) => TDFishTable.GetData(fishId).FishVal;
    /// <summary>
    /// Spawns the fish at the origin, so strokes drawn around its model start from a known place.
    /// </summary>
    static Fish NewFish(int id) => Spawn<Fish>(() => FishMgr.S.CreateFish(id, Vector3.zero, new Vector3(0, -30, 0)));
    /// <summary>
    /// The box record added last is the one this swipe stored.
    /// </summary>
    static BoxDataRecorder SwipeNewBox(BoxTypeEnum type) { Swipe(Spawn<Box>(() => FishMgr.S.CreateBox(type)), Vector3.up); return Play.Data.boxData.GetBoxes().Last(); }

    /// <summary>Runs the spawn and returns the entity it made, once started.</summary>
    static T Spawn<T>(Action spawn) where T : EntityInWater
    {
        // Entities that existed before the spawn are excluded. The 0.15 s of frames let the new
        // entity register and start. Last throws if nothing of type T appeared.
        var before = new HashSet<EntityBase>(Entities);
        spawn(); Play.Frames(0.15f);
        return Entities.OfType<T>().Last(e => !before.Contains(e));
    }
    /// <summary>A finger drawn through what swims there, from reach before it to reach past it.</summary>
    static void Swipe(EntityInWater e, Vector3 dir, float reach = 2f, bool overGui = false) { var p = Model(e).position; Play.Swipe(p - dir * reach, p + dir * reach, overGui); }
    /// <summary>Counts an event (and keeps its last arguments) while in use.</summary>
    sealed class Count : IDisposable
    {
        /// <summary>
        /// n counts the events, and last holds the arguments of the most recent one.
        /// </summary>
        readonly EventID m_Id; public int n; public object[] last;
        public Count(EventID id) { m_Id = id; EventSystem.S.Register(id, On); }
        void On(int key, object[] param) { n++; last = param; }
        public void Dispose() { EventSystem.S.UnRegister(m_Id, On); }
    }
    /// <summary>
    /// While in use: an empty sea with no fish spawner and no cat, and no skill, fish experience or
    /// spin bonus (other tests may own some), so sums are exact; the sea is emptied again after.
    /// </summary>
    sealed class Plain : IDisposable
    {
        /// <summary>
        /// Holds the live dictionaries themselves, so clearing them empties SkillMgr's own maps.
        /// </summary>
        readonly Dictionary<int, BigInteger>[] m_Maps = new[] { "m_CrewSkillMap", "m_CoreSkillMap", "m_EquipSkillMap" }
            .Select(n => Play.Field<Dictionary<int, BigInteger>>(SkillMgr.S, n)).ToArray();
        readonly Dictionary<int, BigInteger>[] m_Saved;
        /// <summary>
        /// Field initializers run before the constructor body, so fish experience, the spin rate
        /// and the cat are captured, and NoCat applied, before anything is changed.
        /// </summary>
        readonly int m_Exp = Play.Data.fishData.enableFishExp, m_Spin = Play.Data.spinBonusRate;
        readonly IDisposable m_Cat = Play.NoCat();
        public Plain()
        {
            // The copies are taken before the maps are cleared, and Dispose restores from them.
            m_Saved = m_Maps.Select(m => new Dictionary<int, BigInteger>(m)).ToArray();
            foreach (var m in m_Maps) m.Clear();
            // Zero fish experience and a spin rate of 1 keep payouts equal to the table values.
            Play.Data.fishData.enableFishExp = 0; Play.Data.spinBonusRate = 1;
            FishMgr.S.NewGame(); Play.Frames(0.1f);
        }
        /// <summary>
        /// Writes into m_CoreSkillMap, index 1 of the three maps.
        /// </summary>
        public void Set(int skill, int value) { m_Maps[1][skill] = value; }
        public void Dispose()
        {
            // Each dictionary is refilled in place rather than replaced, because SkillMgr keeps
            // references to these same objects.
            for (int i = 0; i < m_Maps.Length; i++) { m_Maps[i].Clear(); foreach (var kv in m_Saved[i]) m_Maps[i][kv.Key] = kv.Value; }
            Play.Data.fishData.enableFishExp = m_Exp; Play.Data.spinBonusRate = m_Spin;
            m_Cat.Dispose();
            FishMgr.S.NewGame(); Play.Frames(0.1f);
            // InitCreater runs only here, so spawning resumes for later tests after the sea is
            // cleared.
            FishMgr.S.InitCreater();
        }
    }

    // ---- one test per job ----

    [Fact]
    public void J5_TheLineFollowsTheFingerWhileHeldAndIsPutAwayOnRelease()
    {
        var knife = EffectControl.S.Knife;
        var at = new Vector3(1f, -2f, 0);
        // Pressing at a world point converted to screen space starts drawing. The line's node sits
        // on that point within 0.01.
        Finger.Press(Camera.main.WorldToScreenPoint(at)); Play.Frames(0.1f);
        Assert.True(knife.IsDraw && Play.Field<GameObject>(knife.Nood, "m_Particle").activeSelf);
        Assert.True(Vector2.Distance(at, knife.Nood.transform.position) < 0.01f);
        Finger.Release(); Play.Frames(0.1f);
        Assert.False(knife.IsDraw || Play.Field<TrailRenderer>(knife.Nood, "m_Renderer").enabled);
        // On release the node is parked far off screen at x −100000.
        Assert.Equal(-100000f, knife.Nood.transform.position.x);
    }

    [Fact]
    public void J6_ASwipedNewFishPaysItsValueGetsAStarAndFliesToTheBoat()
    {
        using var plain = new Plain();
        using var catches = new Count(EventID.OnCatch);
        var fishData = Play.Data.fishData;
        // Fish 5 is removed from the map, the list and the unclaimed ids, so the catch counts as a
        // first one.
        fishData.GetFishMap().Remove(5); fishData.lstFishes.RemoveAll(f => f.id == 5); fishData.GetUnClaimFishIds().Remove(5);
        int stars = Icons("m_StarItems"); var coins = Play.Coins; var exp = fishData.totalFishExp;
        var fish = NewFish(5);
        Swipe(fish, Vector3.up);
        // Fish 5 pays 400 coins and 16 experience and raises exactly one OnCatch. Being new, it
        // adds a star and lights the archive's dot. After 0.7 s it has left both the fish list and
        // the entity list.
        Assert.Equal(coins + 400, Play.Coins);
        Assert.Equal("$ 400", LastText<ScoreTextHandler>().text);
        Assert.True(fishData.GetFishMap()[5].catchNum == 1 && fishData.totalFishExp == exp + 16 && catches.n == 1);
        Assert.True(fishData.GetUnClaimFishIds().Contains(5) && Icons("m_StarItems") == stars + 1, "a new fish's star");
        Assert.True(Play.Field<RedPoint>(Gaming, "m_FishRedPoint").gameObject.activeSelf, "the archive's red dot");
        Play.Frames(0.7f);
        Assert.False(FishMgr.S.Fishs.Contains(fish) || Entities.Contains(fish));
    }

    [Fact]
    public void J7_TheCatCatchesFishOnItsOwnTimer()
    {
        using var catches = new Count(EventID.OnCatch);
        BoatMgr.S.OpenAutoFish(); BoatMgr.S.CloseAutoFish();   // a second open replaces the running cat, so one close stops it
        Assert.Empty(Play.Field<List<TimeCreater>>(BoatMgr.S, "m_creaters").OfType<AutoFishCreater>());
        BoatMgr.S.OpenAutoFish();   // a fresh 5 s countdown
        // The seed makes the cat's draws repeatable. No catch may come in the first 4.5 s, before
        // the 5 s countdown ends, and at least one must come within the next 30 s.
        RandomHelper.Seed(7);
        var coins = Play.Coins;
        Play.Frames(4.5f); Assert.Equal(0, catches.n);
        Play.Frames(30f);
        Assert.True(catches.n > 0 && Play.Coins > coins);
    }

    [Fact]
    public void J8_ASummonedBossIsHurtOncePerStrokeAndPaysItsRewardWhenKilled()
    {
        using var plain = new Plain();
        using var caught = new Count(EventID.OnBossCatch);
        // Half a second after the summon the boss state, the lightning, the boss music and water
        // matching effect colour 1 must all be in place.
        var boss = Spawn<BossFish>(() => FishMgr.S.BossFishCreater.Alloe()); Play.Frames(0.5f);
        Assert.True(FishMgr.S.IsBossing && Lightning && m_Game.Logged("PlayBg Music_boss"));
        Assert.Equal(ColorModule.S.GetEffectColorByIndex(1).g, Water.g, 3);
        var coins = Play.Coins;
        Swipe(boss, Vector3.up, 0.5f);   // a short stroke that stays on the boss hits once
        Assert.Equal(0.9f, Hp(boss), 3);
        Assert.Equal("100", LastText<HurtTextHandler>().text);
        Play.Frames(0.1f); Swipe(boss, Vector3.up, 0.5f);   // the next stroke is a new contact
        Assert.Equal(0.8f, Hp(boss), 3);
        // Each hit takes 0.1 of the health bar, so after 0.8 the eight long strokes bring it to 0.
        // The kill pays the boss's table value, raises one OnBossCatch and drops a coin box. Three
        // seconds later the boss state, the lightning and the water colour are back to normal.
        for (int i = 0; i < 8; i++) Swipe(boss, Vector3.right, 3f);
        Assert.Equal(coins + Value(boss.GetID()), Play.Coins);
        Assert.Equal(1, caught.n);
        Assert.Contains(Play.Field<List<EntityInWater>>(FishMgr.S, "m_Items").OfType<Box>(), b => Play.Field<Box.BoxTmpData>(b, "m_Data").type == BoxTypeEnum.Coin);
        Play.Frames(3f);
        Assert.False(FishMgr.S.IsBossing || Lightning || FishMgr.S.Fishs.Contains(boss));
        Assert.Equal(MapWater.g, Water.g, 3);
    }

    [Fact]
    public void J9_ASwipedBirdDropsAGemThatFliesToTheCounter()
    {
        using var cat = Play.NoCat();
        using var fly = new Count(EventID.OnGemFly);
        var gems = Play.Gems;
        var bird = Spawn<Bird>(() => FishMgr.S.CreateBird());
        Swipe(bird, Vector3.up);
        var counter = Play.Field<Text>(Play.Panel<GameInfoPanel>(UIID.GameInfoPanel), "m_TxtGems");
        var gemOnScreen = UIMgr.S.uiRoot.uiCamera.WorldToScreenPoint(counter.transform.parent.GetComponentsInChildren<ParticleCtrller>().Last().transform.position);
        // The event's first argument is a '|'-separated vector string giving the gem's screen
        // start. It must lie within 1 pixel of the newest gem particle. The gem is credited only
        // after the fly, so the balance is unchanged until 2 s later.
        Assert.True(Vector2.Distance(((string)fly.last[0]).String2Vector3('|'), gemOnScreen) < 1f, "the gem starts where the bird was hit");
        Assert.Equal(gems, Play.Gems);
        Play.Frames(2f);
        Assert.True(Play.Gems.Equals(gems + 1) && counter.text == Play.Gems.ToString());
        Play.Frames(10f);
        Assert.DoesNotContain(bird, Entities);
        // The gem from the pool starts at full size again.
        Swipe(Spawn<Bird>(() => FishMgr.S.CreateBird()), Vector3.up);
        Assert.Equal(Vector3.one, counter.transform.parent.GetComponentsInChildren<ParticleCtrller>().Last().transform.localScale);
        Play.Frames(2f);
    }

    [Fact]
    public void J10_SwipedBoxesAreStoredByTypeWithASideIcon()
    {
        using var plain = new Plain();
        using var added = new Count(EventID.OnBoxAdd);
        int count = Play.Data.boxData.GetBoxes().Count, icons = Icons("m_BoxItems");
        var coin = SwipeNewBox(BoxTypeEnum.Coin);
        // A coin box holds 100 times the value of the map's most valuable fish. A gem box holds 2
        // to 14.
        Assert.Equal((Value(FishMgr.S.GetMostValuableFishId()) * 100).ToString(), coin.amount);
        Assert.InRange(int.Parse(SwipeNewBox(BoxTypeEnum.Gem).amount), 2, 14);
        var equip = SwipeNewBox(BoxTypeEnum.Equipment);
        // An equipment box's amount is an index, and table row amount + 1 gives its unlock time in
        // seconds. leftTime is a millisecond timestamp whose distance from now must lie within 5 s
        // of that unlock time.
        int unlock = TDEquipBoxTable.GetData(int.Parse(equip.amount) + 1).unlockTime;
        Assert.InRange((long.Parse(equip.leftTime) - GameExtensions.CurrentTimeMillis()) / 1000, unlock - 5, unlock);
        Assert.Equal(new[] { BoxTypeEnum.Coin, BoxTypeEnum.Gem, BoxTypeEnum.Equipment }, Play.Data.boxData.GetBoxes().Skip(count).Select(b => (BoxTypeEnum)b.type));
        Assert.True(added.n == 3 && Icons("m_BoxItems") == icons + 3);
        // With core skills 1028 at 30 and 1035 at 20, a coin box holds 150 times the fish value
        // instead of 100.
        plain.Set(1028, 30); plain.Set(1035, 20);
        Assert.Equal((Value(FishMgr.S.GetMostValuableFishId()) * 150).ToString(), SwipeNewBox(BoxTypeEnum.Coin).amount);
    }

    [Fact]
    public void J12_OwningSkill1032PaysIncomeEveryTenSeconds()
    {
        using var plain = new Plain();
        var coins = Play.Coins;
        // Without skill 1032, 10.5 s pays nothing. With it set, up to 330 steps of 1/30 s, 11 s,
        // wait for the first payment of 10. Then 9.8 s later there is none, and 0.4 s after that
        // the second arrives, showing a period of 10 s.
        Play.Frames(10.5f); Assert.Equal(coins, Play.Coins);
        plain.Set(1032, 100);   // boat skill 4 (SkillId 1032) at level 10
        for (int i = 0; i < 330 && Play.Coins.Equals(coins); i++) FrameDriver.Step(1f / 30f);
        Assert.Equal(coins + 10, Play.Coins);
        Play.Frames(9.8f); Assert.Equal(coins + 10, Play.Coins);
        Play.Frames(0.4f); Assert.Equal(coins + 20, Play.Coins);
    }

    [Fact]
    public void J13_GoldenTimeTurnsEverySpawnGoldenForItsTime()
    {
        using var plain = new Plain();
        using var over = new Count(EventID.OnGoldTimeOver);
        FishMgr.S.EnterGoldenTime();
        // During golden time a request for fish 1 yields fish 0, and the water takes effect colour
        // 0. The catch pays Value(0) times the most valuable fish's value.
        var fish = NewFish(1);
        Assert.Equal(0, fish.GetID()); Play.Frames(0.5f);
        Assert.Equal(ColorModule.S.GetEffectColorByIndex(0).g, Water.g, 3);
        var coins = Play.Coins;
        Swipe(fish, Vector3.up);
        Assert.Equal(coins + Value(0) * Value(FishMgr.S.GetMostValuableFishId()), Play.Coins);
        // After 30 s golden time ends once, the water returns to the map colour and fish 1 spawns
        // as itself.
        Play.Frames(30f); Assert.Equal(1, over.n);
        Assert.Equal(MapWater.g, Water.g, 3);
        Assert.Equal(1, NewFish(1).GetID());
    }

    // ---- rules, branches and error paths ----

    [Fact]
    public void TheHarmlessMistake_ASwipeStartingOverTheUIDrawsNothingAndCatchesNothing()
    {
        using var plain = new Plain();
        var fish = NewFish(2);
        var coins = Play.Coins;
        // A press flagged as over the UI draws no line, and a full stroke flagged the same way
        // neither pays nor removes the fish.
        Finger.Press(Camera.main.WorldToScreenPoint(Model(fish).position), true); Play.Frames(0.1f);
        Assert.False(EffectControl.S.Knife.IsDraw || Play.Field<GameObject>(EffectControl.S.Knife.Nood, "m_Particle").activeSelf);
        Finger.Release();
        Swipe(fish, Vector3.up, 2f, true);
        Assert.Equal(coins, Play.Coins);
        Assert.Contains(fish, FishMgr.S.Fishs);
    }

    [Fact]
    public void FishBoxesAndBirdsComeOnTheConstTablesTimers()
    {
        using var plain = new Plain();
        // InitCreater starts the spawners that Plain left stopped. Over 121 s at 30 frames per
        // second, each entity is classified when first seen: single fish, group fish or other.
        FishMgr.S.InitCreater();
        var seen = new Dictionary<EntityBase, int>();   // 0 single fish, 1 group fish, -1 other
        for (int frame = 0; frame < 121 * 30; frame++)
        {
            FrameDriver.Step(1f / 30f);
            foreach (var e in Entities.OfType<EntityInWater>().Where(e => !seen.ContainsKey(e)))
                seen[e] = e is Fish f && !(f is BossFish) ? (Play.Field<bool>(f, "m_IsGroup") ? 1 : 0) : -1;
        }
        Assert.InRange(seen.Values.Count(v => v == 0), 57, 64);   // one every 2 s, ±5 %
        Assert.Equal(100, seen.Values.Count(v => v == 1));        // 50 every 45 s
        var boxes = seen.Keys.OfType<Box>().Select(b => Play.Field<Box.BoxTmpData>(b, "m_Data").type).ToList();
        Assert.InRange(boxes.Count(t => t == BoxTypeEnum.Coin), 2, 3);
        // The first set is the superset, so both gem and equipment boxes must appear at least
        // once.
        Assert.Subset(boxes.ToHashSet(), new HashSet<BoxTypeEnum> { BoxTypeEnum.Gem, BoxTypeEnum.Equipment });
        Assert.InRange(seen.Keys.OfType<Bird>().Count(), 2, 4);
    }

    [Fact]
    public void FishAreDrawnByTheMapsRates()
    {
        var map = FishMgr.S.CurMapData;
        // With 2000 draws, count / 20 gives each fish's share in percent. Each share must lie
        // within 4 points of the map rate.
        var drawn = Enumerable.Range(0, 2000).Select(i => FishMgr.S.RandomFishId(0)).ToList();
        for (int i = 0; i < map.FishIDs.Count; i++)
            Assert.InRange(drawn.Count(id => id == map.FishIDs[i]) / 20f, map.FishRates[i] - 4, map.FishRates[i] + 4);
        // A rarer-fish skill of 20 moves that share from the first fish to the second.
        drawn = Enumerable.Range(0, 2000).Select(i => FishMgr.S.RandomFishId(20)).ToList();
        // With a rarer-fish value of 20, the second fish's share must rise by 16 to 24 points.
        Assert.InRange(drawn.Count(id => id == map.FishIDs[1]) / 20f, map.FishRates[1] + 16, map.FishRates[1] + 24);
    }

    [Fact]
    public void AKnownFishAddsNoStarAndACriticalCatchPaysDouble()
    {
        using var plain = new Plain();
        // The first catch makes fish 2 known. The next one pays 25 and adds no star. With skill
        // 1039 at 100, the third pays double, 50, and its popup shows "$ 50".
        Swipe(NewFish(2), Vector3.up);
        int stars = Icons("m_StarItems"), caught = Play.Data.fishData.GetFishMap()[2].catchNum;
        var coins = Play.Coins;
        Swipe(NewFish(2), Vector3.up); Assert.Equal(coins + 25, Play.Coins);
        Assert.True(Play.Data.fishData.GetFishMap()[2].catchNum == caught + 1 && Icons("m_StarItems") == stars);
        plain.Set(1039, 100);
        Swipe(NewFish(2), Vector3.up); Assert.Equal(coins + 25 + 50, Play.Coins);
        Assert.Equal("$ 50", LastText<ScoreTextHandler>().text);
    }

    [Fact]
    public void ABossHitCriticallyShowsRedAndOneLeftAliveEscapesAtItsEnd()
    {
        using var plain = new Plain();
        using var missed = new Count(EventID.OnBossMiss);
        // With skill 1041 at 100, the stroke hits critically: the popup shows 200 in red, with
        // green 0, and the bar drops to 0.8. Six seconds later the boss has escaped: one
        // OnBossMiss, no coins paid, and the boss state, lightning and water colour are back to
        // normal.
        plain.Set(1041, 100);
        var coins = Play.Coins;
        var boss = Spawn<BossFish>(() => FishMgr.S.CreateBossFish(Vector3.zero, new Vector3(0, -2.5f, 0)));
        Swipe(boss, Vector3.right, 3f);
        Assert.True(LastText<HurtTextHandler>().text == "200" && LastText<HurtTextHandler>().color.g == 0f);
        Assert.Equal(0.8f, Hp(boss), 3);
        Play.Frames(6f);
        Assert.Equal(1, missed.n);
        Assert.False(Entities.Contains(boss) || FishMgr.S.IsBossing || Lightning);
        Assert.Equal(coins, Play.Coins);
        Assert.Equal(MapWater.g, Water.g, 3);
    }
}
