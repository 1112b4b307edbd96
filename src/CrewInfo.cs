/*
 * Saved state of one crew member: its id and level, plus the bound table row used for skill
 * values. GetSkillValue looks for the skill in the row's SkillList, searching from the end. It
 * returns the base value plus the add value times (level minus one).
 */
using DG.Tweening;
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class CrewInfo : DataDirtyHandler
    {
        public int id;
        public int level;

        private TDCrew data;

        public CrewInfo()
        {
        }

        public void BindData(TDCrew data)
        {
            this.data = data;
        }

        public TDCrew GetData()
        {
            return data;
        }

        public void Upgrade(int level = 1)
        {
            this.level += level;
            SetDataDirty();
        }

        public BigInteger GetSkillValue(int id)
        {
            List<int> skillIds = data.SkillList;
            // Searching from the end means the last matching entry wins if the list has a skill id
            // twice.
            for (int i = skillIds.Count - 1; i >= 0; i--)
            {
                if (skillIds[i] == id)
                {
                    BigInteger baseVal = new BigInteger(data.SkillBaseList[i]);
                    BigInteger addVal = new BigInteger(data.SkillAddList[i]);
                    // Base 10, add 5, level 3 gives 10 + 5 × 2 = 20.
                    return baseVal + addVal * (level - 1);
                }
            }

            Log.w("Skill Not found");
            // A skill the row does not list is worth 0, with a warning logged.
            return new BigInteger(0);
        }

    }
}
