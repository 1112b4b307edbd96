/*
 * Tracks core level: the count starts at the saved core level, and each OnCoreLvlAdd event adds
 * one before the base relays the updated recorder.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler_CheckCarrier : TaskHandler
	{
        #region field attribute
        #endregion

        #region Handler method
        protected override void RegisterEvent()
        {
            m_EventId = EventID.OnCoreLvlAdd;
            base.RegisterEvent();
        }

        protected override void LoadCurrentNum()
        {
            m_Data.current = (int)DataClassHandler<GameData>.data.coreData.coreLvl;
        }

        protected override void OnEventTrigger(int key, params object[] param)
        {
            m_Data.AddCurrent(1);
            base.OnEventTrigger(key, param);
        }
        #endregion
    }
}
