/*
 * Counts new games: each NewGame event adds one, with no seeding from saved state, then the base
 * relays the recorder.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler_CheckNewGame : TaskHandler
	{
        #region field attribute
        #endregion

        #region Handler method
        protected override void RegisterEvent()
        {
            m_EventId = EventID.NewGame;
            base.RegisterEvent();
        }

        protected override void OnEventTrigger(int key, params object[] param)
        {
            m_Data.AddCurrent(1);
            base.OnEventTrigger(key, param);
        }
        #endregion
    }
}
