/*
 * A singleton that owns the player's boat and a list of timed spawners: auto-fishing and birds.
 * Init must run first, since it builds the spawner list and the Boat. Tick advances every spawner
 * only while the boat is not moving. MoveBoat sets that flag and clears it when its tween
 * completes, so the spawner countdowns freeze while the boat tweens in or out. The auto-fish
 * spawner is also kept in its own field so it can be removed and re-added.
 */
using System.Collections.Generic;
using Ixberex;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

namespace SydaTia.Game
{
	public class BoatMgr : TMonoSingleton<BoatMgr>
    {

		private List<TimeCreater> m_creaters;
        private Boat m_boat;
        private bool m_Moving;

        /// <summary>
        /// Points to the auto-fish spawner in m_creaters; CloseAutoFish sets it to null.
        /// </summary>
        private TimeCreater m_AutoFishCreater;


        public BoatMgr()
        {
        }

        public Boat GetBoat()
        {
            return m_boat;
        }

        public Vector3 GetTank()
        {
            Spine.Bone tankBone = m_boat.modelCtrl.modelAnim.GetTankBone();
            // The bone is updated first so the world position reflects the current pose.
            tankBone.Update();
            Vector3 result = tankBone.GetWorldPosition(m_boat.modelCtrl.GetTrans());
            return result;
        }

        public void Init(ResLoader loader)
        {

			m_creaters = new List<TimeCreater>();

            m_AutoFishCreater = new AutoFishCreater(5f);
            m_creaters.Add(m_AutoFishCreater);
			m_creaters.Add(new BirdCreater( TDConstTable.QueryFloat(ConstType.GEM_BIRD_SPAWNTIME,0)));

            m_Moving = false;

            m_boat = new Boat(loader, (int)DataClassHandler<GameData>.data.coreData.coreLvl);


		}

        public void LevelUp()
        {
            m_boat.LevelUp();   
            // After a level up, each spawner restarts its countdown with fresh jitter.
            m_creaters.ForEach((p)=>
            {
                p.Reset();
            });
        }

        public void NewGame()
        {
            m_creaters.ForEach((p) =>
            {
                p.Reset();
            });
            m_boat.LevelUp();   
        }

        public void ShowLevelUpEffect()
        {
        }

        /// <summary>
        /// 打到鱼播放坦克发射动画
        /// </summary>
        public void ShowGetFishAnim()
        {
            m_boat.modelCtrl.modelAnim.PlayTankAnim();
        }

		public void Tick(float dt)
		{
            // Skipping Tick freezes the countdowns rather than resetting them.
            if (!m_Moving)
            {
                m_creaters.ForEach((p) =>
                {
                    p.Tick(dt);

                });
            }
		}

        public void MoveBoat(bool isOut, float duration = 3f, System.Action callback = null)
        {
            m_Moving = true;

            // Killing earlier tweens stops a previous move's OnComplete from running. m_Moving
            // then stays true until this tween completes.
            this.transform.DOKill();

            var endY = this.transform.position.y;
            var endTargetY = 10f;
            var endEase = Ease.InSine;
            // Moving out starts from the current height and eases in to y = 10. Moving in starts
            // at y = -10 and eases out to y = 0.
            if (!isOut)
            {
                endY = -10f;
                endTargetY = 0f;
                endEase = Ease.OutSine;
            }
            this.transform.localPosition = new Vector3(0, endY, this.transform.localPosition.z);
            this.transform.DOMoveY(endTargetY, duration).SetEase(endEase).OnComplete(() =>
            {
                m_Moving = false;
                if (callback != null)
                    callback();
            });
        }

        /// <summary>
        /// 自动钓鱼
        /// </summary>
        public void OpenAutoFish()
        {
            // The new spawner starts a fresh countdown and takes the place of one still running.
            CloseAutoFish();
            m_AutoFishCreater = new AutoFishCreater(5f);
            m_creaters.Add(m_AutoFishCreater);
        }

        /// <summary>
        /// 关闭自动钓鱼
        /// </summary>
        public void CloseAutoFish()
        {
            // The Contains check turns a repeated call into a no-op.
            if (m_AutoFishCreater != null && m_creaters.Contains(m_AutoFishCreater))
            {    
                m_creaters.Remove(m_AutoFishCreater);
                m_AutoFishCreater = null; 
            }
        }
    }
}
