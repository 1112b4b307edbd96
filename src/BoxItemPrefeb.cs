/*
 * One equipment box offer that shows its gem price. Buying spends the gems, opens the box panel
 * with reward pieces generated for this box id, and logs the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game {
    public class BoxItemPrefeb : MonoBehaviour {

        [SerializeField] Text m_PriceText;

        [SerializeField] Button m_BuyButton;

        TDEquipBox m_Data;

        public void Init() {
            m_BuyButton.onClick.AddListener(OnClickBuy);
        }

        public void Destroy() {
            m_BuyButton.onClick.RemoveAllListeners();
        }

        public void SetData(TDEquipBox data) {
            m_Data = data;
            UpdateUI();
        }

        void UpdateUI() {
            m_PriceText.text = m_Data.price.ToString();
        }

        void OnClickBuy() {
            // Nothing opens and nothing is logged unless AddGems returns true for the negative
            // amount.
            if (PlayerInfoMgr.AddGems(-m_Data.price)) {
                UIMgr.S.OpenPanel(UIID.EquipBoxPanel, GameData.data.equipData.GenRewardPiece(m_Data.id),1);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", string.Format("BuyBox_{0}", m_Data.id));
            }
        }
    }
}
