/*
 * Drives the upgrade screen through the panel life cycle. On init it sets up the crew group and
 * the scroll list, and makes the close button start the hide animation. On open it shows the crew
 * or boat list. When hiding ends it closes itself, and before destruction it drops the button
 * listener and tears down both groups.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Upgrade screen with the crew group and the boat or crew upgrade list.
    /// </summary>
    public class UpgradePanel : AbstractAnimPanel
    {
        public enum UpgradeState
        {
            Boat,
            Crew,
        }

        [SerializeField]
        private GamingCrewGroup m_CrewGroup;
        [SerializeField]
        private GamingScrollGroup m_ScrollGroup;
        [SerializeField]
        private Button m_BtnClose;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CrewGroup.Init(this);
            m_ScrollGroup.Init();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // A first argument must be a boxed UpgradeState, or the unboxing throws
            // InvalidCastException; with no arguments the Boat list shows.
            UpgradeState state = args.Length > 0 ? (UpgradeState)args[0] : UpgradeState.Boat;
            m_ScrollGroup.Show(state == UpgradeState.Crew ? GamingScrollGroup.ScrollType.Crew : GamingScrollGroup.ScrollType.Boat);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnClose.onClick.RemoveAllListeners();
            m_CrewGroup.BeforeDestroy();
            m_ScrollGroup.Destroy();
        }
    }
}
