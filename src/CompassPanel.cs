/*
 * Shows the compass map. On init it builds one marker per map row, wires the close, back and
 * archive buttons, registers for map level-up and new-game events and starts the background
 * animations. Each level-up moves the unlock page to the next map, pulses that map's marker and
 * redraws every marker. Closing hides the panel with its animation and shows the gaming panel
 * again, and the panel closes itself once the hide animation completes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace SydaTia.Game
{
	public class CompassPanel : AbstractAnimPanel 
	{
		[SerializeField]
        private Button m_BtnMaskClose;
        [SerializeField]
        private Button m_BtnBack;

        [SerializeField]
        private GameObject m_LevelPrefeb;
        [SerializeField]
        private Transform m_LevelRoot;
        [SerializeField]
        private CompassUnlockPage m_UnlockPage;

		/// <summary>
		/// Markers in map order: entry k holds map id k + 1, filled by InitLevel.
		/// </summary>
		private List<CompassLevelPrefeb> m_Levels;
        # region Bg
        [SerializeField]
        private ScrollRect m_Scroll;
        [SerializeField]
        private NewGameItem m_ItemNewGame;
        [SerializeField]
        private Button m_ArchiveButton;
        [SerializeField]
        private GameObject[] m_BigWaves;
        [SerializeField]
        private GameObject[] m_SmallWaves;
        [SerializeField]
        private GameObject[] m_Clouds;
        #endregion

        [SerializeField]
        private GameObject[] m_PointGos;


        # region LifeLife 
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnMaskClose.onClick.AddListener(CloseSelf);
            m_BtnBack.onClick.AddListener(CloseSelf);
            m_ArchiveButton.onClick.AddListener(OnClickArchive);
            Anim.PlayBreathEffect(m_ArchiveButton.transform, 0.6f, 2f, -1);
            // Both registrations are removed in BeforDestroy.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.Register<EventID>(EventID.NewGame, NewGame);
            InitLevel();
            DOTween.To(()=> { return m_Scroll.verticalScrollbar.value = 0;}, v => { m_Scroll.verticalScrollbar.value = v; }, 0, 0.1f).SetEase(Ease.InElastic);

            // Even-indexed big waves move toward -600 and odd ones toward 600, and small waves
            // alternate in the same way, so neighbours drift in opposite directions.
            for(int i = 0;i < m_BigWaves.Length;i++)
            {
                Anim.PlayMoveX(m_BigWaves[i].transform, i % 2 == 0 ? -600 : 600, 4.2f);
            }
            for (int i = 0; i < m_SmallWaves.Length; i++)
            {
                Anim.PlayMoveUpDown(m_SmallWaves[i].transform, i%2 == 0 ? 3.2f : -3.2f, 1.4f);
            }
            foreach (var v in m_Clouds)
            {
                // A 0 sends the cloud left by 26, any other value right.
                int direct = RandomHelper.Range(0, 2);
                Anim.PlayPingPongMoveX(v.transform, direct == 0 ? -26 : 26, 1.4f);
            }

            Anim.PlayMoveUpDown(m_BtnBack.transform, 15, 2.2f);
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnMaskClose.onClick.RemoveAllListeners();
            m_BtnBack.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.NewGame, NewGame);
        }
        #endregion

        #region ButtonCallBack

        private void CloseSelf()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Side");
            HideSelfWithAnim();
            // The gaming panel is shown again only when the UI manager currently finds it.
            GamingPanel gameing = TMonoSingleton<UIMgr>.S.FindPanel<UIID>(UIID.GamingPanel) as GamingPanel;
            if (gameing != null)
                gameing.Show(true);
        }
        #endregion

        protected override void OnPanelShowBegin()
        {
            base.OnPanelShowBegin();
            m_ItemNewGame.OnOpen();
            // Scrolls in proportion to progress; the 1f keeps the division in floats, so nowLevel
            // 5 of 20 maps gives 0.25 rather than 0.
            m_Scroll.verticalNormalizedPosition = DataClassHandler<GameData>.data.nowLevel * 1f / TDMapTable.count;
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();
            m_ItemNewGame.OnClose();
            
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The panel closes itself only after its hide animation ends.
            CloseSelfPanel();
        }

        private void InitLevel()
        {
            // Hand-placed positions of the first ten markers, bottom to top.
            List<Vector3> vectors = new List<Vector3>();
            vectors.Add(new Vector3(159f, -2373, 0));
            vectors.Add(new Vector3(165, -1972, 0));
            vectors.Add(new Vector3(185, -1470, 0));
            vectors.Add(new Vector3(40, -1098, 0));
            vectors.Add(new Vector3(-36, -757, 0));
            vectors.Add(new Vector3(89, -273, 0));
            vectors.Add(new Vector3(13, 212, 0));
            vectors.Add(new Vector3(109, 693, 0));
            vectors.Add(new Vector3(113, 1220, 0));
            vectors.Add(new Vector3(38, 1612, 0));
            m_Levels = new List<CompassLevelPrefeb>();
            for (int i = 0; i < TDMapTable.count; ++i)
            {
                GameObject go = GameObject.Instantiate(m_LevelPrefeb, m_LevelRoot, false) as GameObject;
                if (i < 10)
                {
                    go.transform.localPosition = vectors[i];
                }
                else
                {
                    // Markers past the tenth follow a line: i = 10 sits at (100, 400) and each
                    // next one 30 further left and 150 higher.
                    go.transform.localPosition = new Vector3(400 - i * 30, -1100 + i * 150, 0);
                }
                go.transform.localScale = Vector3.one;
                var level = go.GetComponent<CompassLevelPrefeb>();
                // Map ids start at 1, so marker i shows map i + 1.
                level.SetData(this, TDMapTable.GetData(i + 1));
                
                m_Levels.Add(level);
            }
            // Runs the level-up handling once so the unlock page and markers reflect the saved
            // progress.
            OnLevelUp(0);
        }

        public CompassLevelPrefeb GetLevel(int level)
        {
            // Zero-based: index k is the marker of map k + 1, and an index at or past the marker
            // count throws.
            return m_Levels[level];
        }

        private void OnLevelUp(int key, params object[] param)
        {
            // The unlock page targets the map after the last reached one.
            m_UnlockPage.SetLevel(this, DataClassHandler<GameData>.data.nowLevel + 1);

            // m_Levels[nowLevel] is the first locked map's marker; when every map is reached there
            // is none, so the pulse is skipped.
            if (DataClassHandler<GameData>.data.nowLevel < TDMapTable.count)
            {
                Anim.PlayBreathEffect(m_Levels[DataClassHandler<GameData>.data.nowLevel].transform, 1.2f, 0.3f);
            }
            m_Levels.ForEach(p=>p.UpdateUI());
        }

        private void NewGame(int key, params object[] param)
        {
            HideSelfWithAnim();
        }
        #region Button CallBack
        private void OnClickArchive()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ArchivePanel);
        }
        #endregion
    }
}
