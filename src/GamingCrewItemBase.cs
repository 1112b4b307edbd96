using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A crew member's icon in the crew group.
    /// </summary>
    public class GamingCrewItemBase : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgIcon;
        [SerializeField]
        private Text m_TxtLevel;

        public void SetData(CrewInfo info, Sprite icon)
        {
            m_ImgIcon.sprite = icon;
            m_TxtLevel.text = string.Format("Lv.{0}", info.level);
        }
    }
}
