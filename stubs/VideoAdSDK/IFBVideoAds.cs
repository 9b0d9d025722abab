// Stands in for VideoAdSDK's VideoAdslib.IFBVideoAds, the base of the game's CFBVideoAds.
namespace VideoAdslib
{
    public abstract class IFBVideoAds : UnityEngine.MonoBehaviour
    {
        public int Adslevel;
        public string Adsid;
        public bool isLoad;

        public void Load()
        {
            isLoad = false;
            LoadRewardedVideo(Adsid);
        }

        protected abstract void LoadRewardedVideo(string Adsid);

        public abstract void ShowRewardedVideo();
    }
}
