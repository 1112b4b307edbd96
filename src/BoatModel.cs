/*
 * The visual part of the boat. It instantiates the boat prefab under the "BoatRoot" child of the
 * gameplay entity root, then hands it to BoatAnim to load that level's skeleton. It also starts
 * and releases a movement particle effect. LoadModelObject must run before GetTrans, which reads
 * m_ObjModel.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class BoatModel : EntityModel
    {
        /// <summary>
        /// The movement effect currently held, or null when none.
        /// </summary>
        private ParticleCtrller m_MoveEff;
        private BoatAnim m_Anim;

        public BoatModel(ResLoader loader) : base(loader)
        {
            m_Anim = new BoatAnim(this, loader);
        }

        public BoatAnim modelAnim
        {
            get {
                return m_Anim;
            }
        }

        public void LoadModelObject(int boatLevel)
        {

            // Returns with only an error log, so no boat object is created and BoatAnim gets no
            // skeleton.
            if (m_Loader == null)
            {
                Log.e("Loader should not be null, check init logic.");
                return;
            }

            var prefab = m_Loader.LoadSync("BoatPrefeb");
            m_ObjModel = Object.Instantiate(prefab, TMonoSingleton<GameplayMgr>.S.trsRootEntity.Find("BoatRoot")) as GameObject;
            m_ObjModel.name = "Boat";
            m_ObjModel.transform.localRotation = Quaternion.identity;
            m_ObjModel.transform.localPosition = new Vector3(0f, 0f, 0f);

            m_Anim.LoadAnim(m_ObjModel, boatLevel);
        }

        public Transform GetTrans()
        {
            return m_ObjModel.transform;
        }

		public void ShowMovingEff(bool state)
		{
			if (state) 
			{
                // The effect follows TrsModel, and the reference is kept so a later call with
                // false can release it.
                m_MoveEff = TMonoSingleton<EffectControl>.S.PlayBoatMoveEffect(TrsModel, 1);
                m_MoveEff.SetMaxTimeUseless();
			}
			else 
			{
				if(m_MoveEff != null)
				{
					// The reference is dropped after release, so a second call with false does
					// nothing.
					m_MoveEff.ResetMaxTimeUseful();
					m_MoveEff = null;
				}
			}
		}

    }
}
