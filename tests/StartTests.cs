using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
    readonly GameFixture m_Game;
    public StartTests(GameFixture game) { m_Game = game; }

    [Fact]
    public void AppLoaderStartsTheAppManagerUnderAppAndReachesTheGame()
    {
        var app = GameObject.Find("[App]");
        Assert.NotNull(app);
        Assert.Same(app.transform, ApplicationMgr.S.transform.parent);
        Assert.True(m_Game.Logged("Init[ApplicationMgr]"));
        Assert.True(m_Game.Logged("GameMgr.InitGameMgr"));
    }
}
