/*
 * Tracks fish stars: the count starts at the saved star total, and each OnCatchNewFish adds one
 * before the recorder is relayed.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler_CheckStar : TaskHandler
	{
        #region field attribute
        #endregion

        #region Handler method
        protected override void RegisterEvent()
        {
            m_EventId = EventID.OnCatchNewFish;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
            m_Data.current = DataClassHandler<GameData>.data.fishData.CalcTotalStar();
        }

        protected override void OnEventTrigger(int key, params object[] param)
        {
            m_Data.AddCurrent(1);
            base.OnEventTrigger(key, param);
        }
        #endregion
    }
}
