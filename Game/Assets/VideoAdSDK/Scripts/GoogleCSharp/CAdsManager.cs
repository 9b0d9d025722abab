using System.Collections.Generic;
using UnityEngine;
using VideoAdslib;

public class CAdsManager : IAdsManager
{
    public static CAdsManager _instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        _instance = this;
        string fileName = "Ads.android";
      
#if UNITY_EDITOR
        fileName = "Ads.android";
#elif UNITY_ANDROID
        fileName = "Ads.android";
#elif UNITY_IOS
        fileName = "Ads.IOS";
#endif

        FileHelper.instance.ReadFileBy3W(fileName, (code, filename, msg) =>
         {
             IAdsManager.adsdata = JsonUtility.FromJson<Adsdata>(msg);
             if (IAdsManager.adsdata != null)
             {
                 IFBAdsHelper.SetAdsdata(IAdsManager.adsdata.videoadsdata[0]);

                 this.gameObject.AddComponent<CFBAdsHelper>();

                 IGPVideoAds.SetAdsdata(IAdsManager.adsdata.videoadsdata[1]);

                 this.gameObject.AddComponent<CGPVideoAds>();
             }
         });

    }
    
    public void TestClickAds()
    {
        videoadscallback(1, BtnType);
        BtnType = "";
    }

    public override void ClickVideoAds(string type,VideoAdsCallBack incallback, int adsType = 0)
    {
        base.ClickVideoAds(type,incallback, adsType);
        var dic = new Dictionary<string,string>();
        dic.Add("type",type);
        SDKFuc.instance.LogEvent("AdsClick",dic);
    }


    public void ClickGPAds()
    {
        if (UGPAdsState != 0)
        {
            IGPVideoAds.instance.ShowVideoAds();
        }
    }

    public override void ShowAds(int plat, int level)
    {
        VideoAdslib.Debuger.Log("ShowAds");
        var dic = new Dictionary<string, string>();
        dic.Add("type", level.ToString());
        if(plat==1)
            SDKFuc.instance.LogEvent("FBAdsShow", dic);
        else if(plat==2)
            SDKFuc.instance.LogEvent("GPAdsShow", dic);
    }
    public override void ShowAdsSuccess(int plat, int level)
    {
        VideoAdslib.Debuger.Log("ShowAdsSuccess : plat = " + plat);
        var dic = new Dictionary<string, string>();
        dic.Add("type", level.ToString());
        if (plat == 1)
            SDKFuc.instance.LogEvent("FBAdsShowSuccess", dic);
        else if (plat == 2)
            SDKFuc.instance.LogEvent("GPAdsShowSucess", dic);
    }
}
