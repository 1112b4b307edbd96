/*
 * Special gem offer chosen once per day. On a new day it draws a random purchase id and saves it
 * in PlayerPrefs. Other starts reload the saved id, defaulting to 9. The button shows the gem
 * amount and the store price.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class SpecialOfferItem : BaseBonusItem {

        [SerializeField] Button m_BuyBtn;
        [SerializeField] Text m_PriceText;
        [SerializeField] Text m_GemText;

        TDPurchase m_Data;

        public override void OnInit() {
            
            m_BuyBtn.onClick.AddListener(OnClickBuy);
            // Relies on BonusPanel calling IsNewDay before OnInit. If m_Data is still null, the
            // texts are left as they are.
            UpdateUI();
        }
        public override void IsNewDay(bool isnewDay) {
            if (isnewDay) {
                RandomNewBox();
            } else {
                LoadBox();
            }
        }

        public override void BeforeDestroy() {
            m_BuyBtn.onClick.RemoveAllListeners();
        }

        void RandomNewBox() {
            int id = RandomHelper.Range(8, 11);
            m_Data = TDPurchaseTable.GetData(string.Format("p{0}", id));
            // LoadBox reads this back until the next new day.
            PlayerPrefs.SetInt("specialoffer368653", id);
        }

        void LoadBox() {
            int id = PlayerPrefs.GetInt("specialoffer368653", 9);
            m_Data =  TDPurchaseTable.GetData(string.Format("p{0}", id) );
        }

        void UpdateUI() {
            if (m_Data == null) {
                return;
            }
            m_GemText.text = string.Format("+{0}", m_Data.itemNum);
            m_PriceText.text = PurchaseModule.S.GetPriceText(m_Data);
        }

        void OnClickBuy() {
            if (m_Data == null) {
                return;
            }
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Data);
        }
    }
}
