/*
 * Saved catch count for one fish species; the species counts as unlocked once its count is
 * nonzero.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class FishInfo : DataDirtyHandler
    {
        public int id;
        public int catchNum;

        public FishInfo()
        {
        }

        public bool CheckUnlock()
        {
            return catchNum != 0;
        }
        
        public void AddCatch(int i = 1)
        {
            catchNum += i;
            SetDataDirty();
        }
    }
}
