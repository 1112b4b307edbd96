/*
 * Shows the knife's particle object and trail while drawing is on, and hides both when it is off.
 * When off, the node is also moved to (-100000, -100000, 0).
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{ 
    public class KnifeNood : MonoBehaviour
    {
        [SerializeField]
        GameObject m_Particle;

        [SerializeField]
        TrailRenderer m_Renderer;

        public void SetDraw(bool isActive)
        {
            m_Particle.gameObject.SetActive(isActive);
            m_Renderer.enabled = isActive;

            // KnifeLine calls this every frame, so the node stays there for as long as drawing is
            // off.
            if (isActive == false)
            {
                transform.position = new Vector3(-100000, -100000, 0);
            }
        }
    }
}
