/*
 * Coin box group: shows the box amount as a dollar figure and adds that many coins before the base
 * removes the box. This happens on claim, and also on close when the box was not claimed yet.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationBoxGroup : MotivationBoxBase
    {
        [SerializeField] Button m_BtnClose = null;
        [SerializeField] Image m_ImgAd = null;

        public override void OnOpen(BoxDataRecorder data, GameObject obj)
        {
            base.OnOpen(data, obj);
        }

        public override void OnClose()
        {
            // Closing while this group is active claims the coins not claimed yet, so dismissing
            // the panel still grants them. This must run before base.OnClose clears m_Data.
            if (gameObject.activeSelf && m_Data != null)
                OnClaim();

            base.OnClose();
            m_ImgAd.gameObject.SetActive(false);
            if(m_TxtBtn != null)
                m_TxtBtn.alignment = TextAnchor.MiddleCenter;
        }

        protected override void SetInfo()
        {
            txtType.text = TDLanguageTable.Get("Coins_Des");
            m_TxtBtn.alignment = TextAnchor.MiddleCenter;
            m_ImgAd.gameObject.SetActive(false);
            txtName.text = TDLanguageTable.Get("Main_Des_02");
            // amount is a string turned into a BigInteger, so large values print in full; "1500"
            // shows as "$1500".
            txtVal.text = string.Format("${0}", new BigInteger(m_Data.amount));
            m_TxtBtn.text = TDLanguageTable.Get("Collect_1");
        }

        protected override void OnClaim()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "CoinBox");
            // Coins are granted before base.OnClaim clears m_Data, which this line still reads.
            PlayerInfoMgr.AddCoins(new BigInteger(m_Data.amount));
            base.OnClaim();
        }
    }
}
