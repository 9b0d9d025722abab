// Stands in for VideoAdSDK's VideoAdslib.IFBAdsHelper: keeps one game CFBVideoAds unit per placement id.
using System.Collections;
using System.Collections.Generic;

namespace VideoAdslib
{
    public class IFBAdsHelper : UnityEngine.MonoBehaviour
    {
        public static IFBAdsHelper instance;
        static VideoAdsdata data;
        readonly List<IFBVideoAds> units = new List<IFBVideoAds>();

        public static void SetAdsdata(VideoAdsdata adsdata) => data = adsdata;

        protected virtual void Start()
        {
            for (int level = 0; level < data.adsid.Count; level++)
            {
                var unit = gameObject.AddComponent<CFBVideoAds>();
                unit.Adslevel = level;
                unit.Adsid = data.adsid[level];
                units.Add(unit);
                unit.Load();
            }
        }

        public bool ShowVideoAds()
        {
            var unit = units.Find(u => u && u.isLoad);
            if (unit) unit.ShowRewardedVideo();
            return unit;
        }

        public void VideoAdsReady(int level) { }

        public void VideoAdsNotLoad(int level) { }

        public void RewardedVideoAdDidClose(bool success, int level)
        {
            var manager = IAdsManager.instance;
            manager.videoadscallback?.Invoke(success ? 1 : 3, manager.BtnType);
            StartCoroutine(Reload(units[level]));
        }

        // The unit still holds the closed ad until its close handler returns, so reload on the next frame.
        IEnumerator Reload(IFBVideoAds unit)
        {
            yield return null;
            if (unit) unit.Load();
        }
    }
}
