/*
 * Archive screen with a scrolling list of fish cells and a detail page. OnCellRenderer maps each
 * cell index to a fixed fish id order, and ShowChooseFish toggles the detail page. OnOpen sizes
 * and scrolls the list and clears the selection. Closing plays the hide animation, drops the mask
 * panel when hiding starts, closes the panel when hiding ends, and shows the gaming panel again.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class ArchivePanel : AbstractAnimPanel {
        public enum ArchiveType {
            None = 0,
            Common = 1,
            Rare,
            Epic
        }

        [SerializeField] Button m_CloseButton;
        [SerializeField] Button m_MaskCloseButton;
        [SerializeField] IUListView m_ListView;
        [SerializeField] ArchiveChoosedPage m_ChoosedPage;

        ResLoader m_Loader;

        /// <summary>
        /// Fish id shown for each cell index: cell 0 shows id 1, and cell 10 shows id 0.
        /// </summary>
        int[] fishIds = new int[] { 1,2,3,4,5,6,7,8,9,10,0,11,12,13,14,15,16,17,18,19,20 };
        protected override void OnUIInit() {
            base.OnUIInit();
            EventSystem.S.Register(EventID.OnCatchNewFish, CatchNewFish);
            m_CloseButton.onClick.AddListener(CloseSelf);
            m_MaskCloseButton.onClick.AddListener(CloseSelf);
            m_ListView.SetCellRenderer(OnCellRenderer);
            // This loader is shared by every cell for loading skeletons.
            m_Loader = ResLoader.Allocate("ArchivePanel");
        }

        protected override void OnOpen() {
            base.OnOpen();
            // The list gets three more cells than the table has rows. Indexes past the end of
            // fishIds get null data and render as empty cells.
            m_ListView.SetDataCount(TDFishTable.count + 3);
            m_ListView.MoveToTarget(1f);
            // This mask panel is closed again in OnPanelHideBegin.
            OpenDependPanel(EngineUI.MaskPanel);
            ShowChooseFish(null);
        }

        protected override void BeforDestroy() {
            base.BeforDestroy();
            m_CloseButton.onClick.RemoveAllListeners();
            m_MaskCloseButton.onClick.RemoveAllListeners();
            // Matches the Register in OnUIInit, so a destroyed panel stops receiving catch events.
            EventSystem.S.UnRegister(EventID.OnCatchNewFish, CatchNewFish);
        }

        protected override void OnPanelHideBegin() {
            base.OnPanelHideBegin();
            CloseDependPanel(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete() {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        void CloseSelf() {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
            GamingPanel panel = UIMgr.S.FindPanel< UIID>(UIID.GamingPanel) as GamingPanel;
            if (panel != null) {
                panel.Show(true);
            }
           

        }

        void OnCellRenderer(Transform root, int index) {
            // Each cell receives this panel so its click can call back into ShowChooseFish.
            root.GetComponent<ArchiveItem>().SetData(this, m_Loader, index < fishIds.Length ? TDFishTable.GetData(fishIds[index]): null);
        }

        /// <summary>
        /// Null hides the page, which is how OnOpen starts with no fish selected. The page is
        /// activated before SetData so that its Awake has created its loader.
        /// </summary>
        public void ShowChooseFish(TDFish data) {
            if (data != null) {

                m_ChoosedPage.gameObject.SetActive(true);

                m_ChoosedPage.SetData(data);
            } else {
                m_ChoosedPage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handler for OnCatchNewFish. It sets the same cell count and scroll position as OnOpen so
        /// the cells render again with the new unlock state.
        /// </summary>
        void CatchNewFish(int key,params object[] param) {
            m_ListView.SetDataCount(TDFishTable.count + 3);
            m_ListView.MoveToTarget(1f);
        }
    }
}
