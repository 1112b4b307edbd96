/*
 * Base for the box reward groups in the reward panel. OnOpen stores the box record and its scene
 * object, hooks the claim button and lets the subclass fill its texts through SetInfo. OnClaim
 * removes the record from game data and announces the object with OnBoxRemove; subclasses grant
 * their reward before calling it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class MotivationBoxBase : MonoBehaviour
    {
        public Text txtType;
        public Text txtName;
        public Text txtVal;
        public Button btnClaim;

        protected Text m_TxtBtn;
        protected BoxDataRecorder m_Data;
        protected GameObject m_BoxObj;

        void Awake()
        {
            // The button's child Text is cached once so subclasses can relabel it.
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

		public virtual void OnOpen(BoxDataRecorder data, GameObject obj)
        {
            m_BoxObj = obj;
            m_Data = data;
            btnClaim.onClick.AddListener(OnClaim);
            btnClaim.interactable = true;
            SetInfo();
        }

        public virtual void OnClose()
        {
            // Inactive groups skip clearing, so only the group that was opened drops its record
            // and listener.
            if (gameObject.activeSelf)
            {
                m_Data = null;
                m_BoxObj = null;
                btnClaim.onClick.RemoveListener(OnClaim);
            }
        }

        protected virtual void SetInfo()
        {

        }

        protected virtual void OnClaim()
        {
            DataClassHandler<GameData>.data.boxData.RemoveBox(m_Data);

            if (m_BoxObj != null)
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnBoxRemove, m_BoxObj);
            // The claimed box is let go, so neither its button nor the close pays it again.
            btnClaim.onClick.RemoveListener(OnClaim);
            m_Data = null;
        }
    }
}
