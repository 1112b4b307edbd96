/*
 * Saved equipment state: a slot list that holds equipped ids, and a list of owned equipment, each
 * with a dictionary built on first use. The slot list has one entry per MAX_EQUIP_NUM, with -1 for
 * an empty slot. AddPiece adds pieces and creates an EquipInfo at level 0 for an id seen for the
 * first time. GenRewardPiece rolls rewards by weighted rate and quality. EquipByIndex and
 * UnEquipById update the slot list, the slot map and each item's isEquiped flag together, then
 * mark dirty and send RefeshEquip.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class EquipData : DataDirtyHandler
    {
        /// <summary>
        /// One entry per slot, holding the equipped id or -1 when the slot is empty.
        /// </summary>
        public List<int> m_CurrentList;
        private Dictionary<int, int> mapCurrent;

        public List<EquipInfo> m_EquipsList;
        private Dictionary<int, EquipInfo> mapEquips;

        public EquipData()
        {
        }

        public List<int> GetCurrentList()
        {
            if (m_CurrentList == null)
            {
                m_CurrentList = new List<int>();
                // A new list gets MAX_EQUIP_NUM empty slots, each -1.
                for (int i = 0; i < TDConstTable.QueryInt(ConstType.MAX_EQUIP_NUM); i++)
                {
                    m_CurrentList.Add(-1);
                }
            }

            return m_CurrentList;
        }

        public Dictionary<int, int> GetCurrentMap()
        {
            if (mapCurrent == null)
            {
                mapCurrent = new Dictionary<int, int>();
                if (m_CurrentList == null)
                {
                    m_CurrentList = GetCurrentList();
                }
                else
                {
                    // Copies slot index to id for every slot, so a loaded list must have at least
                    // MAX_EQUIP_NUM entries.
                    for (int i = 0; i < TDConstTable.QueryInt(ConstType.MAX_EQUIP_NUM); i++)
                    {
                        mapCurrent.Add(i, m_CurrentList[i]);
                    }
                }
            }

            return mapCurrent;
        }

        public List<EquipInfo> GetEquipsList()
        {
            if (m_EquipsList == null)
            {
                m_EquipsList = new List<EquipInfo>();
            }

            return m_EquipsList;
        }

        public Dictionary<int, EquipInfo> GetEquipMap()
        {
            if (mapEquips == null)
            {
                mapEquips = new Dictionary<int, EquipInfo>();
                if (m_EquipsList == null)
                {
                    m_EquipsList = new List<EquipInfo>();
                }
                else
                {
                    for (int i = m_EquipsList.Count - 1; i >= 0; i--)
                    {
                        // Loaded items share this container's dirty recorder, so their
                        // SetDataDirty calls reach the same recorder.
                        m_EquipsList[i].SetDirtyRecorder(m_Recorder);
                        // Dictionary.Add throws on a repeated key, so loaded equipment ids must be
                        // unique.
                        mapEquips.Add(m_EquipsList[i].id, m_EquipsList[i]);
                    }
                }
            }

            return mapEquips;
        }

        public EquipInfo GetEquipById(int id)
        {
            if (GetEquipMap().ContainsKey(id))
            {
                GetEquipMap().TryGetValue(id, out EquipInfo info);
                return info;
            }
            return null;
        }

        /// <summary>
        /// A first piece creates the entry with ownPiece equal to add at level 0. Later pieces
        /// raise ownPiece and log an analytics event when add is nonzero.
        /// </summary>
        public void AddPiece(int id, int add = 1)
        {
            GetEquipMap().TryGetValue(id, out EquipInfo temp);

            if (temp == null)
            {
                temp = new EquipInfo();
                temp.id = id;
                temp.ownPiece = add;
                temp.level = 0;

                temp.SetDataDirty();
                temp.BindData(TDEquipmentTable.GetData(id));

                // The map and the list are both updated so later lookups and saves see the same
                // object.
                GetEquipMap().Add(id, temp);
                GetEquipsList().Add(temp);
            }
            else
            {
                if (add!=0)
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("EquipPiece", id.ToString());
                }
                temp.ownPiece += add;
                temp.SetDataDirty();
            }

            TSingleton<EventSystem>.S.Send(EventID.RefeshEquip);
        }

        public List<TDEquipment> GenRewardPiece(int rare)
        {
            List<TDEquipment> res = new List<TDEquipment>();

            TDEquipBox curBox = TDEquipBoxTable.GetData(rare);
            if (curBox != null)
            {
                // One roll per piece in the box, boxNum rolls in all.
                for (int seed = 0; seed < curBox.boxNum; seed++)
                {
                    // AwardRates is compared as running totals. With rates [50, 80, 100] and a
                    // roll of 65, the first entry not below 65 is 80, so index 1 and quality 2.
                    float rate = RandomHelper.Range(0f, curBox.SumRate);
                    int index = 0;
                    while (index < curBox.AwardRates.Count)
                    {
                        if (rate <= curBox.AwardRates[index])
                            break;
                        else
                            index++;
                    }

                    // QualifiedEquips is keyed by quality starting at 1, hence index + 1. A roll
                    // above every rate gives quality AwardRates.Count + 1.
                    List<TDEquipment> lstEquipGot = TDEquipmentTable.QualifiedEquips[index + 1];
                    int eIndex = RandomHelper.Range(0, lstEquipGot.Count);
                    // Each roll also adds the piece, so the returned list can repeat an equipment
                    // and mirrors what was granted.
                    AddPiece(lstEquipGot[eIndex].id);
                    res.Add(lstEquipGot[eIndex]);
                }
            }
            return res;
        }

        public bool IsEquipedById(int id)
        {
            GetEquipMap().TryGetValue(id, out EquipInfo temp);
            if(temp != null && temp.isEquiped == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the target slot is in use, the equipment currently in it is unequipped first.
        /// </summary>
        public void EquipByIndex(int id,int index)
        {
            GetEquipMap().TryGetValue(id, out EquipInfo temp);

            // Clears the isEquiped flag of the item in the slot before the new id overwrites it.
            if (GetCurrentList()[index] != -1)
            {
                GetCurrentMap().TryGetValue(index, out int oldId);
                GetEquipMap().TryGetValue(oldId, out EquipInfo oldE);
                oldE.isEquiped = false;
                oldE.SetDataDirty();
            }
            temp.isEquiped = true;
            temp.SetDataDirty();

            // The list and the map are written together so that both keep the same slot contents.
            GetCurrentList()[index] = id;
            GetCurrentMap()[index] = id;
            SetDataDirty();

            TSingleton<EventSystem>.S.Send(EventID.RefeshEquip);
        }


        public void UnEquipById(int id)
        {
            // Reads m_CurrentList directly, so the list must already be loaded or made by
            // GetCurrentList. Every slot holding the id is cleared.
            for (int i = 0; i < m_CurrentList.Count; i++)
            {
                if (m_CurrentList[i] == id)
                {
                    GetEquipMap().TryGetValue(id, out EquipInfo temp);
                    temp.isEquiped = false;
                    temp.SetDataDirty();

                    GetCurrentList()[i] = -1;
                    GetCurrentMap()[i] = -1;
                }
            }
            // Marks dirty and sends RefeshEquip even when the id was in no slot.
            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.RefeshEquip);
        }
    }
}
