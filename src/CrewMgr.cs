/*
 * Tracks the player's crew members stored in GameData and links each to its row in the crew table.
 * New crew are added through CrewData and shown in the crew panel, and hiring picks an id the
 * player does not own yet. Ownership checks go through the id-keyed CrewMap.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class CrewMgr : TSingleton<CrewMgr>
    {
        private CrewData m_Data;

        public void Init()
        {    
            m_Data = DataClassHandler<GameData>.data.crewData;
            // Attaches static table data to each saved crew entry; lookups rely on this having
            // run.
            m_Data.Crews().ForEach(p => { p.BindData(TDCrewTable.GetData(p.id)); });
        }

        public CrewInfo GetCrewInfoById(int id)
        {
            CrewInfo data;
           m_Data.CrewMap().TryGetValue(id, out data);
            return data;
        }

        public List<CrewInfo> GetOwnCrews()
        {
            return m_Data.Crews();
        }

        public void GetRandomCrew()
        {
            // Once every table entry is owned, no crew is added.
            if (m_Data.CrewMap().Count >= TDCrewTable.count)
            {
                Log.w("Crew Max");
                return;
            }
            // Tries the next sequential id first; if it is taken, random ids are drawn until a
            // free one turns up, e.g. owning 1, 2 and 4 of 5 starts at 4 and keeps drawing until 3
            // or 5.
            int id = m_Data.CrewMap().Count + 1;
            while (IsCrewExist(id))
            {
                id = RandomHelper.Range(1, TDCrewTable.count + 1);
            }

            GetCrewById(id);
            
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("GetNewCrew",
                DataClassHandler<GameData>.data.crewData.CrewMap().Count.ToString());
        }

        public void GetCrewById(int id)
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CrewPanel, 1, m_Data.AddCrewById(id));
        }

        public bool IsCrewExist(int id)
        {
            CrewInfo info = new CrewInfo();
            m_Data.CrewMap().TryGetValue(id, out info);
            // TryGetValue sets info to null when the id is missing, so the default instance never
            // counts as found.
            if (info != null)
            {
                return true;
            }
            return false;
        }

        public int GetCrewHireCost()
        {
            // Returns the unlock cost of the lowest id not yet owned, or 0 when every crew is
            // owned.
            for (int i = 0; i < TDCrewTable.count; i++)
            {
                if (!TSingleton<CrewMgr>.S.IsCrewExist(i + 1))
                {
                    return TDCrewTable.GetData(i + 1).unlock;
                }
            }
            return 0;
        }
    }
}
