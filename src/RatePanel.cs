/*
 * Asks the player to rate the game with five star toggles or with OK and cancel buttons. Picking a
 * star lights it and every star before it and logs the pick. The fifth star also opens the store
 * rating page, and then the panel hides. OK opens the rating page too, while cancel just hides.
 * However the panel closes, the end of the hide animation sets the "HasRate" preference to 1.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RatePanel : AbstractAnimPanel     
    {
        [SerializeField]
        private Button m_OKButton = null;
        [SerializeField]
        private Button m_CancelButton = null;

        [SerializeField]
        private Toggle[] m_StarToggles = null;

        private ResLoader m_Loader = null;

        #region life cycle
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_OKButton.onClick.AddListener(OnClickOKButton);
            m_CancelButton.onClick.AddListener(OnClickCancelButton);

            // ShowStar uses this loader to find the filled star sprite.
            m_Loader = ResLoader.Allocate("RatePanel");

            for (int i = 0; i < m_StarToggles.Length; i++)
            {
                // Copied so each listener keeps its own index rather than the shared loop
                // variable.
                int index = i;
                // Only a toggle turning on reacts; ShowStar lights the stars below it without
                // notifying, so one pick runs one pass.
                m_StarToggles[i].onValueChanged.AddListener((isSelect) =>
                    {
                        if (isSelect)
                        {
                            ShowStar(index);
                        }
                    });
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();

            // Set on every close, including cancel and the back key, not only after rating.
            PlayerPrefs.SetInt("HasRate", 1);   
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
        #endregion

        private void OnClickOKButton()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            TSingleton<SocialMgr>.S.OpenMarketRatePage();
            HideSelfWithAnim();
        }

        private void OnClickCancelButton()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        private void ShowStar(int index)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("RateStar", index.ToString());
            // Lights stars 0 through index, e.g. picking the third star (index 2) fills three.
            for (int i = 0; i <= index; i++)
            {
                m_StarToggles[i].SetIsOnWithoutNotify(true);
                m_StarToggles[i].GetComponent<Image>().sprite = GameExtensions.FindSprite(m_Loader, "SideSpritesData", "ui-RightSidebar-11-Star");
            }

            // Index 4 is the fifth star, so only a top rating goes on to the store page.
            if (index == 4)
            {
                Log.i("OpenMarketRatePage");
                TSingleton<SocialMgr>.S.OpenMarketRatePage();
            }

            HideSelfWithAnim();
        }
    }
}
