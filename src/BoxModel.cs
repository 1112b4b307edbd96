/*
 * The visual part of a box. It takes a pooled instance of the prefab and parents it under the
 * gameplay entity root at the start position with a small random tilt. It then picks the body
 * sprite and scale from the box data, loading sprites from "BundleSpritesData" through the loader.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 箱子模型
    /// </summary>
    public class BoxModel : EntityModel
    {
        private SpriteRenderer m_Renderer;

        public BoxModel(ResLoader loader) : base(loader)
        {

        }

        public void LoadModelObject(string prefab, Vector3 startPos, Box.BoxTmpData data)
        {

            if (m_Loader == null)
            {
                Log.e("Loader should not be null, check init logic.");
                return;
            }

            // The object comes from the pool rather than Instantiate, which is why Box recycles it
            // on destruction.
            m_ObjModel = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(prefab);
			m_ObjModel.transform.SetParent(TMonoSingleton<GameplayMgr>.S.trsRootEntity);
            m_ObjModel.name = prefab;
            // Tilts up to 10 degrees either way. Coin boxes later replace this with a full random
            // spin.
            m_ObjModel.transform.localEulerAngles = new Vector3(0f, 0f, RandomHelper.Range(-10f, 10f));
            m_ObjModel.transform.localPosition = startPos;

            // The prefab needs a child named "Body" that carries a SpriteRenderer.
            m_Renderer = m_ObjModel.transform.Find("Body").GetComponent<SpriteRenderer>();

            GetBoxSprite(data);
        }

        //根据不同类型箱子转换显示图片
        private void GetBoxSprite(Box.BoxTmpData data)
        {
            string spriteName = null;
            switch (data.type)
            {
                case BoxTypeEnum.Coin:
                    spriteName = "box_coin";
                    m_ObjModel.transform.localEulerAngles = new Vector3(0,0, RandomHelper.Range(0, 360f));
                    m_Renderer.transform.localScale = new Vector3(0.6f,0.6f,0f);
                    break;
                case BoxTypeEnum.Gem:
                    spriteName = "box_gem";
                    m_Renderer.transform.localScale = new Vector3(0.4f,0.4f,0f);
                    break;
                case BoxTypeEnum.Equipment:
                    // Amount holds the zero-based rank here, so rank 0 shows "box_item1".
                    spriteName = string.Format("box_item{0}", data.amount + 1);
                    m_Renderer.transform.localScale = new Vector3(0.42f,0.42f,0f);
                    break;
            }
            // For types outside the switch, the allocated object keeps whatever sprite it already
            // has.
            if (!string.IsNullOrEmpty(spriteName))
            {
                m_Renderer.sprite = GameExtensions.FindSprite(m_Loader, "BundleSpritesData", spriteName);
            }

        }
    }
}
