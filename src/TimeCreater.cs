/*
 * A base countdown timer for spawners. Tick counts down from a jittered base time. When the
 * countdown reaches zero, Tick restarts it and calls Create, which subclasses override.
 */
using Ixberex;

namespace SydaTia.Game
{
	public class TimeCreater
	{

		private float m_BaseTime;
        private float m_CalcTimer;

        private bool isInit = false;

		public TimeCreater(float time)
		{
			Init (time);
		}

		public void Init(float time)
		{
            m_BaseTime = time;
			Reset ();
            isInit = true;
		}

		public void Tick(float dt)
		{
            if (!isInit)
            {
                return;
            }
			// Once the countdown is at or below zero, for example with a base time of 0, it stays
			// stopped until Reset or Alloe.
			if (m_CalcTimer > 0) 
			{
				m_CalcTimer -= dt;
				if (m_CalcTimer <= 0) 
				{
					// Reset comes before Create, so a ResetCreateTime call inside Create changes
					// the next interval, not the current one.
					Reset ();
                    Create ();
				}
			}
		}

		public void Reset()
		{
            // Jitter is ±5%: a base of 5 gives a countdown between 4.75 and 5.25.
            m_CalcTimer = m_BaseTime + RandomHelper.Range (-m_BaseTime*0.05f,m_BaseTime*0.05f);

		}

        /// <summary>
        /// 添加的骨骼动画时间比较长，时间结果时，计算结果下次时间不在重新Reset
        /// </summary>
        /// <param name="time">Time.</param>
        public void ResetCreateTime(float time)
        {
            m_BaseTime = time;
        }

        /// <summary>
        /// 允许
        /// </summary>
        public void Alloe()
        {
            // Create fires on the first Tick whose dt is at least 0.1.
            m_CalcTimer = 0.1f;
        }

        public virtual void Create()
        {}


	}
}
