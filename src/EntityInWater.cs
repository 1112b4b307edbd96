/*
 * The base for water entities that the fishing line can catch. On each Tick while the entity is
 * Active, it checks whether the line is being drawn with its node within m_Width of the model. If
 * so and the entity is still under water, OnKnifeHit runs, and AfterKnifeHit runs on each tick
 * that has a loaded model. Subclasses set m_Model, m_Move and m_Width, and Start takes the shared
 * line from EffectControl. The default hit path goes through OnCatched, which clears isUnderWater
 * so the entity cannot be hit twice.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class EntityInWater : EntityBase
    {
        /// <summary>
        /// The shared line from EffectControl; this class only clears the reference in DisposeGC.
        /// </summary>
        protected KnifeLine m_Knife;

        /// <summary>
        /// The catch radius in world units. It stays zero until a subclass sets it, and at zero no
        /// hit is possible because a distance is never below 0.
        /// </summary>
        protected float m_Width;

		/// <summary>
		/// True from construction until caught, and it gates hit detection.
		/// </summary>
		protected bool isUnderWater;

		/// <summary>
		/// Set once the entity has been on screen, so entities spawned off screen are not removed
		/// before they appear.
		/// </summary>
		protected bool hasShow;

		protected ResLoader m_Loader;
		protected EntityModel m_Model;
		protected InWaterMove m_Move;
        public EntityInWater(ResLoader loader)
        {
            m_Loader = loader;
			isUnderWater = true;
        }

		public InWaterMove modelMove
		{
			get
			{
                return m_Move;
			}
		}

        /// <summary>
        /// 在Plant中可以访问Knife组件且已被实例化，故放在Start中
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (m_Knife == null)
            {
                m_Knife = TMonoSingleton<EffectControl>.S.Knife;
            }
        }

        /// <summary>
        /// Base disposal runs first; then the line and movement references are dropped.
        /// </summary>
        protected override void DisposeGC()
        {
            base.DisposeGC();
            m_Knife = null;
            m_Move = null;
        }

        public override void Tick(float dt)
        {
            base.Tick(dt);
            if (_eEntityState == EntityStateEnum.Active)
            {
                CheckOnKnife();
            }
        }

        public virtual void CallRemove()
        {
            TMonoSingleton<FishMgr>.S.RemoveEntity<EntityInWater>(this);
        }

        /// <summary>
        /// 钓鱼，判断距离是否在抓取范围中
        /// </summary>
        private void CheckOnKnife()
        {
            if (m_Model != null)
            {
                if (m_Model.TrsModel != null)
                {
                    // This needs Start to have run first so that m_Knife is assigned.
                    if (m_Knife.IsDraw)
                    {
						if (isUnderWater) 
						{
							// The distance is measured in 2D, so z is ignored.
							if (Vector2.Distance (m_Model.TrsModel.position, m_Knife.Nood.transform.position) < m_Width) {
								OnKnifeHit ();
							}
						}
                    }
					// Runs every tick, drawn or not, so a line put away counts as having left.
					AfterKnifeHit ();
                }
            }
        }

        /// <summary>
        /// 窗口外消失，节约资源
        /// </summary>
        private void CheckInScreen()
        {
            // An entity is removed only after it has been seen once and then left the area.
            if (!hasShow)
            {
                if (IsInScreen())
                {
                    hasShow = true;
                }
            }
            else
            {
                if (!IsInScreen())
                {
					TMonoSingleton<FishMgr>.S.RemoveEntity<EntityInWater>(this);
                }
            }
        }

        private bool IsInScreen(float d = 2f)
        {
            if (m_Model != null)
            {
                if (m_Model.TrsModel != null)
                {
                    // The area is 7 by 14.4 around the origin, widened by d on each side. The
                    // default d = 2 gives x from -5.5 to 5.5 and y from -9.2 to 9.2.
                    if ((m_Model.TrsModel.position.x <= 3.5f + d)
                        && (m_Model.TrsModel.position.x >= -3.5f - d)
                        && (m_Model.TrsModel.position.y <= 7.2f + d)
                        && (m_Model.TrsModel.position.y >= -7.2f - d)
                       )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected virtual void OnKnifeHit()
        {
            OnCatched(true,0.8f);
        }

        protected virtual void AfterKnifeHit()
        {
            
        }

		public virtual void OnCatched(bool needface = true, float dur = 0.8f)
        {
			// The flag is cleared even when there is no model, in which case no splash plays.
			isUnderWater = false;
            if (m_Model != null)
            {
                TMonoSingleton<EffectControl>.S.PlayWaterEffect(m_Model.TrsModel.position,0.5f);
            }
        }
    }
}
