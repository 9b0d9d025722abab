/*
 * Loads and shows one Audience Network rewarded video for the base class's ad level and reports
 * the outcome to IFBAdsHelper and IAdsManager. LoadRewardedVideo disposes any previous ad, builds
 * a new one, wires its callbacks and then requests the load. The load callback sets isLoad, which
 * ShowRewardedVideo needs and then clears. An impression sets bShowSuccess, which the close
 * callback passes on as the reward result before resetting it.
 */
using UnityEngine;

public class CFBVideoAds : VideoAdslib.IFBVideoAds
{
    AudienceNetwork.RewardedVideoAd rewardedVideoAd;
    /// <summary>
    /// Checked when the ad activity is destroyed, to tell a normal close from an abandoned one.
    /// </summary>
    bool didClose = false;
    bool bShowSuccess = false;

    protected override void LoadRewardedVideo(string Adsid)
    {
        VideoAdslib.Debuger.Log("FB_LoadRewardedVideo : leve = " + Adslevel + "\n adid = " + Adsid);
        // Each load builds a new ad object, so the previous one is disposed to keep only one
        // alive.
        if (rewardedVideoAd)
        {
            rewardedVideoAd.Dispose();
        }

        // Create the rewarded video unit with a placement ID (generate your own on the Facebook app settings).
        // Use different ID for each ad placement in your game.
        didClose = false;
        AudienceNetwork.RewardData rewardData = new AudienceNetwork.RewardData();
        rewardData.UserId = "USER_ID";
        rewardData.Currency = "REWARD_ID";

        rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(Adsid, rewardData);
        // Set delegates to get notified on changes or when the user interacts with the ad.
        rewardedVideoAd.Register(this.gameObject);
        rewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
        {
            // Only after this callback will ShowRewardedVideo actually show the ad.
            isLoad = true;

            VideoAdslib.Debuger.Log("FBVideo loaded. id = " + Adslevel);
            VideoAdslib.IFBAdsHelper.instance.VideoAdsReady(Adslevel);
        };
        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
            VideoAdslib.Debuger.Log("FBVideo failed to load with error =" + error + "| id = " + Adslevel);

            // isLoad stays false after a failure, so a later show request only logs.
            VideoAdslib.IFBAdsHelper.instance.VideoAdsNotLoad(Adslevel);
        };
        rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate ()
        {
            Debug.Log("FBVideo logged impression.");
            // A logged impression counts as a successful view for the close handler.
            bShowSuccess = true;
        };

        rewardedVideoAd.RewardedVideoAdDidClick = delegate ()
        {
            Debug.Log("FBVideo clicked.");
        };

        rewardedVideoAd.RewardedVideoAdDidSucceed = delegate ()
        {
            Debug.Log("FBVideo validated by server");
        };

        rewardedVideoAd.RewardedVideoAdDidFail = delegate ()
        {
            Debug.Log("FBVideo not validated, or no response from server");
        };
        rewardedVideoAd.RewardedVideoAdDidClose = delegate ()
        {
            VideoAdslib.Debuger.Log("FBVideo did close. adsleve = " + Adslevel);
            // The manager hears of success only after an impression, with platform code 1. The
            // helper is always told, with the flag. The flag is then reset for the next ad.
            if (bShowSuccess)
            {
                VideoAdslib.IAdsManager.instance.ShowAdsSuccess(1, Adslevel);
            }
            VideoAdslib.IFBAdsHelper.instance.RewardedVideoAdDidClose(bShowSuccess, Adslevel);
            bShowSuccess = false;
            didClose = true;
            if (rewardedVideoAd != null)
            {
                rewardedVideoAd.Dispose();
            }
        };
        rewardedVideoAd.rewardedVideoAdActivityDestroyed = delegate ()
        {
            // Only an activity destroyed before the close callback gets this log.
            if (!didClose) {
                Debug.Log("Rewarded video activity destroyed without being closed first.");
                Debug.Log("Game should resume. User should not get a reward.");
            }
        };

        // Initiate the request to load the ad.
        rewardedVideoAd.LoadAd();
    }


    public override void ShowRewardedVideo()
    {
        if (isLoad)
        {
            rewardedVideoAd.Show();
            // Clearing isLoad keeps the same ad from being shown twice; a new load is needed.
            isLoad = false;
            VideoAdslib.IAdsManager.instance.ShowAds(1, Adslevel);
        }
        else
        {
            Debug.Log("Ad not loaded. Click load to request an ad. : " + Adslevel);
        }
    }
}
