/*
 * A row of icons for owned crew members inside a parent panel. Init stores the panel, which is
 * used for sprite lookup. It wires the crew button to open the upgrade panel in its crew state,
 * builds one icon per crew already owned, and subscribes to OnGetCrew so each new crew appends
 * another icon. The owner must call BeforeDestroy to unsubscribe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class GamingCrewGroup : MonoBehaviour
    {
        [SerializeField]
        private Transform m_Root;

        [SerializeField]
        private Button m_CrewBtn;

        private List<GamingCrewItemBase> m_CrewItems;

        [SerializeField]
        private GameObject CrewPrefeb;

        private AbstractPanel m_ParentPanel;

        public void Init(AbstractPanel panel)
        {
            m_ParentPanel = panel;
            m_CrewBtn.onClick.AddListener(this.OnClickCrew);
            m_CrewItems = new List<GamingCrewItemBase>();
            OnRefeshCrew();

            TSingleton<EventSystem>.S.Register(EventID.OnGetCrew, RefeshCrew);
        }

        public void BeforeDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGetCrew, RefeshCrew);
        }

        private void OnClickCrew()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.UpgradePanel, UpgradePanel.UpgradeState.Crew);
        }

        private void RefeshCrew(int key, params object[] param)
        {
            // The event's first element is the new CrewInfo. One icon is appended per event and
            // the existing icons are left untouched.
            var info = (CrewInfo)param[0];
            AddCrewGo(info);
        }

        private void OnRefeshCrew()
        {
            var infoList = TSingleton<CrewMgr>.S.GetOwnCrews();
            for (int i = 0; i < infoList.Count; i++)
            {
                AddCrewGo(infoList[i]);
            }
        }

        private void AddCrewGo(CrewInfo info)
        {
            var iconGo = GameObject.Instantiate(CrewPrefeb, m_Root, false);
            var crewItem = iconGo.GetComponent<GamingCrewItemBase>();
            crewItem.SetData(info, m_ParentPanel.FindSprite(info.GetData().crewIcon));

            m_CrewItems.Add(crewItem);
            // When the tenth icon is added, the whole root shrinks to 78% of its size. Icons are
            // never removed here, so the scale is never restored.
            if(m_CrewItems.Count > 9)
            {
                m_Root.localScale = Vector3.one * 0.78f;
            }
        }
    }
}
