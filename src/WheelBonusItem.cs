/*
 * Runs the spin-wheel bonus. It builds the reward segments around the wheel and lets the player
 * spin for free while a saved free-spin count lasts, or after a rewarded ad otherwise. When the
 * wheel stops, it hands the won reward to an item panel. The free-spin count is kept in
 * PlayerPrefs and reloaded when a purchase succeeds. StartWheel records the won table id in
 * m_LastRewardId, which WheelComplete reads once and resets; SetPanel must be called before a spin
 * ends, because WheelComplete hides that panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;
using System;

namespace SydaTia.Game
{
    public class WheelBonusItem : BaseBonusItem
    {
        [SerializeField]
        private Button m_BtnWheel;

        [SerializeField]
        private GameObject m_WheelBg;

        [SerializeField]
        private Text m_WheelText;

        [SerializeField]
        private WheelNode m_NodePrefeb;

        [SerializeField]
        private Transform m_Needle;

        [SerializeField]
        private GameObject m_VideoGo;

        [SerializeField]
        private AnimationCurve m_WheelCurve;

        /// <summary>
        /// The segment count divides 360 with integer division, e.g. 4 gives 90 degrees and 7 gives
        /// 51.
        /// </summary>
        public int m_RewardCount = 4;

        /// <summary>
        /// Table id of the pending reward, or -1 when none is waiting.
        /// </summary>
        private int m_LastRewardId = -1;

        public int m_LeftSpinNum;

        private ResLoader m_Loader;

        private WheelPanel m_Panel;

        public override void OnInit()
        {
            m_Loader = ResLoader.Allocate("WheelPanel");
            TSingleton<EventSystem>.S.Register<SDKEventID>(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);
            m_BtnWheel.onClick.AddListener(OnClickWheel);
            // A first run with no saved value gets one free spin; OnPurchaseSuccess reads the same
            // key with a default of zero.
            m_LeftSpinNum = PlayerPrefs.GetInt("freespin368653", 1);
            InitWheel();
            UpdateUI();
            // Stays hidden until Update sees an ad ready or a free spin left.
            m_BtnWheel.gameObject.SetActive(false);
        }

        public void SetPanel(WheelPanel panel)
        {
            m_Panel = panel;
        }

        public override void OnOpen()
        {
            UpdateUI();
            m_BtnWheel.gameObject.SetActive(false);
        }

        private void Update()
        {
            // This only shows the button; OnOpen and StartWheel are what hide it.
            if(!m_BtnWheel.gameObject.activeSelf)
            {
                if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady || m_LeftSpinNum > 0)
                {
                    m_BtnWheel.gameObject.SetActive(true);
                }
            }
        }

        public override void BeforeDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister<SDKEventID>(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);
            m_BtnWheel.onClick.RemoveAllListeners();
        }

        private void InitWheel()
        {
            int delta = 360 / m_RewardCount;
            for(int i = 0; i < m_RewardCount; i++)
            {
                GameObject nodeGo = GameObject.Instantiate(m_NodePrefeb.gameObject, m_WheelBg.transform, false);
                nodeGo.transform.localPosition = Vector3.zero;
                nodeGo.transform.localScale = Vector3.one;
                // Segment i sits at delta × i degrees and shows spin entry i + 1, the same mapping
                // StartWheel uses to turn a result into a table id.
                nodeGo.transform.localRotation = Quaternion.Euler(0, 0, delta * i);
                nodeGo.GetComponent<WheelNode>().SetReward(m_Loader, TDSpinTable.GetData(i + 1));
            }
            // Moving the needle to the last sibling draws it above the new segments.
            m_Needle.SetAsLastSibling();
            // The template is hidden only after cloning, so the clones come out active.
            m_NodePrefeb.gameObject.SetActive(false);
        }

        private void UpdateUI()
        {
            RectTransform rect = m_WheelText.GetComponent<RectTransform>();
            if(m_LeftSpinNum <= 0)
            {
                // Ad mode narrows the label and insets it 80 from the left; free mode gives it 500
                // from the left edge.
                m_WheelText.GetComponent<RectTransform>().sizeDelta = new Vector2(103f, rect.sizeDelta.y);
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 80f, 410f);
                m_WheelText.text = "Watch Ad to Spin";
            }
            else
            {
                rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 500);
                m_WheelText.text = "Free To Spin";
            }

            m_VideoGo.SetActive(m_LeftSpinNum <= 0);
        }

        private void OnClickWheel()
        {
            if(m_LeftSpinNum <= 0)
            {
                AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).
                SetForceShow(true).SetPlacementID("ShopReward").Show("ShopPanel");
            }
            else
            {
                // The free spin is spent and saved before the wheel starts turning.
                m_LeftSpinNum--;
                PlayerPrefs.SetInt("freespin368653", m_LeftSpinNum);
                StartWheel();
            }
            // Re-enabled in WheelComplete, or when the ad gives no spin.
            m_BtnWheel.interactable = false;
            TSingleton<EventSystem>.S.Send(EventID.OnWheelClicked);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus",
            "Spin");
        }

        private void StartWheel()
        {
            m_BtnWheel.gameObject.SetActive(false);
            // rewardId is the zero-based segment picked by weight from a random value within the
            // total rate.
            int rewardId = TDSpinTable.CalcReward(RandomHelper.Range(0, TDSpinTable.SumRate()));
            int delta = 360 / m_RewardCount;
            // The target angle is 30 full turns minus the won segment's angle, which brings that
            // segment back to zero at the end, e.g. rewardId 2 with 90-degree segments gives 10800
            // − 180 = 10620 degrees.
            m_WheelBg.transform.DORotate(new Vector3(0f, 0f, 360 * 30 - rewardId * delta), 3.5f, RotateMode.FastBeyond360).OnComplete(WheelComplete).SetEase(Ease.InOutCubic);
        
            // Stored as a table id to match the i + 1 mapping in InitWheel.
            m_LastRewardId = rewardId + 1;
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if(isShowSuccess && isRewardSuccess)
            {
                // Ad spins do not use up the free-spin count.
                StartWheel();
            }
            else
            {
                // No spin follows, so the button is given back at once.
                m_BtnWheel.interactable = true;
            }
            UpdateUI();
        }

        private void OnPurchaseSuccess(int key, params object[] param)
        {
            m_LeftSpinNum = PlayerPrefs.GetInt("freespin368653", 0);
            UpdateUI();
        }

        private void WheelComplete()
        {
            m_BtnWheel.gameObject.SetActive(true);
            // This guard and the reset below hand out each won reward only once, even if
            // WheelComplete runs again.
            if(m_LastRewardId > 0)
            {
                TDSpin data = TDSpinTable.GetData(m_LastRewardId);
                List<SignReward> rewards = new List<SignReward>();
                rewards.Add(data.SignReward);
                m_Panel.HideSelfWithAnim();
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetItemPanel, rewards, 2, "Spin Award");
                m_LastRewardId = -1;
            }
            m_BtnWheel.interactable = true;
            UpdateUI();
        }
    }
}
