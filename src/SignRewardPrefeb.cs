/*
 * One day's tile in the sign-in panel: it draws the day's rewards, marks the tile as past, current
 * or future, and claims the sign-in when pressed. SignPanel passes in the panel through Init and
 * the day's row through SetData, which redraws the tile. A claim marks the day signed, disables
 * the button, hides the panel and opens the item panel with the day's rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 签到奖励
    /// </summary>
	public class SignRewardPrefeb : MonoBehaviour 
    {
        [SerializeField]
        private Image m_BgImage = null;
        [SerializeField]
        private Image m_BottomImage = null;
        [SerializeField]
        private Text m_DayText = null;
        [SerializeField]
        private Button m_GetButton = null;
        [SerializeField]
        private Image m_MaskImage = null;
        [SerializeField]
        private SpriteRenderer m_CatImage = null;

        [SerializeField]
        private Image[] m_RewardImage = null;
        [SerializeField]
        private Text[] m_RewardText = null;

        private TDSign m_Data = null;
        private ResLoader m_Loader = null;
        private AbstractAnimPanel m_Panel = null;

        public Button BgButton { get { return m_GetButton; } }

        private void Start()
        {
            m_GetButton.onClick.AddListener(OnClickGet);
        }

        private void OnClickGet()
        {
            // No row has been set yet, so there is nothing to claim.
            if (m_Data == null)
            {
                return;
            }

            TSingleton<SignSystem>.S.weekSignState.Sign();
            m_GetButton.interactable = false;
            m_Panel.HideSelfWithAnim();

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SignDay", m_Data.id.ToString());

            // The item panel gets the reward list, the number 1 and a title such as "Day 3".
            object[] param = new object[3]{ m_Data.Rewards, 1, string.Format("Day {0}", m_Data.id)};

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetItemPanel, param);
        }

        public void Init(SignPanel panel)
        {
            m_Panel = panel;
        }

        public void SetData(ResLoader loader, TDSign data)
        {
            m_Loader = loader;
            m_Data = data;

            UpdateUI();
        }

        private void UpdateUI()
        {
            if (m_Data == null)
            {
                return;
            }


            // Index is the slot of the day in progress: the claimable one, or the one after the
            // last claimed day.
            int index = 0;
            if (TSingleton<SignSystem>.S.weekSignState.isSignAble)
            {
                index = TSingleton<SignSystem>.S.weekSignState.signAbleIndex;
            }
            else
            {
                index = TSingleton<SignSystem>.S.weekSignState.lastSignIndex + 1;
            }

            m_DayText.text = string.Format("Day{0}", m_Data.id);
            m_BgImage.color = m_Data.bgcolor.HexToColor();
            m_BottomImage.color = m_Data.bottomcolor.HexToColor();

            List<SignReward> list = m_Data.Rewards;


            // Assumes the reward list and the text array have at least as many entries as the
            // image array.
            for (int i = 0; i < m_RewardImage.Length; ++i)
            {
                SignReward reward = list[i];
                m_RewardText[i].text = string.Format("X{0}", reward.rewardNum);
                m_RewardText[i].color = m_BottomImage.color;
                m_RewardImage[i].sprite = GameExtensions.FindSprite(m_Loader, "GameSpritesData", reward.rewardIcon);
            }

            // A tile's slot is id - 1, and the cat shows on days before index; e.g. lastSignIndex
            // 1 with nothing claimable gives index 2, so Day 1 and Day 2 show it.
            m_CatImage.gameObject.SetActive(m_Data.id - 1 < index);

            // Mask alpha: the current day is clear if claimable, else 0.3; past days are 0.7;
            // later days are 0.3.
            if (m_Data.id - 1 == index)
            {
                if (TSingleton<SignSystem>.S.weekSignState.isSignAble)
                {
                    m_MaskImage.color = new Color(0f, 0f, 0f, 0f);
                }
                else
                {
                    m_MaskImage.color = new Color(0f, 0f, 0f, 0.3f);
                }
            }
            else if (m_Data.id - 1 < index)
            {
                m_MaskImage.color = new Color(0f, 0f, 0f, 0.7f);
            }
            else
            {
                m_MaskImage.color = new Color(0f, 0f, 0f, 0.3f);
            }
        }
	}
}
