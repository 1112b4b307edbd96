using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Not derived from MotivationBoxBase. This group is keyed by fish id and reports OnStarClaim
    /// instead of OnBoxRemove.
    /// </summary>
    public class MotivationFishGroup : MonoBehaviour
    {
        public  Text txtName;
        public  Text txtVal;
        public  Image m_Icon;
        public  Button btnClaim;

        protected Text m_TxtBtn;
        protected BoxDataRecorder m_Data;
        protected GameObject m_StarObj;
        int m_FishID;
        void Awake()
        {
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

        public void OnOpen(int id, GameObject obj)
        {
            m_StarObj = obj;
            m_FishID = id;
            btnClaim.onClick.AddListener(OnClaim);
            btnClaim.interactable = true;
            // The id must exist in TDFishTable, because the fish is used without a null check.
            TDFish fish = TDFishTable.GetData(m_FishID);
            txtName.text = TDLanguageTable.Get(fish.fishName);
            txtVal.text = TDLanguageTable.Get(fish.fishDes);
            ResLoader loader = ResLoader.Allocate("FishGroup");
            m_Icon.sprite = loader.FindSprite("ArchiveSpritesData", fish.fishIcon);
            m_TxtBtn.text = "OK";
        }

        public void OnClose()
        {
            if (gameObject.activeSelf)
            {
                // Closing while active claims the fish not claimed yet, so dismissal counts as a
                // claim. It runs before m_StarObj is cleared so the event still carries the star.
                if (m_StarObj != null)
                    OnClaim();
                btnClaim.onClick.RemoveListener(OnClaim);
                m_Data = null;
                m_StarObj = null;
            }
        }

        void OnClaim()
        {
            DataClassHandler<GameData>.data.fishData.ClaimFishId(m_FishID);
            if (m_StarObj != null)
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnStarClaim, m_StarObj);
            // The claimed star is let go, so neither the button nor the close claims it again.
            btnClaim.onClick.RemoveListener(OnClaim);
            m_StarObj = null;
        }
    }
}
