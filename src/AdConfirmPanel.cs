/*
 * A confirmation dialog shown before watching an ad. The opener passes an Action as the first open
 * argument, and pressing OK runs that action once, saves the "always" toggle to PlayerPrefs and
 * then closes. The close button, the mask and cancel each play the click sound and start the hide
 * animation, and OK does the same after its own work. The panel only really closes when that
 * animation reports completion, and the pending callback is dropped at that point. Listeners are
 * attached in OnUIInit and removed in BeforDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Ixberex;

using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    public class AdConfirmPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TxtTitle;

        [SerializeField]
        private Text m_TxtDesc;
        
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Button m_BtnCloseMask;

        [SerializeField]
        private Button m_BtnOk;
        
        [SerializeField]
        private Button m_BtnCancel;

        [SerializeField]
        private Toggle m_ToggleAlways;

        /// <summary>
        /// Mirrors the toggle. It is only written to PlayerPrefs when OK is pressed, so toggling
        /// and then cancelling saves nothing.
        /// </summary>
        private bool m_Always;

        public Action adCallback;

        #region override APIs

        protected override void OnUIInit()
        {
            base.OnUIInit();
            
            this.m_TxtTitle.text = TDLanguageTable.Get("Watch_Ad_Title");
            this.m_TxtDesc.text = TDLanguageTable.Get("Watch_Ad_Des");
            
            this.m_BtnClose.onClick.AddListener(this.CloseSelf);
            this.m_BtnCloseMask.onClick.AddListener(this.CloseSelf);
            this.m_BtnCancel.onClick.AddListener(this.CloseSelf);
            this.m_BtnOk.onClick.AddListener(this.OnClickOk);
            this.m_ToggleAlways.onValueChanged.AddListener(this.OnToggleRecord);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            if ((args != null) && (args.Length > 0))
            {
                // The `as` cast yields null for a first argument that is not an Action, so OK then
                // only saves the preference and closes.
                adCallback = args[0] as Action;
            }
        }
        
        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            
            this.m_BtnClose.onClick.RemoveAllListeners();
            this.m_BtnCloseMask.onClick.RemoveAllListeners();
            this.m_BtnCancel.onClick.RemoveAllListeners();
            this.m_BtnOk.onClick.RemoveAllListeners();
            this.m_ToggleAlways.onValueChanged.RemoveAllListeners();
        }

        #endregion
        
        #region private APIs

        private void CloseSelf()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            
            this.HideSelfWithAnim();
        }
        
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            
            // Clearing the callback here means a dialog that was cancelled never carries its
            // callback into the next open.
            adCallback = null;

            this.CloseSelfPanel();
        }
        
        private void OnClickOk()
        {
            if (m_Always)
            {
                DataAnalysisMgr.S.CustomEventLifeCircleSingle("UpgradeAlwaysAD");
            }
            
            // The key is written as 1 or 0 on every OK, so unticking the toggle and confirming
            // overwrites a 1 that was saved earlier.
            PlayerPrefs.SetInt("UpgradeNoAdPopUp3365123", this.m_Always ? 1 : 0);
            
            if (this.adCallback != null)
            {
                this.adCallback();
                
                // The callback is nulled right after it runs, so a second OK press during the hide
                // animation does not start the ad again.
                this.adCallback = null;
            }

            this.CloseSelf();
        }
        
        private void OnToggleRecord(bool isOn)
        {
            this.m_Always = isOn;
        }

        #endregion
    }
}
