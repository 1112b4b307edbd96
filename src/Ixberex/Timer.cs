using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Calls back after a delay, repeat times (-1: until cancelled), on unscaled (Post2Really) or
    /// scaled (Post2Scale) time. The callback gets the tick count, 1, 2, ...; the returned id
    /// (above 0) cancels it, also from inside its own callback.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float delay;
            public int repeat;
            public bool isScaled;
            public float elapsed;
            public int tick;
        }

        private List<TimerItem> m_Items = new List<TimerItem>();
        private int m_NextId = 1;

        public int Post2Really(Action<int> callback, float delay, int repeat = 1)
        {
            return Post(callback, delay, repeat, false);
        }

        public int Post2Scale(Action<int> callback, float delay, int repeat = 1)
        {
            return Post(callback, delay, repeat, true);
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        private int Post(Action<int> callback, float delay, int repeat, bool isScaled)
        {
            TimerItem item = new TimerItem { id = m_NextId++, callback = callback, delay = delay, repeat = repeat, isScaled = isScaled };
            m_Items.Add(item);
            return item.id;
        }

        private void Update()
        {
            foreach (TimerItem item in m_Items.ToArray())
            {
                item.elapsed += item.isScaled ? Time.deltaTime : Time.unscaledDeltaTime;
                // A long frame may hold several ticks; a delay of 0 ticks once a frame.
                while (m_Items.Contains(item) && item.elapsed >= item.delay)
                {
                    item.elapsed -= item.delay;
                    item.tick++;
                    if (item.repeat > 0 && item.tick >= item.repeat)
                    {
                        m_Items.Remove(item);
                    }
                    item.callback(item.tick);
                    if (item.delay <= 0)
                    {
                        break;
                    }
                }
            }
        }
    }
}
