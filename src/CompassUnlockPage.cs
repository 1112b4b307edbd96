/*
 * Offers the unlock of the next map for coins. SetLevel places the page beside the current map
 * marker, stores the map row and shows its discounted price. The coin-change handler enables and
 * colours both buttons by whether the player's coins cover that price. Either button charges the
 * price and, on success, switches level and hides the compass panel.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class CompassUnlockPage : MonoBehaviour 
	{
		[SerializeField]
        private Text m_PriceText;
        [SerializeField]
        private Button m_BtnBgUnlock;
        [SerializeField]
        private Button m_BtnUnlock;
        [SerializeField]
        private GameObject m_left;
        [SerializeField]
        private GameObject m_right;

        private TDMap m_Data;

        private CompassPanel m_Panel;
        // Use this for initialization
        void Start()
        {
            m_BtnUnlock.onClick.AddListener(OnClickUnlock);
            m_BtnBgUnlock.onClick.AddListener(OnClickUnlock);
            // Registration is paired with the removal in OnDestroy.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
            OnCoinsAdd(0);
        }

        private void OnDestroy()
        {
            m_BtnUnlock.onClick.RemoveAllListeners();
            m_BtnBgUnlock.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
        }

        private void OnClickUnlock()
        {
            if(m_Data == null)
            {
                return;
            }

            // The charge is the discounted GetCost that the label and button state show.
            // AddCoins returning false means nothing is bought.
            if(PlayerInfoMgr.AddCoins(-GetCost()))
            {
                TSingleton<LevelMgr>.S.SwitchLevel(false);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeLevel", (DataClassHandler<GameData>.data.nowLevel+1).ToString());
                var panel = TMonoSingleton<UIMgr>.S.FindPanel<UIID>(UIID.CompassPanel);
                if (panel != null)
                    (panel as AbstractAnimPanel).HideSelfWithAnim();
            }
        }

        public void SetLevel(CompassPanel panel,int level)
        {
            // A level past the last map means every map is unlocked, so the page is hidden.
            if(level > TDMapTable.count)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                this.gameObject.SetActive(true);
                // This first placement, 120 above the current marker, lets the world x be read.
                // Left of x 988, the page is shifted 160 right with m_left shown; otherwise it
                // goes 160 left with m_right shown.
                this.transform.localPosition = panel.GetLevel(DataClassHandler<GameData>.data.nowLevel).transform.localPosition + new Vector3(0, 120, 0);
                bool isleft = false;
                if (this.transform.position.x < 988f)
                {
                    isleft = true;
                }
                this.transform.localPosition = panel.GetLevel(DataClassHandler<GameData>.data.nowLevel).transform.localPosition + new Vector3(isleft ? 160 : -160, 120, 0);
                m_left.SetActive(isleft);
                m_right.SetActive(!isleft);
                this.transform.localScale = Vector3.one;
                // Last sibling draws it after its siblings.
                this.transform.SetAsLastSibling();
                m_Data = TDMapTable.GetData(level);
                m_PriceText.text = BigIntToShortHelper.BigToShortString(GetCost(), BigIntToShortHelper.ShortType.ShortLine);
                // The buttons follow the new price at once, not only at the next coin change.
                OnCoinsAdd(0);
            }
        }

        private void OnCoinsAdd(int key, params object[] param)
        {
            // Both buttons share one enabled state, and their colours switch between two pairs of
            // hex tones.
            m_BtnUnlock.interactable = DataClassHandler<GameData>.data.GetCoins() >= GetCost();
            m_BtnBgUnlock.interactable = m_BtnUnlock.interactable;
            m_BtnUnlock.GetComponent<Image>().color = m_BtnUnlock.interactable ? GameExtensions.HexToColor("3FAB6C") : GameExtensions.HexToColor("70758E");
            m_BtnBgUnlock.GetComponent<Image>().color = m_BtnUnlock.interactable ? GameExtensions.HexToColor("347A34") : GameExtensions.HexToColor("9391B2");

        }

        private BigInteger GetCost()
        {
            BigInteger price = new BigInteger(m_Data.unlock);
            // Skill 1037 is a percent discount and the int cast truncates: an unlock of 5000 with
            // a skill value of 20 gives 5000 * 80 / 100 = 4000.
            float percent = (100 - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1037).ToString())) / 100f;
            percent *= 100;
            price = (price * (int)percent)/100;
            return price;
        }
    }
}
