/*
 * Button that hires a random crew member for gems. While the panel is open it repaints on gem
 * changes: purple with an open lock when the player can pay the current hire cost, grey with a
 * closed lock otherwise. It hides itself once every crew in the table is owned.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class RandomCrewItem : BaseBonusItem {


        [SerializeField] Button m_Button;
        [SerializeField] Image m_BgImage;
        [SerializeField] Image m_FrontImage;
        [SerializeField] Image m_LockImage;

        [SerializeField] Text m_CostText;
        [SerializeField] Text[] m_CrewText;

        ResLoader m_Loader;

        public override void OnInit() {

            m_Loader = ResLoader.Allocate("RandonCrew");
            m_Button.onClick.AddListener(OnClickCrew);
            UpdateUI(0);
        }

        public override void OnOpen() {
            // Registered only while the panel is open and removed in OnClose, so a closed panel
            // does not repaint when gems change.
            EventSystem.S.Register(EventID.OnGemAdd, UpdateUI);
            UpdateUI(0);
        }

        public override void OnClose() {
            EventSystem.S.UnRegister(EventID.OnGemAdd, UpdateUI);
        }

        public override void BeforeDestroy() {
            m_Button.onClick.RemoveAllListeners();
        }

        void OnClickCrew() {
            // The ownership check comes first, so no gems are spent once every crew is owned. The
            // hire only happens when AddGems returns true.
            if (CrewMgr.S.GetOwnCrews().Count < TDCrewTable.count &&  PlayerInfoMgr.AddGems(-CrewMgr.S.GetCrewHireCost())) {
                CrewMgr.S.GetRandomCrew();
                // Repaints right away with the cost CrewMgr now reports.
                UpdateUI(0);
            }
        }

        /// <summary>
        /// Has the event-handler shape so it can be registered for OnGemAdd. Direct calls pass 0.
        /// </summary>
        void UpdateUI(int key, params object[] param) {
            int cost = CrewMgr.S.GetCrewHireCost();
            m_CostText.text = cost.ToString();

            // The comparison is inclusive, so with 100 gems and a cost of 100 the hire counts as
            // affordable.
            if (GameData.data.GetGems() >= cost) {
                m_BgImage.color = new Color(107f/255f, 3f/255f, 161f/255f);
                m_FrontImage.color = new Color(141f/255f, 54f / 255f, 215f / 255f);

                m_LockImage.sprite = m_Loader.FindSprite("upgradeSpritesData", "ui-icon-lock-open");


                for (int i = 0; i < m_CrewText.Length; i++) {
                    m_CrewText[i].color = Color.white;
                }

                m_Button.interactable = true;
            } else {
                m_BgImage.color = new Color(173f/255f,183f/255f,221f/255f);
                m_FrontImage.color = new Color(198f / 255f, 209f / 255f, 248f / 255f);

                m_LockImage.sprite = m_Loader.FindSprite("upgradeSpritesData", "ui-icon-lock");

                for (int i = 0;i < m_CrewText.Length; i++) {
                    m_CrewText[i].color = new Color(0.568f, 0.568f, 0.568f,1);
                }

                m_Button.interactable = false;

            }
            // Checked after the colours are set, so the entry hides even when the player could
            // still pay.
            if (CrewMgr.S.GetOwnCrews().Count >= TDCrewTable.count) {
                gameObject.SetActive(false);
            }
        }
    }
}
