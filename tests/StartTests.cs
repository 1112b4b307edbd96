/*
 * Checks the state after start-up: ApplicationMgr sits under the [App] object, its init and
 * start-gaming lines were logged, the world, gaming and info panels are open, and the logo panel
 * is gone. The info panel shows coins in short-line form after a dollar sign, and gems as the
 * plain number.
 */
using System;
using System.Diagnostics;
using System.IO;
using Ixberex;
using LitJson;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class StartTests
{
    readonly GameFixture m_Game;
    public StartTests(GameFixture game) { m_Game = game; }

    [Fact]
    public void TheStartReachesTheFirstScreenWithTheSavesMoney()
    {
        var app = GameObject.Find("[App]");
        Assert.Same(app.transform, ApplicationMgr.S.transform.parent);
        Assert.True(m_Game.Logged("Init[ApplicationMgr]"));
        Assert.True(m_Game.Logged("[Analytics stand-in] StartGaming"));

        Assert.NotNull(Play.Panel<WorldUIPanel>(UIID.WorldUIPanel));
        Assert.NotNull(Play.Panel<GamingPanel>(UIID.GamingPanel));
        Assert.Null(UIMgr.S.FindPanel(UIID.LogoPanel));
        var info = Play.Panel<GameInfoPanel>(UIID.GameInfoPanel);
        PlayerInfoMgr.AddCoins(1200);
        PlayerInfoMgr.AddGems(3);
        Assert.Equal("$" + BigIntToShortHelper.BigToShortString(Play.Coins, BigIntToShortHelper.ShortType.ShortLine), Play.Field<Text>(info, "m_TxtCoins").text);
        Assert.Equal(Play.Gems.ToString(), Play.Field<Text>(info, "m_TxtGems").text);
    }
}
