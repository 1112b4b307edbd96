/*
 * A weekly sign-in popup that hands itself to each reward slot once. On each open it fills slot i
 * with sign table row i + 1 and enables only the slot for the day that can be claimed now. A claim
 * in a slot hides this panel, and when the hide finishes the mask and the panel close.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class SignPanel : AbstractAnimPanel 
    {
        [SerializeField]
        private Button m_CloseBtn = null;

        [SerializeField]
        private SignRewardPrefeb[] m_Signs = null;

        

        private ResLoader m_Loader = null;

		#region life cycle
		protected override void OnUIInit()
		{
			base.OnUIInit();

            m_CloseBtn.onClick.AddListener(OnClickClose);
            m_Loader = ResLoader.Allocate("SignPanel");

            for (int i = 0; i < m_Signs.Length; i++)
            {
                // Slots keep this panel so a claim can hide it.
                m_Signs[i].Init(this);
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            for (int i = 0; i < m_Signs.Length; i++)
            {
                m_Signs[i].SetData(m_Loader, TDSignTable.GetData(i + 1));
                // Only the slot at signAbleIndex can be pressed, e.g. index 2 enables the third
                // slot, which holds row 3.
                m_Signs[i].BgButton.interactable = i == TSingleton<SignSystem>.S.weekSignState.signAbleIndex;
            }
        }

        protected override void BeforDestroy()
		{
			base.BeforDestroy();

            m_CloseBtn.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();
        }
        #endregion

        private void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }
    }
}
