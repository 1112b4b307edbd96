using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The logo shown while the game starts; the game closes it once it is running.
    /// </summary>
    public class LogoPanel : AbstractPanel
    {
    }
}
