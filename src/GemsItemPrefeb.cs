/*
 * One gem purchase offer: it shows the store price, a localized title for its slot and the item
 * amount. A click hands the purchase to PurchaseMgr.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class GemsItemPrefeb : MonoBehaviour {
        [SerializeField] Text m_TitleText;
        [SerializeField] Text m_PriceText;
        [SerializeField] Text m_NumText;
        [SerializeField] Image m_Icon;
        [SerializeField] Button m_BuyButton;

        TDPurchase m_Data;

        int m_Index;

        // Use this for initialization
        void Start() {
            m_BuyButton.onClick.AddListener(OnClickBuy);
        }

        void OnDestroy() {
            m_BuyButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Slots with no purchase row do nothing when clicked.
        /// </summary>
        void OnClickBuy() {
            if (m_Data == null) {
                return;
            }
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Data);
        }

        public void SetData(TDPurchase data,int index) {
            m_Data = data;
            m_Index = index;
            UpdateUI();
        }

        void UpdateUI() {
            if (m_Data == null) {
                return;
            }
            m_PriceText.text = PurchaseModule.S.GetPriceText(m_Data);
            // Slot index 0 reads "Gems_1".
            m_TitleText.text =  TDLanguageTable.Get(string.Format("Gems_{0}", m_Index + 1));
            m_NumText.text = m_Data.itemNum.ToString();

            // The buy button is only switched on here for recommended offers. Otherwise its active
            // state is left as it was.
            if (m_Data.GetPurchaseState() == PurchaseState.RECOMMAND) {
                m_BuyButton.gameObject.SetActive(true);
            }
        }
    }
}
