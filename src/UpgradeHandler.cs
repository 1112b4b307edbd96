/*
 * Base of the row handlers. It holds the row's TDUpgradeItem, set by SetConf and read through
 * itemConf, and its click methods only play the default click sound, which the handlers here call
 * before their own work.
 */
using Ixberex;
namespace SydaTia.Game
{
    public class UpgradeHandler
    {
        protected TDUpgradeItem m_Conf;

        public TDUpgradeItem itemConf
        {
            get { return m_Conf; }
        }

        public void SetConf(TDUpgradeItem conf)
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
