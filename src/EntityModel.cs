/*
 * A base component that holds a resource loader and the GameObject that a subclass loads and
 * assigns to m_ObjModel.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game

{
    public class EntityModel : BaseComponent
    {
        protected ResLoader m_Loader;
        protected GameObject m_ObjModel;

        public EntityModel(ResLoader loader)
        {
            m_Loader = loader;
        }

        public Transform TrsModel
        {
            // Returns null before a model is loaded or after OnDestory.
            get { return m_ObjModel == null ? null : m_ObjModel.transform; }
        }

        public GameObject ObjModel
        {
            get
            {
                return m_ObjModel;
            }
        }

        public override void OnDestory()
        {
            // Only the reference is dropped; the GameObject itself is not destroyed here.
            m_ObjModel = null;
        }
    }

}
