using Ixberex;
namespace SydaTia.Game
{
    /// <summary>
    /// Base handler for one kind of upgrade row. Subclasses add the purchase logic after the click
    /// sound.
    /// </summary>
    public class UpgradeHandler
    {
        protected TDUpgradeKey m_Conf;

        public TDUpgradeKey itemConf
        {
            get { return m_Conf; }
        }

        public void SetConf(TDUpgradeKey conf)
        {
            m_Conf = conf;
        }

        /// <summary>
        /// 点击某一行的按钮
        /// </summary>
        public virtual void OnUpgradeClick(int index)
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
        }
        /// <summary>
        /// 点击某一行的角色Icon
        /// </summary>
        public virtual void OnIconClick(int index)
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
        }
    }
}
