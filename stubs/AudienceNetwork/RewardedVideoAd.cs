// Stands in for Audience Network's AudienceNetwork.RewardedVideoAd: "plays" a placeholder ad at once.
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public class RewardedVideoAd : Object
    {
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression,
            RewardedVideoAdDidClick, RewardedVideoAdDidSucceed, RewardedVideoAdDidFail, RewardedVideoAdDidClose,
            rewardedVideoAdActivityDestroyed;
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError;

        GameObject handler;
        bool loaded, disposed;

        public RewardedVideoAd(string placementId) : this(placementId, null) { }

        public RewardedVideoAd(string placementId, RewardData rewardData)
        {
            name = placementId;
        }

        // Callbacks reach the game only through the registered object, as in the SDK.
        public void Register(GameObject gameObject) => handler = gameObject;

        bool Live => !disposed && handler;

        public void LoadAd()
        {
            if (!Live) return;
            loaded = true;
            RewardedVideoAdDidLoad?.Invoke();
        }

        /// <summary>
        /// Show fires the impression, success and close callbacks at once, inside the call, whereas
        /// the Audience Network SDK plays a real video and calls them later.
        /// </summary>
        public bool Show()
        {
            if (!Live || !loaded) return false;
            loaded = false;
            RewardedVideoAdWillLogImpression?.Invoke();
            RewardedVideoAdDidSucceed?.Invoke();
            RewardedVideoAdDidClose?.Invoke();
            return true;
        }

        public void Dispose() => disposed = true;
    }
}
