/*
 * Confirms starting a new game and, while open, shows the player's star total, current and total
 * fish experience and the resulting bonus. Opening registers CalcExp on the OnGainExp event and
 * fills the labels at once. When the hide animation starts, it unregisters that event and closes
 * the mask panel, and when it ends, the panel closes itself. Close, mask and back key only hide.
 * The new-game button reports the current level to analytics, hides, then starts the new game.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class NewGamePanel : AbstractAnimPanel 
    {
        [SerializeField]
        private Button m_MaskCloseButton = null;
        [SerializeField]
        private Button m_CloseButton = null;
        [SerializeField]
        private Button m_NewGameButton = null;

        [SerializeField]
        private Text m_TxtStars = null;
        [SerializeField]
        private Text m_TxtNowExp = null;
        [SerializeField]
        private Text m_TxtBonus = null;
        [SerializeField]
        private Text m_TxtTotalAdding = null;

        #region life cycle
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_MaskCloseButton.onClick.AddListener(OnClickClose);
            m_CloseButton.onClick.AddListener(OnClickClose);
            m_NewGameButton.onClick.AddListener(OnClickNewGame);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            // Paired with the UnRegister in OnPanelHideBegin, so the labels follow experience
            // changes only while the panel is showing.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGainExp, CalcExp);

            // Fills the labels immediately; CalcExp does not read its key, so any value works
            // here.
            CalcExp(0);
        }

        private void CalcExp(int key, params object[] param)
        {
            m_TxtStars.text = DataClassHandler<GameData>.data.fishData.CalcTotalStar().ToString();
            m_TxtNowExp.text = DataClassHandler<GameData>.data.fishData.enableFishExp.ToString();
            // The total is cast to int before display, dropping any fractional part.
            m_TxtTotalAdding.text = ((int)DataClassHandler<GameData>.data.fishData.totalFishExp).ToString();
            // The bonus percent is stars times enabled experience, e.g. 12 stars and 5 experience
            // show "60%".
            m_TxtBonus.text = string.Format("{0}%", DataClassHandler<GameData>.data.fishData.CalcTotalStar() * DataClassHandler<GameData>.data.fishData.enableFishExp);

        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();

            m_MaskCloseButton.onClick.RemoveAllListeners();
            m_CloseButton.onClick.RemoveAllListeners();
            m_NewGameButton.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();

            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGainExp, CalcExp);
            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }
        #endregion


        private void OnClickClose()
        {
            HideSelfWithAnim();
        }

        private void OnClickNewGame()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("NewGame", DataClassHandler<GameData>.data.nowLevel.ToString());
            HideSelfWithAnim();
            // Hiding starts first; the animation finishes later and closes the panel through
            // OnPanelHideComplete.
            TMonoSingleton<GameplayMgr>.S.NewGame();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
