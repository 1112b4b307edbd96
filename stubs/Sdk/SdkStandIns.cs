// Stand-ins for the studio's wrappers of outside services (SDK bootstrap, analytics, crash
// reports, social, ads). None of these services exists here: each logs what it is asked.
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
    }

    /// <summary>Stand-in for the analytics service.</summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void Init() { Log.i("[SDK stand-in] DataAnalysisMgr.Init"); }
    }

    /// <summary>Stand-in for the ad networks.</summary>
    public class AdsMgr : TSingleton<AdsMgr>
    {
        public void Init() { Log.i("[SDK stand-in] AdsMgr.Init"); }
    }
}
