/*
 * Tracks experience: the count starts at the saved enabled fish experience, and each OnGainExp
 * adds the amount in the event's first argument before the recorder is relayed.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler_CheckExp : TaskHandler
	{
        #region field attribute
        #endregion

        #region Handler method
        protected override void RegisterEvent()
        {
            m_EventId = EventID.OnGainExp;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
            m_Data.current = DataClassHandler<GameData>.data.fishData.enableFishExp;
        }

        protected override void OnEventTrigger(int key, params object[] param)
        {
            var temp = 0;
            // A missing or non-numeric argument adds 0.
            if (param != null && param.Length > 0)
            {
                int.TryParse(param[0].ToString(), out temp);
            }
            m_Data.AddCurrent(temp);
            base.OnEventTrigger(key, param);
        }
        #endregion
    }
}
