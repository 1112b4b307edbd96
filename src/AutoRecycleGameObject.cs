/*
 * Returns a pooled object to GameObjectPoolMgr a set time after it is enabled. Enabling the
 * component, or assigning delayTime, posts a scaled timer through Timer.S. When the timer ticks,
 * it cancels itself and recycles the object. Disabling cancels any pending timer.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class AutoRecycleGameObject : MonoBehaviour
    {
        [SerializeField] private float m_DelayTime = 1.0f;
        /// <summary>
        /// -1 means no pending timer; only positive handles are treated as live and cancelled.
        /// </summary>
        private int m_Timer = -1;

        public float delayTime
        {
            get {
                return m_DelayTime;
            }
            set {
                m_DelayTime = value;
                // Restarts the countdown, so a new delay takes effect from the moment it is set.
                StartTimer();
            }
        }
        
        private void OnEnable() {
            StartTimer();
        }
        
        private void StartTimer() {
            // Cancels any earlier timer first, so a second start replaces the countdown rather
            // than adding another.
            if (m_Timer > 0)
            {
                CancelTimer();
            }
            m_Timer = Timer.S.Post2Scale(OnTimerTick, m_DelayTime);
        }

        private void OnTimerTick(int tick) {
            CancelTimer();
            GameObjectPoolMgr.S.Recycle(gameObject);
        }

        private void OnDisable() {
            CancelTimer();
        }        
        private void CancelTimer()
        {
            // After the application starts quitting, nothing is cancelled and m_Timer keeps its
            // value.
            if (MonoSingleton.isApplicationQuit)
                return;

            if (m_Timer > 0)
            {
                Timer.S.Cancel(m_Timer);
                m_Timer = -1;
            }
        }
    }
}
