using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// A pooled particle effect that goes back to its pool when its time is up, unless its owner
    /// keeps it playing (a looping trail) and ends it itself.
    /// </summary>
    public class ParticleCtrller : MonoBehaviour
    {
        private const float MAX_TIME = 2f;

        private bool m_IsMaxTimeUseful = true;
        private float m_Time;

        private void OnEnable()
        {
            m_Time = 0;
        }

        private void Update()
        {
            if (!m_IsMaxTimeUseful)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time >= MAX_TIME)
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
            }
        }

        public void SetMaxTimeUseless()
        {
            m_IsMaxTimeUseful = false;
        }

        public void ResetMaxTimeUseful()
        {
            m_IsMaxTimeUseful = true;
            m_Time = 0;
        }
    }
}
