/*
 * Wraps the saved game data with static coin and gem accounting that refuses overdrafts and
 * broadcasts every change, plus a new-game reset. Creating an instance loads the data and turns on
 * auto-save, while the static members work on the shared m_Data.
 */
using Ixberex;
using LitJson;
using UnityEngine;

namespace SydaTia.Game
{
	public class PlayerInfoMgr : DataClassHandler<GameData>
	{
		public PlayerInfoMgr()
		{
            Load();
            EnableAutoSave();
		}

        public static BigInteger playerCoins { get { return m_Data.GetCoins(); } }
        public static BigInteger playerGems { get { return m_Data.GetGems(); } }

        public static EventSystem itemEventSystem = new EventSystem();
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        public static bool AddCoins(BigInteger count)
        {
            // Only a spend is checked: with 100 coins, -150 would leave -50, so MoneyNotEnough(0)
            // is sent and nothing changes, while -100 reaches exactly 0 and succeeds.
            if (count<0 && playerCoins + count < 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.MoneyNotEnough, 0);
                return false;
            }
            m_Data.AddGoldCount(count);
            // The event carries whether the amount was positive, so a zero amount sends false.
            TSingleton<EventSystem>.S.Send(EventID.OnCoinsAdd, count>0);
            return true;
        }

        public static bool AddGems(BigInteger count)
        {
            if (count<0 && playerGems + count < 0)
            {
                // Gems report 1 in MoneyNotEnough where coins report 0, and they also show a
                // floating message.
                TSingleton<EventSystem>.S.Send(EventID.MoneyNotEnough, 1);
                TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("NoGems"));
                return false;
            }
            m_Data.AddGemCount(count);
            TSingleton<EventSystem>.S.Send(EventID.OnGemAdd, count.ToString());
            return true;
        }

        public static void NewGame()
        {
            // Subtracting the full balance leaves exactly 0, which passes the overdraft check.
            PlayerInfoMgr.AddCoins(-m_Data.GetCoins());
            m_Data.coreData.ClearCore();
            m_Data.fishData.SendExpToPermanent();
            m_Data.nowLevel = 1;
            m_Data.SetDataDirty();
            // Switching with isNew true carries the reset into the boat move and the fish reset.
            TSingleton<LevelMgr>.S.SwitchLevel(true);
        }
    }
}
