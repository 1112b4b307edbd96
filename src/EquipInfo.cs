/*
 * Saved state of one owned equipment: its piece count, level and equipped flag, plus its bound
 * table row. GetSkillValue searches the row's SkillList from the end. It returns the base value
 * plus the add value times (level minus one).
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class EquipInfo : DataDirtyHandler
    {
        public int id;
        public int ownPiece;
        public int level;

        public bool isEquiped;

        private TDEquipment data;

        public EquipInfo()
        {
        }

        public void BindData(TDEquipment data)
        {
            this.data = data;
        }

        public TDEquipment Data()
        {
            return data;
        }

        public int GetSkillValue(int skillId)
        {
            List<int> skillIds = data.SkillList;
            for (int i = skillIds.Count - 1; i >= 0; i--)
            {
                if (skillIds[i] == skillId)
                {
                    // New equipment starts at level 0 in EquipData.AddPiece, where base 10 and add
                    // 4 give 10 − 4 = 6.
                    return data.SkillBaseList[i] + data.SkillAddList[i] * (level - 1);
                }
            }

            Log.w("Skill Not found");
            // A skill the row does not list is worth 0, with a warning logged.
            return 0;
        }

    }
}
