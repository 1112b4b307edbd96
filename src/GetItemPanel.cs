/*
 * Lists the rewards passed in args[0] as pooled item rows under m_ItemRoot and pays them in order.
 * m_RewardIndex keeps the place between calls of CheckReward. Paying stops after a box reward, and
 * a later CheckReward goes on from there. The rows go back to the pool on each opening and before
 * the panel is destroyed.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the rewards of a sign-in day or a wheel spin and pays them in order. A box reward
    /// opens the equipment box panel, which calls CheckReward when it closes, and the rest follow.
    /// </summary>
    public class GetItemPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Transform m_ItemRoot;
        [SerializeField]
        private Button m_BtnClose;

        private List<SignReward> m_Rewards;
        private int m_RewardIndex;
        private ResLoader m_Loader;
        private List<GameObject> m_Items = new List<GameObject>();

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Loader = ResLoader.Allocate("GetItemPanel");
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_Rewards = args[0] as List<SignReward>;
            // The title comes from the third argument, and args[1] is not read here.
            m_TitleText.text = args.Length > 2 ? args[2].ToString() : "";
            // Rows from an earlier opening go back to the pool first, so they do not pile up.
            RecycleItems();
            foreach (SignReward reward in m_Rewards)
            {
                GameObject item = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("RewardItemPrefeb");
                item.transform.SetParent(m_ItemRoot);
                item.transform.Find("Icon").GetComponent<Image>().sprite = GameExtensions.FindSprite(m_Loader, "GameSpritesData", reward.rewardIcon);
                item.transform.Find("Num").GetComponent<Text>().text = string.Format("X{0}", reward.rewardNum);
                m_Items.Add(item);
            }
            // The index is reset so a new list is paid from its start.
            m_RewardIndex = 0;
            CheckReward();
        }

        /// <summary>
        /// Pays the rewards not paid yet, stopping after one that opens a box.
        /// </summary>
        public void CheckReward()
        {
            while (m_Rewards != null && m_RewardIndex < m_Rewards.Count)
            {
                // The index moves on before GetReward, so a resumed call never pays the same
                // reward twice, not even the box it stopped on.
                SignReward reward = m_Rewards[m_RewardIndex++];
                reward.GetReward();
                // Reward ids 2 to 5 are the box kinds. For example, with [Diamond, RareBox,
                // LotoCrew] the first call pays Diamond and RareBox and stops at index 2. The next
                // call pays LotoCrew.
                if (reward.rewardId >= (int)SignRewardType.CommonBox && reward.rewardId <= (int)SignRewardType.BossBox)
                {
                    return;
                }
            }
        }

        private void RecycleItems()
        {
            m_Items.ForEach(p => TMonoSingleton<GameObjectPoolMgr>.S.Recycle(p));
            m_Items.Clear();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // After the hide animation the panel closes itself.
            CloseSelfPanel();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            RecycleItems();
            m_BtnClose.onClick.RemoveAllListeners();
        }
    }
}
