/*
 * Keeps equipment state in the saved game data: piece counts, levels, and which ids sit in
 * numbered slots, where -1 marks an empty slot. Init must run first. It points at the saved
 * equipData, calls AddPiece with zero for each table id, and binds each entry to its table row.
 * Levelling up spends pieces by a doubling scale, and equipping fills the first empty slot.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class EquipMgr : TSingleton<EquipMgr>
    {
        #region Data
        private EquipData m_data;
        #endregion

        #region API
        public void Init()
        {
            m_data = DataClassHandler<GameData>.data.equipData;

            // Ids run from 1 to the table count, following table order.
            for (int i = 0; i < TDEquipmentTable.count; i++)
            {
                m_data.AddPiece(i + 1, 0);
            }

            m_data.GetEquipsList().ForEach(p => p.BindData(TDEquipmentTable.GetData(p.id)));
        }

        public EquipInfo GetEquipInfoById(int id)
        {
            EquipInfo data;
            m_data.GetEquipMap().TryGetValue(id, out data);

            return data;
        }

        /// <summary>
        /// The id must be in the equip map; GetEquipInfoById returns null otherwise and this line
        /// dereferences it.
        /// </summary>
        public bool IsEquipedById(int id)
        {
            return GetEquipInfoById(id).isEquiped;
        }

        /// <summary>
        /// The piece cost doubles each level: 1, 2, 4, 8, 16 for levels 0 to 4, and 0 beyond that.
        /// For example, level 2 costs 4.
        /// </summary>
        public int GetNeedPieceByLevel(int level)
        {
            switch (level)
            {
                case 0:
                    return 1;
                case 1:
                    return 2;
                case 2:
                    return 4;
                case 3:
                    return 8;
                case 4:
                    return 16;
                default:
                    return 0;
            }
        }

        public void EquipLevelUp(EquipInfo info)
        {
            // The level stops at the table's cap, where the piece steps end.
            int grayPieceNeed = GetNeedPieceByLevel(info.level);

            // Example: level 1 with 3 pieces costs 2, leaving 1 piece and level 2. RefeshEquip is
            // sent whether or not the level changed.
            if (info.level < info.Data().lvlLimit && info.ownPiece >= grayPieceNeed)
            {
                info.ownPiece -= grayPieceNeed;
                info.level++;
                info.SetDataDirty();
            }

            TSingleton<EventSystem>.S.Send(EventID.RefeshEquip);
        }

        /// <summary>
        /// An unequipped item goes into the first slot holding -1; if every slot is taken, nothing
        /// happens. An equipped item is marked unequipped here and removed from its slot.
        /// </summary>
        public void SwitchEquip(EquipInfo info)
        {
            if (!info.isEquiped)
            {
                for (int i = 0; i <m_data.GetCurrentList().Count; i++)
                {
                    if (m_data.GetCurrentList()[i] == -1)
                    {
                        Equip(info, i);
                        break;
                    }
                }
            }
            else
            {
                info.isEquiped = false;
                info.SetDataDirty();
                m_data.UnEquipById(info.id);
            }
        }

        /// <summary>
        /// Logs an analytics event, then stores the id at index without checking whether that slot
        /// is empty.
        /// </summary>
        public void Equip(EquipInfo info, int index)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ChooseEquip", info.id.ToString());

            m_data.EquipByIndex(info.id, index);
        }

        /// <summary>
        /// Counts the slots that are not -1.
        /// </summary>
        public int GetCurrentEquipNum()
        {
            int num = 0;

            var list = m_data.GetCurrentList();

            for (int i = 0; i < list.Count; i++)
            {
                if(list[i] != -1)
                {
                    num++;
                }
            }

            return num;
        }

        public List<EquipInfo> GetUnEquipedList()
        {
            List<EquipInfo> list = new List<EquipInfo>();

            var temp = m_data.GetEquipsList();
            temp.ForEach(p => { if (!p.isEquiped) list.Add(p); });

            return list;
        }

        public List<int> GetEquipedList()
        {
            // Returns the slot list of ids, with -1 for empty slots.
            return m_data.GetCurrentList();
        }
        #endregion

    }

}
