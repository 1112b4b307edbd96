/*
 * Sets up and steers the shadow sprite on a fish object's child named "renderer". LoadRenderer
 * must be called before FaceToDir or SetShow, since both use the SpriteRenderer it finds.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class FishRenderer
    {
        private SpriteRenderer m_Renderer;
        private FishModel m_Model;
        private ResLoader m_Loader;

        public FishRenderer(FishModel model, ResLoader loader)
        {
            m_Model = model;
            m_Loader = loader;
        }

        public void LoadRenderer(GameObject modelObj, TDFish data)
        {
            m_Renderer = modelObj.transform.Find("renderer").GetComponent<SpriteRenderer>();
            // Draws behind sprites at the default order.
            m_Renderer.sortingOrder = -10;
            m_Renderer.sprite = m_Loader.FindSprite("BundleSpritesData", data.fishShadow);
            // Rotated a quarter turn so the sprite lines up with the swim direction.
            m_Renderer.transform.rotation = Quaternion.Euler(0, 0, -90);
            m_Renderer.gameObject.SetActive(true);
        }

        public void FaceToDir(Vector3 dir)
        {
            m_Renderer.transform.rotation = Quaternion.LookRotation(m_Model.TrsModel.forward, dir);
        }

        /// <summary>
        /// The flag goes straight to SetActive, so true shows the sprite.
        /// </summary>
        public void SetShow(bool isHide)
        {
            m_Renderer.gameObject.SetActive(isHide);
        }
    }
}
