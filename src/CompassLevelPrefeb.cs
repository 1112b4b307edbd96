/*
 * Draws one map-level marker on the compass. SetData stores the owning panel and map row and
 * redraws at once. UpdateUI, which the panel also calls after a level-up, shows reached levels
 * with their icon and locked ones with the lock.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class CompassLevelPrefeb : MonoBehaviour
    {
        [SerializeField]
        private Image m_IconImage;
        [SerializeField]
        private Image m_BgImage;

        [SerializeField]
        private GameObject m_LockedGo;

        private TDMap m_Data;
		private AbstractPanel m_Panel;

        private void OnDestroy()
        {
            m_Data = null;
        }

        public void SetData(AbstractPanel panel,TDMap data)
        {
            m_Panel = panel;
            m_Data = data;
            UpdateUI();
        }

        public void UpdateUI()
        {
            // A marker with no row, before SetData or after OnDestroy, is left unchanged.
            if(m_Data == null)
            {
                return;
            }

            // A map counts as reached when its id is at most nowLevel; reached ones are full size
            // on blue, locked ones 0.8 size on grey.
            if(m_Data.id <= DataClassHandler<GameData>.data.nowLevel)
            {
                m_LockedGo.gameObject.SetActive(false);
                m_IconImage.gameObject.SetActive(true);
                m_IconImage.sprite = m_Panel.FindSprite(m_Data.mapIcon, false); 
                this.gameObject.transform.localScale = Vector3.one;
                m_BgImage.color = new Color(11/255f, 114/255f, 175/255f, 1);
            }
            else
            {
                m_IconImage.gameObject.SetActive(false);
                m_LockedGo.gameObject.SetActive(true);
                this.gameObject.transform.localScale = Vector3.one * .8f;
                m_BgImage.color = new Color(0.462f,0.462f,0.462f,1);
            }
        }
    }

}
