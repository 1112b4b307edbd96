using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Game entry point, run by the app manager once the app is set up.
    /// </summary>
    public class GameMgr : TSingleton<GameMgr>
    {
        public void InitGameMgr()
        {
            Log.i("GameMgr.InitGameMgr");
        }
    }
}
