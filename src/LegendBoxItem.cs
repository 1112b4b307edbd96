/*
 * Legend box offer that keeps one purchase row per day. On a new day it draws a random id and
 * saves it in PlayerPrefs. Any other start reloads the saved id, defaulting to 5.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class LegendBoxItem : BaseBonusItem {
        [SerializeField] Button m_BuyBtn;
        [SerializeField] Text m_PriceText;
        [SerializeField] Image m_IconImage;
        TDPurchase m_Data;
        ResLoader m_Loader;
        public override void OnInit() {
            m_BuyBtn.onClick.AddListener(OnClickBuy);
            m_Loader = ResLoader.Allocate("LegendBox");
            // UpdateUI reads m_Data, so IsNewDay must already have run. BonusPanel guarantees this
            // by calling it first.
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
            int id = RandomHelper.Range(5, 8);
            m_Data = TDPurchaseTable.GetData(string.Format("p{0}", id));
            // Saved so LoadBox returns the same offer for the rest of the day.
            PlayerPrefs.SetInt("lengendbox454", id);
        }

        void LoadBox() {
            int id = PlayerPrefs.GetInt("lengendbox454",5);
            // The id becomes the row name "p" plus the number, so 5 gives "p5".
            m_Data =  TDPurchaseTable.GetData(string.Format("p{0}", id) );
        }

        void UpdateUI() {
            m_PriceText.text = PurchaseModule.S.GetPriceText(m_Data);
            m_IconImage.sprite = m_Loader.FindSprite("BonusSpritesData", m_Data.itemIcon);
        }

        void OnClickBuy() {
            if (m_Data == null) {
                return;
            }
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(m_Data);
        }
    }
}
