using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The wheel button's look: highlighted while a spin can be had by an ad.
    /// </summary>
    public class GamingWheelBtn : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_HighLight;

        public void ToHighLight()
        {
            m_HighLight.SetActive(true);
        }

        public void ToNormal()
        {
            m_HighLight.SetActive(false);
        }
    }
}
