// Stands in for VideoAdSDK's VideoAdslib.IAdsManager, the base of the game's CAdsManager.
using UnityEngine;

namespace VideoAdslib
{
    public class IAdsManager : MonoBehaviour
    {
        public static IAdsManager instance;
        public static Adsdata adsdata;
        public VideoAdsCallBack videoadscallback;
        public string BtnType = "";
        public int UGPAdsState;

        public virtual void ClickVideoAds(string type, VideoAdsCallBack incallback, int adsType = 0)
        {
            videoadscallback = incallback;
            BtnType = type;
            if (!IFBAdsHelper.instance || !IFBAdsHelper.instance.ShowVideoAds())
                incallback(2, type);
        }

        public virtual void ShowAds(int plat, int level) { }

        public virtual void ShowAdsSuccess(int plat, int level) { }
    }
}
