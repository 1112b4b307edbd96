using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using Xunit;

public class CurrencyTests
{
    [Fact]
    public void BigIntegerArithmeticIsExactAndReadsBack()
    {
        var big = new BigInteger("123456789012345678901234567890");
        Assert.Equal("123456789012345678901234567891", (big + 1).ToString());
        Assert.Equal("246913578024691357802469135780", (2 * big).ToString());
        Assert.Equal("41152263004115226300411522630", (big / 3).ToString());
        Assert.Equal("-3", (new BigInteger(-7) / 2).ToString());
        Assert.Equal(big.ToString(), new BigInteger(big.ToString()).ToString());

        // Paying more than is held: the sum goes negative, and the text still parses.
        BigInteger coins = 100000000000000L;
        BigInteger left = coins - new BigInteger("100000000000100") + -new BigInteger(150);
        Assert.True(left < 0);
        Assert.False(left > 0);
        Assert.True(left <= -250);
        Assert.True(left >= -250);
        Assert.True(coins * 2 / 4 > left);
        Assert.Equal(-250, int.Parse(left.ToString()));
        Assert.Equal(-250f, float.Parse(left.ToString()));
    }

    [Fact]
    public void ShortFormKeepsTwoDecimalsAndTheUnit()
    {
        Assert.Equal("999", BigIntToShortHelper.BigToShortString(999));
        Assert.Equal("1.2K", BigIntToShortHelper.BigToShortString(1200));
        Assert.Equal("1.99K", new BigInteger(1999).BigToShortString());
        Assert.Equal("-3.45M", BigIntToShortHelper.BigToShortString(-3450000));
        Assert.Equal("12.34B", new BigInteger("12345678901").BigToShortString());
        Assert.Equal("1T", new BigInteger("1000000000000").BigToShortString());
        Assert.Equal("1aa", new BigInteger("1" + new string('0', 15)).BigToShortString());
        Assert.Equal("1ba", new BigInteger("1" + new string('0', 93)).BigToShortString());
        Assert.Equal("3.45\nM", BigIntToShortHelper.BigToShortString(3450000, BigIntToShortHelper.ShortType.ShortLine, "\n"));
    }
}

public class EventTests
{
    [Fact]
    public void SendReachesTheHandlersOfItsKeyUntilTheyUnregister()
    {
        var events = new EventSystem();
        var got = new List<string>();
        OnEvent a = (key, param) => got.Add("a" + key + param[0]);
        OnEvent b = null;
        b = (key, param) =>
        {
            got.Add("b" + param[0]);
            events.UnRegister(key, b);
        };
        events.Register(EngineEventID.OnPanelUpdate, a);
        events.Register((int)EngineEventID.OnPanelUpdate, b);
        events.Register(EngineEventID.OnApplicationFocusChange, a);

        Assert.True(events.Send(EngineEventID.OnPanelUpdate, "x"));
        events.UnRegister(EngineEventID.OnPanelUpdate, a);
        Assert.False(events.Send((int)EngineEventID.OnPanelUpdate, "y"));
        Assert.Equal(new[] { "a10002x", "bx" }, got);
    }
}

[Collection("Game")]
public class TimerTests
{
    [Fact]
    public void TimerTicksItsRepeatCountAndStopsOnCancel()
    {
        var repeated = new List<int>();
        var forever = new List<int>();
        bool cancelledFired = false;
        Timer.S.Post2Really(repeated.Add, 1f, 3);
        int foreverId = 0;
        foreverId = Timer.S.Post2Scale(tick =>
        {
            forever.Add(tick);
            if (tick == 2) Timer.S.Cancel(foreverId);
        }, 0.5f, -1);
        Timer.S.Cancel(Timer.S.Post2Scale(tick => cancelledFired = true, 1f));

        for (int i = 0; i < 10; i++) FrameDriver.Step(0.5f);

        Assert.Equal(new[] { 1, 2, 3 }, repeated);
        Assert.Equal(new[] { 1, 2 }, forever);
        Assert.False(cancelledFired);
    }
}
