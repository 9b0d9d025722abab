// Stands in for VideoAdSDK's VideoAdslib.Adsdata, the JSON of StreamingAssets/Ads.android.
using System;
using System.Collections.Generic;

namespace VideoAdslib
{
    [Serializable]
    public class Adsdata
    {
        public List<VideoAdsdata> videoadsdata; // [0] Facebook, [1] Google
    }

    [Serializable]
    public class VideoAdsdata
    {
        public string platform;
        public List<string> adsid; // placement id per ad level (index)
    }
}
