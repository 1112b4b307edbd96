/*
 * Shows the coins earned while the player was away and pays them out, either once or doubled
 * through a rewarded ad. OnPanelOpen turns the away time from its first argument into a capped
 * reward stored in m_RewardNum, which both claim paths read. Update reveals the double button only
 * once the "Reward0" ad reports ready. A plain claim adds the coins and hides. The double path
 * pays twice only when the ad was both shown and rewarded. The mask opened in OnOpen closes when
 * the hide animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class OfflinePanel : AbstractAnimPanel 
	{

        [SerializeField]
        private Text m_RewardText = null;
        [SerializeField]
        private Button m_GetReward = null;

        [SerializeField]
        private Text m_TimeText = null;
        [SerializeField]
        private Button m_DoubleReward = null;

        private BigInteger m_RewardNum;

		#region life cycle
		protected override void OnUIInit()
		{
			base.OnUIInit();

            m_GetReward.onClick.AddListener(OnClickGet);
            m_DoubleReward.onClick.AddListener(OnClickDouble);
		}

        protected override void OnOpen()
        {
            base.OnOpen();

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            // Hidden on every open; Update turns it back on once an ad is ready.
            m_DoubleReward.gameObject.SetActive(false);
        }

		protected override void OnPanelOpen (params object[] args)
		{
			base.OnPanelOpen(args);

            int timeDelta = 0;
            // With no arguments the away time stays 0, giving a zero reward.
            if (args != null && args.Length > 0)
            {
                timeDelta = (int)args[0];
            }
           
            float time = timeDelta / 60f;

            // The cap, shown in hours, is 3 plus the value of skill 1001.
            float maxHour = 3 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1001).ToString());

            time = Mathf.Clamp(time, 0, maxHour);

            // Written back so the reward uses the capped time, e.g. 300 becomes 5.0, is clamped to
            // 3 when skill 1001 adds nothing, and returns as 180.
            timeDelta = (int)(time * 60f);

            // The rate starts at 100 and adds skills 1002 and 1035; dividing and multiplying by
            // 100 keeps that scale, and the int cast below drops any fraction.
            float rate = 100 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1002).ToString()) 
                + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1035).ToString());
            rate = rate / 100f;
            rate *= 100;

            // Reward is rate times capped time times the value of the most valuable fish, e.g.
            // rate 100 and time 180 give 18000 times that fish value.
            m_RewardNum = (BigInteger)((int)rate * timeDelta) * TDFishTable.GetData(TMonoSingleton<FishMgr>.S.GetMostValuableFishId()).FishVal;

            m_TimeText.text = string.Format("You were away for over <color=#ff0000ff>{0:N1} / {1} h</color>", time, maxHour);

            m_RewardText.text = string.Format("{0}", BigIntToShortHelper.BigToShortString(m_RewardNum));
        }

        private void Update()
        {
            // Polls only while the button is hidden, so the check stops once it is shown.
            if (!m_DoubleReward.gameObject.activeSelf)
            {
                var ad = TSingleton<AdsMgr>.S.GetAdInterface("Reward0");
                if (ad.isAdReady)
                {
                    m_DoubleReward.gameObject.SetActive(true);
                }
            }
        }

        protected override void BeforDestroy()
		{
			base.BeforDestroy();

            m_GetReward.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();
        }
		#endregion

        private void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        private void GetReward(BigInteger num)
        {
            PlayerInfoMgr.AddCoins(num);
        }

        private void OnClickGet()
        {
            GetReward(m_RewardNum);
            OnClickClose();
        }

        private void OnClickDouble()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "Double_Offline");

            AdDisplayer.Builder()
            .SetOnAdShowResultCallback(OnAdFinishedEvent)
            .SetForceShow(true)
            .SetPlacementID("ShopReward")
            .Show("OfflinePanel");
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // If the ad failed or gave no reward, nothing is paid and the panel stays open.
            if (isShowSuccess && isRewardSuccess)
            {
                GetReward(m_RewardNum * 2);

                OnClickClose();
            }
        }
    }
}
