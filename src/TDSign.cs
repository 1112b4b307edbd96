/*
 * Holds one row of the sign-in table, plus SignReward. Reset splits reward on ';' into entries and
 * splits each entry on ':' into an id and an amount. It pairs entry i with the i-th ';' piece of
 * rewardIcon. SignReward.GetReward switches on the reward id to add gems, open the equipment box
 * panel with a piece generated for a rarity, draw a random crew, or start a spin bonus.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
	public class TDSign
	{
        /// <summary>
        /// Null until Reset finds a non-empty reward string.
        /// </summary>
        private List<SignReward> m_rewards = null;

        public List<SignReward> Rewards
        {
            get { return m_rewards; }
        }

    	/// <summary>
    	/// 游戏使用时应手动调用此函数以保证数据被解析至可用
    	/// </summary>
    	public void Reset()
		{
			ExtractReward();
		}

        /// <summary>
        /// Worked case: a reward of "1:50;3:1" with icons "a;b" gives two rewards, (1, 50, "a") and
        /// (3, 1, "b").
        /// </summary>
        void ExtractReward()
        {
            if (string.IsNullOrEmpty(reward))
            {
                return;
            }

            var rewardStrs = Helper.String2ListString(reward, ";");
            var iconStrs = Helper.String2ListString(rewardIcon, ";");

            // A fresh list on each call, so running Reset again replaces the rewards rather than
            // adding to them.
            m_rewards = new List<SignReward>();
            m_rewards.Clear();
            for (int i = 0; i < rewardStrs.Count; i++)
            {
                var currentReward = Helper.String2ListInt(rewardStrs[i], ":");
                // An entry with fewer than two ints is skipped, and any values after the second
                // are ignored.
                if (currentReward != null && currentReward.Count >= 2)
                {
                    SignReward signReward = new SignReward();
                    signReward.rewardId = currentReward[0];
                    signReward.rewardNum = currentReward[1];
                    // The icon is picked by the entry's position in the reward string, not by how
                    // many rewards were kept, so a skipped entry does not shift later icons.
                    signReward.rewardIcon = iconStrs[i];
                    m_rewards.Add(signReward);
                }
            }
        }

		#region define members
		/// <summary>
		/// Raw row values; the id starts at 0 when its column is missing.
		/// </summary>
		private EInt m_Id = 0;
		private string m_Bgcolor;
		private string m_Bottomcolor;
		private string m_Reward;
		private string m_RewardIcon;
		#endregion

		#region define accessors
		public int id 
		{
			get
			{
				return m_Id;
			}
		}

		public string bgcolor
		{
			get
			{
				return m_Bgcolor;
			}
		}

		public string bottomcolor
		{
			get
			{
				return m_Bottomcolor;
			}
		}

		public string reward
		{
			get
			{
				return m_Reward;
			}
		}

		public string rewardIcon
		{
			get
			{
				return m_RewardIcon;
			}
		}
		#endregion

		#region define read from file
		/// <summary>
		/// Reads each reported column until MoreFieldOnRow returns -1, mapping its file position
		/// through filedIndex.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int fieldIdx = -1;
			while ((fieldIdx = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[fieldIdx])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_Bgcolor = dataR.ReadString();
						break;
					case 2:
						m_Bottomcolor = dataR.ReadString();
						break;
					case 3:
						m_Reward = dataR.ReadString();
						break;
					case 4:
						m_RewardIcon = dataR.ReadString();
						break;
			default:
				break;
				}
			}
		}
        /// <summary>
        /// Header names to ReadRow case numbers; keep the two in step.
        /// </summary>
        public static Dictionary<string, int> GetFieldHeadIndex()
        {
            Dictionary < string, int> dict = new Dictionary<string, int>(5)
            {
					{"Id", 0},
					{"Bgcolor", 1},
					{"Bottomcolor", 2},
					{"Reward", 3},
					{"RewardIcon", 4},
			};
            return dict;
        }
		#endregion
	}

    /// <summary>
    /// 签到奖励信息
    /// </summary>
    public class SignReward
    {
        /// <summary>
        /// Read as the gem count for Diamond and as the bonus rate for LotoDoubleCatch; the box and
        /// crew cases do not read it.
        /// </summary>
        public int rewardNum;
        public string rewardIcon;
        /// <summary>
        /// Compared with the SignRewardType values in GetReward.
        /// </summary>
        public int rewardId;

        /// <summary>
        /// A rewardId that matches no case does nothing.
        /// </summary>
        public void GetReward()
        {
            switch (rewardId)
            {
                case (int)SignRewardType.Diamond:
                    PlayerInfoMgr.AddGems(rewardNum);
                    break;
                case (int)SignRewardType.CommonBox:
                    // Each box case generates a piece for one FishType rarity and passes it to the
                    // opened panel; only the rarity differs between the four box cases.
                    UIMgr.S.OpenPanel(UIID.EquipBoxPanel, GameData.data.equipData.GenRewardPiece((int)FishType.COMMON));
                    break;
                case (int)SignRewardType.RareBox:
                    UIMgr.S.OpenPanel(UIID.EquipBoxPanel, GameData.data.equipData.GenRewardPiece((int)FishType.RARE));
                    break;
                case (int)SignRewardType.EpicBox:
                    UIMgr.S.OpenPanel(UIID.EquipBoxPanel, GameData.data.equipData.GenRewardPiece((int)FishType.EPIC));  
                    break;
                case (int)SignRewardType.BossBox:
                    UIMgr.S.OpenPanel(UIID.EquipBoxPanel, GameData.data.equipData.GenRewardPiece((int)FishType.BOSS));
                    break;
                case (int)SignRewardType.LotoCrew:
                    CrewMgr.S.GetRandomCrew();
                    break;
                case (int)SignRewardType.LotoDoubleCatch:
                    // Stores the rate, then an end time of now plus SPIN_BONUS_TIME seconds from
                    // the const table. Only then does it start the timer and send OnWheelFinished
                    // with the rate.
                    GameData.data.SetSpinBonusRate(rewardNum);
                    GameData.data.SetSpinBonusEndTime(GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(),TDConstTable.QueryInt(ConstType.SPIN_BONUS_TIME)));
                    SkillMgr.S.StartSpinBonusTimer();
                    EventSystem.S.Send(EventID.OnWheelFinished, rewardNum);
                    break;
            }
        }
    }

}
