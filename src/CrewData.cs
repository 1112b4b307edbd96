/*
 * Holds the saved crew list and an id lookup over it that is built on first use. AddCrewById keeps
 * the list and the lookup in step, marks the data dirty and sends OnGetCrew. It returns null when
 * the id is already owned.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class CrewData : DataDirtyHandler
    {
        public List<CrewInfo> lstCrews;

        /// <summary>
        /// Built from lstCrews the first time CrewMap is called, and then kept in step by
        /// AddCrewById.
        /// </summary>
        private Dictionary<int, CrewInfo> crewMap;

        public CrewData()
        {
        }

        public List<CrewInfo> Crews()
        {
            if (lstCrews == null)
            {
                lstCrews = new List<CrewInfo>();
            }
            return lstCrews;
        }

        public Dictionary<int, CrewInfo> CrewMap()
        {
            if (crewMap == null)
            {
                crewMap = new Dictionary<int, CrewInfo>();

                if (lstCrews == null)
                {
                    lstCrews = new List<CrewInfo>();
                }
                else
                {
                    for (int i = 0; i < lstCrews.Count; i++)
                    {
                        // Dictionary.Add throws on a repeated key, so ids in the loaded list must
                        // be unique.
                        crewMap.Add(lstCrews[i].id, lstCrews[i]);
                    }
                }
            }
            return crewMap;
        }

        public CrewInfo AddCrewById(int id)
        {
            if (CrewMap().ContainsKey(id))
                return null;

            CrewInfo temp = new CrewInfo();
            temp.id = id;
            // New crew start at level 1, which gives base skill values in CrewInfo.GetSkillValue.
            temp.level = 1;
            temp.BindData(TDCrewTable.GetData(id));

            CrewMap().Add(id, temp);
            Crews().Add(temp);
            SetDataDirty();

            TSingleton<EventSystem>.S.Send(EventID.OnGetCrew, temp);
            return temp;
        }

    }
}
