// Stands in for VideoAdSDK's VideoAdslib.IGPVideoAds (Google ads): none can be had here, so it loads nothing.
namespace VideoAdslib
{
    public class IGPVideoAds : UnityEngine.MonoBehaviour
    {
        public static IGPVideoAds instance;
        protected static VideoAdsdata adsdata;

        public static void SetAdsdata(VideoAdsdata data) => adsdata = data;

        protected virtual void Start() { }

        public virtual void ShowVideoAds() =>
            IAdsManager.instance.videoadscallback?.Invoke(2, IAdsManager.instance.BtnType);
    }
}
