/*
 * Tracks map level: the count starts at the saved current level, and each OnMapLevelUp adds one
 * before the recorder is relayed.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler_CheckMap : TaskHandler
	{
        #region field attribute
        #endregion

        #region Handler method
        protected override void RegisterEvent()
        {
            m_EventId = EventID.OnMapLevelUp;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
            m_Data.current = DataClassHandler<GameData>.data.nowLevel;
        }

        protected override void OnEventTrigger(int key, params object[] param)
        {
            m_Data.AddCurrent(1);
            base.OnEventTrigger(key, param);
        }
        #endregion
    }
}
