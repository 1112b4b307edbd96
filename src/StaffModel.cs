/*
 * The visual part of the cat. It instantiates "CatPrefeb" under the "BoatRoot" child of the entity
 * root, 0.4 above BoatRoot's origin, and passes it to StaffAnim. StaffAnim exists from
 * construction but has no skeleton until LoadModelObject runs.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class StaffModel : EntityModel
    {
        private StaffAnim m_Anim;
        public StaffModel(ResLoader loader,int type) : base(loader)
        {
            m_Anim = new StaffAnim(this,type);
        }

        public StaffAnim modelAnim
        {
            get {
                return m_Anim;
            }
        }

        public void LoadModelObject()
        {

            // Returns with only a log, leaving no cat object and StaffAnim without a skeleton.
            if (m_Loader == null)
            {
                Log.e("Loader should not be null, check init logic.");
                return;
            }

            var prefab = m_Loader.LoadSync("CatPrefeb");
            m_ObjModel = Object.Instantiate(prefab, TMonoSingleton<GameplayMgr>.S.trsRootEntity.Find("BoatRoot")) as GameObject;
            m_ObjModel.name = "Cat";
            m_ObjModel.transform.localRotation = Quaternion.identity;
            m_ObjModel.transform.localPosition = new Vector3(0f, 0.4f, 0f);

            m_Anim.LoadAnim(m_ObjModel);
        }
        /// <summary>
        /// Requires LoadModelObject to have created the object first.
        /// </summary>
        public Transform GetTrans()
        {
            return m_ObjModel.transform;
        }
    }
}
