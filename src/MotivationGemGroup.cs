/*
 * Gem box group whose reward comes through a rewarded ad. Claiming shows the ad with the box
 * amount as reward ID. Only an ad that is shown and rewarded adds those gems and removes the box.
 * The close button instead removes the box through the base claim and grants no gems.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class MotivationGemGroup : MotivationBoxBase
    {
        public Image imgIcon;
        [SerializeField] Button m_BtnClose = null;
        [SerializeField] Image m_ImgAd = null;
        
        public override void OnOpen(BoxDataRecorder data, GameObject obj)
        {
            m_BtnClose.onClick.AddListener(ExtraClose);
            base.OnOpen(data, obj);
        }

        /// <summary>
        /// Calls the base claim directly, skipping this class's ad override.
        /// </summary>
        void ExtraClose()
        {
            base.OnClaim();
        }

        public override void OnClose()
        {
            if (gameObject.activeSelf)
                m_BtnClose.onClick.RemoveListener(ExtraClose);

            base.OnClose();
            m_ImgAd.gameObject.SetActive(false);
            if (m_TxtBtn != null)
                m_TxtBtn.alignment = TextAnchor.MiddleCenter;
        }

        protected override void SetInfo()
        {
            txtType.text = TDLanguageTable.Get("Gems");
            // Lower alignment goes with the ad image shown here; OnClose restores centre
            // alignment.
            m_TxtBtn.alignment = TextAnchor.LowerCenter;
            m_ImgAd.gameObject.SetActive(true);
            txtName.text = string.Empty;
            txtVal.text = TDLanguageTable.Get("Main_Des_01");
            m_TxtBtn.text = TDLanguageTable.Get("Free_Des");
        }

		protected override void OnClaim()
		{
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "GemBox");
            AdDisplayer.Builder()
			.SetOnAdShowResultCallback(OnAdFinishedEvent)
			.SetRewardID(m_Data.amount)
			.SetForceShow(true)
			.SetPlacementID("ShopReward")
			.Show("MotivationBox");
        }

        void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // When the ad is not shown or not rewarded, the box and the claim listener stay, so
            // the player can try again.
            if (isShowSuccess && isRewardSuccess)
            {
                PlayerInfoMgr.AddGems(new BigInteger(rewardID));
                base.OnClaim();
            }
        }
    }
}
