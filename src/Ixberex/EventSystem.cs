using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Event handler: the key the event was sent with and the sender's arguments.
    /// </summary>
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// Events raised by the framework itself. The game's EventID takes 1..9999 and SDKEventID
    /// 20000 up, so that the three never share a key once turned into ints.
    /// </summary>
    public enum EngineEventID
    {
        OnApplicationPauseChange = 10000,
        OnApplicationFocusChange,
        OnPanelUpdate,
    }

    /// <summary>
    /// Publish/subscribe by int key (enum ids are turned into their int value). A send reaches
    /// the handlers registered when it starts, less those unregistered on the way, so handlers
    /// may register and unregister while it runs.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public bool Register<T>(T key, OnEvent fn) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(id, list);
            }
            if (list.Contains(fn))
            {
                return false;
            }
            list.Add(fn);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fn) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out list))
            {
                list.Remove(fn);
            }
        }

        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list) || list.Count == 0)
            {
                return false;
            }
            foreach (OnEvent fn in list.ToArray())
            {
                if (list.Contains(fn))
                {
                    fn(id, param);
                }
            }
            return true;
        }
    }
}
