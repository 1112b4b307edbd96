/*
 * Base for task progress handlers, each binding one TaskRecorder to one event. RegisterHandler
 * stores the recorder, optionally seeds its count from saved state through LoadCurrentNum, then
 * subscribes. Subclasses set m_EventId inside their RegisterEvent override before calling the
 * base. Each triggered event is relayed as OnTaskEventTrigger carrying the recorder.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskHandler :BasicHandler
	{
        #region field attribute

        protected TaskRecorder m_Data;
        protected EventID m_EventId;
        public EventID EventId { get { return m_EventId; } }
        #endregion

        #region Handler method
        protected virtual void RegisterEvent()
        {
            TSingleton<EventSystem>.S.Register(m_EventId, OnEventTrigger);
        }
        protected virtual void UnRegisterEvent()
        {
            TSingleton<EventSystem>.S.UnRegister(m_EventId, OnEventTrigger);
        }
        protected virtual void LoadCurrentNum()
        { }
        protected virtual void OnEventTrigger(int key, params object[] param)
        {
            TSingleton<EventSystem>.S.Send(EventID.OnTaskEventTrigger, m_Data);
        }
        #endregion

        #region Public method
        public void RegisterHandler(TaskRecorder data)
        {
            m_Data = data;
            var conf = TDQuestTable.GetData(m_Data.id);
            // Seeding runs only when the quest config exists and needNew is 0; otherwise the count
            // keeps the recorder's own value.
            if(conf != null && conf.needNew == 0)
            {
                LoadCurrentNum();
            }
            RegisterEvent();
        }

        public void UnRegisterHandler()
        {
            UnRegisterEvent();
        }

        #endregion
    }
}
