using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The upgrade list of a bottom button: one row an upgrade item of the list's groups, shown by
    /// the row's button updater and bought through its upgrade handler. Rows follow every change
    /// of money, crew, equipment and boat, and the crew put on the boat.
    /// </summary>
    public class GamingScrollGroup : MonoBehaviour
    {
        public enum ScrollType
        {
            Crew,
            Boat,
            Item,
        }

        private static readonly EventID[] REFRESH_EVENTS =
        {
            EventID.OnCoinsAdd, EventID.OnGemAdd, EventID.RefeshEquip, EventID.OnCoreItemLevelUp,
            EventID.OnCoreLvlAdd, EventID.OnGetCrew, EventID.RefeshCrew, EventID.OnForceUpgradeBottom,
        };

        [SerializeField]
        private GamingUpgradePrefab m_RowPrefab;
        [SerializeField]
        private Transform m_Content;
        [SerializeField]
        private UpgradeEquipGroup m_EquipGroup;

        private ResLoader m_Loader;
        private ScrollType m_Type;
        private List<GamingUpgradePrefab> m_Rows = new List<GamingUpgradePrefab>();
        private List<TDUpgradeItem> m_RowItems = new List<TDUpgradeItem>();

        public void Init()
        {
            m_Loader = ResLoader.Allocate("GamingScrollGroup");
            m_RowPrefab.gameObject.SetActive(false);
            for (int i = 0; i < REFRESH_EVENTS.Length; i++)
            {
                TSingleton<EventSystem>.S.Register(REFRESH_EVENTS[i], OnRefresh);
            }
        }

        public void Show(ScrollType type)
        {
            m_Type = type;
            m_EquipGroup.gameObject.SetActive(type == ScrollType.Item);
            if (type == ScrollType.Item)
            {
                m_EquipGroup.Show();
            }
            BuildRows();
        }

        public void Destroy()
        {
            for (int i = 0; i < REFRESH_EVENTS.Length; i++)
            {
                TSingleton<EventSystem>.S.UnRegister(REFRESH_EVENTS[i], OnRefresh);
            }
        }

        /// <summary>
        /// The rows a list shows: a boat skill only once it is unlocked.
        /// </summary>
        private bool IsInList(TDUpgradeItem item)
        {
            switch (m_Type)
            {
                case ScrollType.Crew:
                    return item.btnId == (int)UpgradeTypeEnum.Crew;
                case ScrollType.Item:
                    return item.btnId == (int)UpgradeTypeEnum.Item;
                default:
                    return item.btnId == (int)UpgradeTypeEnum.Carrier
                        || (item.btnId == (int)UpgradeTypeEnum.CarrierSkill
                            && DataClassHandler<GameData>.data.coreData.GetCoreEffData(int.Parse(item.keyName)) != null);
            }
        }

        private void BuildRows()
        {
            m_Rows.ForEach(p => { Object.Destroy(p.equipIcon.material); Object.Destroy(p.gameObject); });
            m_Rows.Clear();
            m_RowItems.Clear();

            foreach (TDUpgradeItem item in TDUpgradeItemTable.dataList)
            {
                if (!IsInList(item))
                {
                    continue;
                }
                GamingUpgradePrefab row = Instantiate(m_RowPrefab.gameObject, m_Content, false).GetComponent<GamingUpgradePrefab>();
                row.gameObject.SetActive(true);
                row.m_Loader = m_Loader;
                // Each row's equipment icon gets its own material, so the grey effect set on one
                // row does not change the others.
                row.equipIcon.material = new Material(row.equipIcon.material);
                UpgradeHandler handler = TSingleton<UpgradeHandlerMgr>.S.GetUpgradeHandler(item.id);
                int index = int.Parse(item.keyName);
                row.btnConfirm.onClick.AddListener(() => handler.OnUpgradeClick(index));
                row.btnIcon.onClick.AddListener(() => handler.OnIconClick(index));
                m_Rows.Add(row);
                m_RowItems.Add(item);
            }
            RefreshRows();
        }

        private void RefreshRows()
        {
            for (int i = 0; i < m_Rows.Count; i++)
            {
                TDUpgradeItem item = m_RowItems[i];
                ButtonUpdater updater = ButtonUpdater.GetUpdater(item.buttonUpdater);
                if (updater != null)
                {
                    updater.UpdateButtonUI(m_Rows[i], TSingleton<UpgradeHandlerMgr>.S.GetUpgradeHandler(item.id), int.Parse(item.keyName));
                }
            }
        }

        private void OnRefresh(int key, params object[] param)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            // A new boat level may unlock skills, which adds rows.
            if (key == (int)EventID.OnCoreLvlAdd)
            {
                BuildRows();
            }
            else
            {
                RefreshRows();
            }
        }
    }
}
