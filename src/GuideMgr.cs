using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The first-run guide: words and a hand over the water until the player's first touch. Its
    /// end is remembered, and from then on the sign-in shows.
    /// </summary>
    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        private const string GUIDE_DONE_KEY = "FirstShowSign";

        public void StartGuideTrack()
        {
            if (PlayerPrefs.GetInt(GUIDE_DONE_KEY, 0) == 1)
            {
                return;
            }
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GuideWordsPanel, 0, "Guide_Title", "Guide_Words", "0|-300");
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TempGuidePanel);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnPanelUpdate, OnPanelUpdate);
        }

        /// <summary>
        /// The hand panel closes itself on the first touch, which ends the guide.
        /// </summary>
        private void OnPanelUpdate(int key, params object[] param)
        {
            if (TMonoSingleton<UIMgr>.S.FindPanel(UIID.TempGuidePanel) != null)
            {
                return;
            }
            TSingleton<EventSystem>.S.UnRegister(EngineEventID.OnPanelUpdate, OnPanelUpdate);
            GuideWordsPanel words = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GuideWordsPanel) as GuideWordsPanel;
            if (words != null)
            {
                words.HideSelfWithAnim();
            }
            PlayerPrefs.SetInt(GUIDE_DONE_KEY, 1);
        }
    }
}
