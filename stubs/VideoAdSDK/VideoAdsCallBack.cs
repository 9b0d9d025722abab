// Stands in for VideoAdSDK's VideoAdslib.VideoAdsCallBack: code 1 watched, 2 failed, 3 cancelled.
namespace VideoAdslib
{
    public delegate void VideoAdsCallBack(int code, string type);
}
