using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The equipment slots of the item list; each slot object is named by its slot index. In
    /// choose mode a tap on a slot puts the selected piece there.
    /// </summary>
    public class UpgradeEquipGroup : MonoBehaviour
    {
        [SerializeField]
        private EquipItemPrefeb[] m_Slots;

        public bool isChooseMode;
        public int SelectId;

        private void Awake()
        {
            TSingleton<EventSystem>.S.Register(EventID.RefeshEquip, OnRefeshEquip);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.RefeshEquip, OnRefeshEquip);
        }

        public void Show()
        {
            ExitChooseMode();
            AbstractPanel panel = GetComponentInParent<AbstractPanel>();
            List<int> equiped = TSingleton<EquipMgr>.S.GetEquipedList();
            for (int i = 0; i < m_Slots.Length; i++)
            {
                EquipInfo info = i < equiped.Count && equiped[i] != -1 ? TSingleton<EquipMgr>.S.GetEquipInfoById(equiped[i]) : null;
                m_Slots[i].SetData(info, this, panel);
            }
        }

        /// <summary>
        /// The next tap on a slot equips this piece there.
        /// </summary>
        public void EnterChooseMode(int equipId)
        {
            isChooseMode = true;
            SelectId = equipId;
        }

        public void ExitChooseMode()
        {
            isChooseMode = false;
            SelectId = -1;
        }

        private void OnRefeshEquip(int key, params object[] param)
        {
            if (gameObject.activeInHierarchy)
            {
                Show();
            }
        }
    }
}
