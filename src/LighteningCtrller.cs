/*
 * Plays a lightning effect by flickering the alpha of a mesh's material. Each enable starts three
 * bursts. In a burst the colour changes on the first frame after more than 0.05 s, alternating
 * between clear and a randomly chosen strong or weak white. After a burst the mesh is cleared and
 * a random rest follows before the next one. m_RestingTime doubles as the state flag: negative
 * means flashing, otherwise it is the rest length being waited out.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Ixberex;

    public class LighteningCtrller : MonoBehaviour
    {
        public MeshRenderer renderer;

        float m_Timer = 0;
        float m_RestingTime = 0;
        int m_LightingCount = 0;
        int m_TotalCount = 0;

        Color m_Clear = new Color(1, 1, 1, 0);
        Color m_Weak = new Color(1, 1, 1, 0.4f);
        Color m_Strong = new Color(1, 1, 1, 0.6f);

        void Awake()
        {
            renderer.sortingOrder = 50;
        }

        void OnEnable()
        {
            renderer.material.color = m_Weak;
            m_Timer = 0f;
            // -1 puts Update in the flashing state, so the first burst starts at once.
            m_RestingTime = -1f;
            m_LightingCount = RandomHelper.Range(5, 8);
            m_TotalCount = 3;
        }

        void Update()
        {
            if (renderer != null && m_TotalCount > 0)
            {
                m_Timer += Time.deltaTime;

                // 灯光静置中
                if (m_RestingTime < 0)
                {
                    // 闪烁
                    if (m_LightingCount > 0 && m_Timer > 0.05f)
                    {
                        var alpha = (RandomHelper.Range(0, 2) > 0) ? m_Strong : m_Weak;
                        // Even counts show light and odd counts clear, so a count of 6 gives on,
                        // off, on, off, on, off.
                        renderer.material.color = (m_LightingCount % 2 == 0) ? alpha : m_Clear;
                        m_LightingCount--;

                        m_Timer = 0;
                        if (m_LightingCount <= 0)
                        {
                            // 进入静置状态
                            m_RestingTime = RandomHelper.Range(4f, 6f);
                            // Once the third burst ends this reaches 0, Update stops doing
                            // anything and the mesh stays clear until the next enable.
                            m_TotalCount -= 1;
                            renderer.material.color = m_Clear;
                        }
                    }
                }
                else
                {
                    if (m_Timer > m_RestingTime)
                    {
                        // 静置完成
                        m_RestingTime = -1;
                        m_LightingCount = RandomHelper.Range(5, 8);
                        m_Timer = 0;
                    }
                }

            }
        }
    }
}
