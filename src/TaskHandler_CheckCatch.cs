/*
 * Counts catches from OnCatch, adding the amount carried in the event's first argument before the
 * recorder is relayed.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler_CheckCatch : TaskHandler
	{
        #region field attribute
        #endregion

        #region Handler method
        protected override void RegisterEvent()
        {
            m_EventId = EventID.OnCatch;
            base.RegisterEvent();
        }

        protected override void OnEventTrigger(int key, params object[] param)
        {
            var temp = 0;
            // A missing or non-numeric argument leaves temp at 0, so nothing is added; an argument
            // of 3 adds 3.
            if (param != null && param.Length>0)
            {
                int.TryParse(param[0].ToString(), out temp);
            }
            m_Data.AddCurrent(temp);
            base.OnEventTrigger(key, param);
        }
        #endregion
    }
}
