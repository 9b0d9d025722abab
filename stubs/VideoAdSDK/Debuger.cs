// Stands in for VideoAdSDK's VideoAdslib.Debuger.
namespace VideoAdslib
{
    public static class Debuger
    {
        public static void Log(string msg) => UnityEngine.Debug.Log(msg);
    }
}
