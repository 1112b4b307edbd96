/*
 * Bonus panel that drives the hooks of its BaseBonusItem entries. It calls IsNewDay and OnInit
 * when the UI is built, OnOpen on opening, OnClose when hiding starts and BeforeDestroy on
 * teardown. Closing plays a sound and the hide animation, then shows again the gaming panel
 * received on open.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class BonusPanel : AbstractAnimPanel {
        [SerializeField] Button m_BtnCloseMask;
        [SerializeField] Button m_BtnBack;

        [SerializeField] BaseBonusItem[] m_BounsItems;

        GamingPanel m_GamingPanel;
        protected override void OnUIInit() {
            base.OnUIInit();

            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnCloseMask.onClick.AddListener(CloseSelf);
            // The day check runs once and reaches every item before its OnInit. Items that pick
            // their offer in IsNewDay can then display it in OnInit.
            bool newDay = GameExtensions.CheckIsNewDay();
            for (int i = 0; i < m_BounsItems.Length; i++) {
                m_BounsItems[i].IsNewDay(newDay);
                m_BounsItems[i].OnInit();
            }

            // Keeps the back button bobbing up and down.
            Anim.PlayMoveUpDown(m_BtnBack.transform, 15f, 2.2f);
        }

        protected override void OnPanelOpen(params object[] args) {
            // The caller must pass the gaming panel as the first argument. Without arguments,
            // neither the panel is stored nor the items' OnOpen called.
            if (args != null && args.Length > 0) {
                m_GamingPanel = (GamingPanel)args[0];
                for (int i = 0; i < m_BounsItems.Length; i++) {
                    m_BounsItems[i].OnOpen();
                }
            }
        }

        protected override void OnPanelHideBegin() {
            base.OnPanelHideBegin();
            if (m_BounsItems != null) {
                for (int i = 0; i < m_BounsItems.Length; i++) {
                    m_BounsItems[i].OnClose();
                }
            }
        }

        protected override void OnClose() {


            base.OnClose();
        }



        protected override void BeforDestroy() {
            m_BtnCloseMask.onClick.RemoveAllListeners();
            m_BtnBack.onClick.RemoveAllListeners();
            for (int i = 0; i < m_BounsItems.Length; i++) {
                m_BounsItems[i].BeforeDestroy();
            }
        }

        protected override void OnPanelHideComplete() {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        void CloseSelf() {
            TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Side");
            HideSelfWithAnim();
            // Uses the panel stored in OnPanelOpen.
            m_GamingPanel.Show(true);
        }

        void OnClickBack() {
            CloseSelf();
        }
    }
}
