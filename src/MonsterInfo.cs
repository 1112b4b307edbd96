/*
 * Saved per-monster record of its id, unlock flag and best value.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class MonsterInfo : DataDirtyHandler
    {
        public int id;
        public bool isUnlock;
        public int bestValue;

        public MonsterInfo()
        {
        }
    }
}
