/*
 * Registers this subclass as the shared IGPVideoAds instance before running the base Start.
 */
using UnityEngine;
using VideoAdslib;
public class CGPVideoAds : IGPVideoAds
{
    protected override void Start()
    {
        IGPVideoAds.instance = this;
        base.Start();
    }
}
