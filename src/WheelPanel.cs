/*
 * Panel hosting a wheel bonus item. On UI init it links the wheel to this panel and routes both
 * the close button and the mask button to one close handler. Opening also opens the engine mask
 * panel and shows a message when offline. Closing plays a click sound, starts the hide animation
 * and shows the gaming panel again. When hiding completes, the mask closes and the panel closes
 * itself.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using UnityEngine;
    using UnityEngine.UI;

	public class WheelPanel : AbstractAnimPanel
	{
		[SerializeField] private WheelBonusItem m_Wheel;
		[SerializeField] private Button m_CloseButton;
		[SerializeField] private  Button m_CloseMaskButton;  
		protected override void OnUIInit ()
		{
			base.OnUIInit ();
			m_Wheel.OnInit ();
			m_Wheel.SetPanel (this);
			m_CloseButton.onClick.AddListener (OnClickClose);
			m_CloseMaskButton.onClick.AddListener(OnClickClose);

		}

		protected override void OnOpen ()
		{
			base.OnOpen ();
			OpenDependPanel<EngineUI> (EngineUI.MaskPanel);
			if (!TMonoSingleton<GameplayMgr>.S.CheckisOnline ()) {
				TSingleton<FloatMessage>.S.ShowMsg ("Without the Internet, you'll miss out on a lot of rewards");
			}
		}

		protected override void OnPanelOpen (params object[] args)
		{
			base.OnPanelOpen (args);
		}
		protected override void BeforDestroy ()
		{
			base.BeforDestroy ();
			m_Wheel.BeforeDestroy ();
		}
		protected override void OnPanelHideComplete ()
		{
			base.OnPanelHideComplete ();
			// The mask opened in OnOpen is closed only here, after the hide animation has
			// finished.
			CloseDependPanel<EngineUI> (EngineUI.MaskPanel);
			CloseSelfPanel ();
		}

		void OnClickClose ()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			HideSelfWithAnim ();
			var gamingPanel = TMonoSingleton<UIMgr>.S.FindPanel (UIID.GamingPanel) as GamingPanel;
			if (gamingPanel != null) {
				// This runs right after the hide starts, before OnPanelHideComplete.
				gamingPanel.Show (true);
			}
		}
	}
}
