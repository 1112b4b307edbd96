// Stand-in for the studio's wrapper of the ad networks. No ad network exists here: a rewarded ad
// is always ready and, when shown, reports shown and rewarded on the next frame, so the game's
// own reward code runs.
using System;
using Ixberex;

namespace Ixberex
{
    /// <summary>Ids of the SDK's panels.</summary>
    public enum SDKUI
    {
        AdDisplayer = 20000,
        OfficialVersionAdPanel,
    }

    /// <summary>Stand-in for the ad networks.</summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private AdInterface m_Rewarded = new AdInterface();

        public void Init() { Log.i("[Ads stand-in] AdsMgr.Init"); }

        public AdInterface GetAdInterface(string placementKey)
        {
            return m_Rewarded;
        }
    }

    /// <summary>Stand-in for an ad placement: always ready.</summary>
    public class AdInterface
    {
        public bool isAdReady = true;
    }

    /// <summary>
    /// Stand-in for the panel that shows a rewarded ad: it reports shown and rewarded on the next
    /// frame and closes.
    /// </summary>
    public class AdDisplayer : AbstractPanel
    {
        public class AdBuilder
        {
            internal Action<bool, bool, string> m_Callback;
            internal string m_RewardID;
            internal string m_PlacementID;

            public AdBuilder SetOnAdShowResultCallback(Action<bool, bool, string> callback) { m_Callback = callback; return this; }
            public AdBuilder SetRewardID(string rewardID) { m_RewardID = rewardID; return this; }
            public AdBuilder SetForceShow(bool forceShow) { return this; }
            public AdBuilder SetPlacementID(string placementID) { m_PlacementID = placementID; return this; }

            public void Show(string fromPanel)
            {
                Log.i("[Ads stand-in] rewarded ad " + m_PlacementID + " from " + fromPanel);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(SDKUI.AdDisplayer, null, this);
            }
        }

        public static AdBuilder Builder()
        {
            return new AdBuilder();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            AdBuilder builder = (AdBuilder)args[0];
            TMonoSingleton<Timer>.S.Post2Really(count =>
            {
                CloseSelfPanel();
                if (builder.m_Callback != null)
                {
                    builder.m_Callback(true, true, builder.m_RewardID);
                }
            }, 0f);
        }
    }
}
