/*
 * A settings popup that toggles sound, switches graphics quality, edits a stored player name, and
 * has buttons that add coins and gems or start a subscription purchase. Opening refreshes each
 * label from its stored source. Each change writes the setting and then redraws its own label. The
 * close buttons and the back key play the hide animation, and when it ends the mask and the panel
 * close.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{	
	public class SettingPanel : AbstractAnimPanel 
    {
        [SerializeField]
        private Button m_BtnCloseMask = null;
        [SerializeField]
        private Button m_BtnClose = null;
        [SerializeField]
        private Button m_BtnQuality = null;
        [SerializeField]
        private Button m_BtnMusic = null;
        [SerializeField]
        private Button m_BtnCheat = null;

        [SerializeField]
        private InputField m_NameInput = null;
        [SerializeField]
        private Button m_BtnSub = null;

        #region life cycle
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnCloseMask.onClick.AddListener(OnClickClose);
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnQuality.onClick.AddListener(OnClickQuality);
            m_BtnMusic.onClick.AddListener(OnClickMusic);
            m_NameInput.onEndEdit.AddListener(OnNameEdit);
            m_BtnCheat.onClick.AddListener(OnClickCheat);
            // The subscription button is optional and is wired only when assigned.
            if (m_BtnSub != null)
            {
                m_BtnSub.onClick.AddListener(OnClickSub);
            }
        }

        protected override void OnOpen()
		{
			base.OnOpen();

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            // Labels are read fresh on each open rather than kept from the last time.
            UpdateMusic();
            UpdateQuality();
            UpdateName();
		}

		protected override void BeforDestroy()
		{
			base.BeforDestroy();
            m_BtnCloseMask.onClick.RemoveAllListeners();
            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnQuality.onClick.RemoveAllListeners();
            m_BtnCheat.onClick.RemoveAllListeners();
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

        private void OnClickQuality()
        {
            TMonoSingleton<EffectControl>.S.SwitchQuality();
            UpdateQuality();
        }

        private void OnClickMusic()
        {
            // Music and sound are each flipped, not set to one value, and the label follows
            // isMusicEnable only.
            TMonoSingleton<AudioMgr>.S.isMusicEnable = !TMonoSingleton<AudioMgr>.S.isMusicEnable;
            TMonoSingleton<AudioMgr>.S.isSoundEnable = !TMonoSingleton<AudioMgr>.S.isSoundEnable;
            UpdateMusic();
        }

        private void OnClickCheat()
        {
            // Adds fixed amounts on each press: 100000000000000 coins and 72 gems.
            PlayerInfoMgr.AddCoins(100000000000000L);
            PlayerInfoMgr.AddGems(72);
        }

        private void OnClickSub()
        {
            // Nothing happens when no subscriber is available.
            if (TMonoSingleton<PurchaseMgr>.S.subscriber != null)
            {
                TMonoSingleton<PurchaseMgr>.S.subscriber.MakePurchase("cat_idle_fishing_hook_game_sub1", "subs", null);
            }
        }

        private void UpdateMusic()
        {
            m_BtnMusic.GetComponentInChildren<Text>().text = TMonoSingleton<AudioMgr>.S.isMusicEnable ? "SOUND:ON" : "SOUND:OFF";
        }

        private void UpdateQuality()
        {
            // A stored 1 reads as high and any other value as low; with nothing stored it shows
            // high.
            m_BtnQuality.GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Quailty123123", 1) == 1 ? "QUALITY:HIGH" : "QUALITY:LOW";
        }

        private void UpdateName()
        {
            // "UserName" is shown until a name has been stored.
            m_NameInput.text = PlayerPrefs.GetString("username12435", "UserName");
        }

        private void OnNameEdit(string value)
        {
            // Saves when editing ends, including an empty string, then writes the stored value
            // back into the field.
            PlayerPrefs.SetString("username12435", value);
            UpdateName();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }

}
