/*
 * One boost button in the bonus panel. Its texts are keyed by its 1-based index. After the gem
 * price is spent, it applies the boost through FishMgr or grants coins, then logs an analytics
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game {
    public class BoostItemPrefeb : MonoBehaviour {

        [SerializeField] Text m_TitleText;
        [SerializeField] Text m_DescText;
        [SerializeField] Text m_PriceText;

        [SerializeField] Button m_BoostButton;

        int m_Price;
        int m_Index;

        public void Init() {
            m_BoostButton.onClick.AddListener(OnClickBoost);
        }

        public void Destroy() {
            m_BoostButton.onClick.RemoveAllListeners();
        }

        public void SetData(int index) {
            // Stored 1-based, so slot 0 uses the "Boosts_1" texts and case 1 of the switch.
            m_Index = index + 1;
            m_Price = 5;
            UpdateUI();
        }

        void UpdateUI() {
            m_PriceText.text = m_Price.ToString();
            m_DescText.text = TDLanguageTable.Get(string.Format("Boosts_{0}_Des", m_Index));
            m_TitleText.text = TDLanguageTable.Get(string.Format("Boosts_{0}", m_Index));
        }

        void OnClickBoost() {
            // Boost 3 is refused while FishMgr reports a boss, and this check comes before any
            // gems are spent.
            if (m_Index == 3 && TMonoSingleton<FishMgr>.S.IsBossing) {
                Log.w("Boss Is Showing");
                return;
            }
            // The boost is applied and logged only when AddGems returns true.
            if (PlayerInfoMgr.AddGems(-m_Price)) {
                switch (m_Index) {
                    case 1:
                        TMonoSingleton<FishMgr>.S.EnterGoldenTime();
                        break;
                    case 2:
                        BigInteger fishVal = TDFishTable.GetData(TMonoSingleton<FishMgr>.S.GetMostValuableFishId()).FishVal;
                        // Coins = most valuable fish value × 22 × 20 × (100 + skill 1004 value).
                        // With a skill value of 10, the multiplier is 22 × 2200 = 48,400.
                        int bonus = 20 * (100 + int.Parse(SkillMgr.S.GetValueById(1004).ToString()));
                        fishVal = fishVal * (22 * bonus);
                        PlayerInfoMgr.AddCoins(fishVal);
                        string str = BigIntToShortHelper.BigToShortString(fishVal, BigIntToShortHelper.ShortType.ShortLine);

                        FloatMessage.S.ShowMsg("+" + str);
                        break;
                    case 3:

                        TMonoSingleton<FishMgr>.S.BossFishCreater.Alloe();
                        break;
                }

                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", string.Format("BoostItem_{0}", m_Index));
            }
        }
    }
}
