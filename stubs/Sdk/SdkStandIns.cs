// Stand-ins for the studio's wrappers of outside services: the SDK bootstrap, analytics, crash
// reports and the social network and store. None of these services exists here: each logs what it
// is asked and does nothing else.
using Ixberex;

namespace Ixberex
{
    /// <summary>Stand-in for the SDK bootstrap.</summary>
    public class SDKMgr : TSingleton<SDKMgr>
    {
        public void Init() { Log.i("[SDK stand-in] SDKMgr.Init"); }
    }

    /// <summary>Stand-in for the social network adapter.</summary>
    public class FacebookSocialAdapter : TSingleton<FacebookSocialAdapter>
    {
        public void Init() { Log.i("[SDK stand-in] FacebookSocialAdapter.Init"); }
    }

    /// <summary>Stand-in for the crash-report service.</summary>
    public class BuglyMgr : TSingleton<BuglyMgr>
    {
        public void Init() { Log.i("[SDK stand-in] BuglyMgr.Init"); }
    }

    /// <summary>Stand-in for the social and store service.</summary>
    public class SocialMgr : TSingleton<SocialMgr>
    {
        public void Init() { Log.i("[SDK stand-in] SocialMgr.Init"); }
        public void OpenMarketRatePage() { Log.i("[SDK stand-in] SocialMgr.OpenMarketRatePage"); }
    }

    /// <summary>Stand-in for the analytics service.</summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void Init() { Log.i("[Analytics stand-in] Init"); }
        public void CustomEvent(string eventId, string label) { Log.i("[Analytics stand-in] " + eventId + " " + label); }
        public void CustomEventDailySingle(string eventId) { Log.i("[Analytics stand-in] " + eventId + " (daily)"); }
        public void CustomEventWithDate(string eventId, string label) { Log.i("[Analytics stand-in] " + eventId + " " + label + " (dated)"); }
        public void CustomEventLifeCircleSingle(string eventId) { Log.i("[Analytics stand-in] " + eventId + " (once)"); }
    }
}
