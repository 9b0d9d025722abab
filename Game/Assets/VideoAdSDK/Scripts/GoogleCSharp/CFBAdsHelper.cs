/*
 * Registers itself as the shared IFBAdsHelper instance before running the base Start.
 */
using UnityEngine;
using VideoAdslib;
public class CFBAdsHelper : IFBAdsHelper
{
    protected override void Start()
    {
        IFBAdsHelper.instance = this;
        base.Start();
    }
}
