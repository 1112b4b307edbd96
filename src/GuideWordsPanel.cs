/*
 * Shows a titled text box and slides its frame to a position passed in by the caller. OnPanelOpen
 * fills both texts from the language table, stores the target and calls Update at once. Unity also
 * runs Update every frame, and it starts a new move whenever the target's x or y differs from the
 * last position it moved to. Hiding closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class GuideWordsPanel : AbstractAnimPanel
    {
        [SerializeField] Button m_BtnMask = null;
        [SerializeField] Text m_TxtTitle = null;
        [SerializeField] Text m_TxtWords = null;

        [SerializeField]protected Transform m_TrsWordsFrame = null;
        [SerializeField]protected Vector3 m_TarPos = Vector3.zero;
        protected Vector3 m_OldPos = Vector3.zero;

        protected override void OnPanelOpen(params object[] args)
        {
            // Needs at least args[1] through args[3]; args[0] is not read here.
            if (args == null || args.Length < 4) return;

            m_TxtTitle.text = TDLanguageTable.Get(args[1].ToString());
            m_TxtWords.text = TDLanguageTable.Get(args[2].ToString());

            m_TarPos = Helper.String2Vector2(args[3].ToString(), '|');

            m_BtnMask.gameObject.SetActive(true);
            // An optional fifth argument, "true" or "false", decides whether the mask button stays
            // visible; without it the mask is shown.
            if (args.Length > 4)
            {
                bool isActive = bool.Parse(args[4].ToString());
                m_BtnMask.gameObject.SetActive(isActive);
            }

            Update();
        }
            
        void Update()
        {
            if (m_TarPos.x != m_OldPos.x || m_TarPos.y != m_OldPos.y)
            {
                // Killing without completing stops a running move where it is, so the new 0.3 s
                // move starts from the frame's current spot.
                m_TrsWordsFrame.transform.DOKill(false);
                m_TrsWordsFrame.transform.DOLocalMove(m_TarPos, 0.3f);
                m_OldPos = m_TarPos;
            }
        }

        protected override void OnPanelHideComplete() 
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        } 
    }
}
