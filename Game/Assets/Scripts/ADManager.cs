/*
 * Plays rewarded video ads through IAdsManager and pays coins when playback succeeds. There are
 * two flows. NormalAD pays the current level's PermanentAD amount, and Triple pays three times
 * UIManager.init.reward and then closes the offline box. Each flow logs a "WatchAdvert" event,
 * shows the ADLoading overlay and hands its own result method to ClickVideoAds as the callback.
 * That callback hides the overlay. On code 1 it logs success, adds money through Data and
 * refreshes the money and shop UI.
 */
#region 头文件
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VideoAdslib;
#endregion
/// <summary>
/// 广告管理器
/// </summary>
public class ADManager : MonoBehaviour
{
    #region 字段定义
    /// <summary>
    /// 广告管理器
    /// </summary>
    public static ADManager instance;
    #endregion 
    #region 生命周期
    /// <summary>
    /// The static instance is assigned here, so it stays null for any caller that runs before this
    /// object's Start.
    /// </summary>
    private void Start()
    {
        instance = this;
    }
    #endregion

    #region 方法定义
    /// <summary>
    /// 刷新普通广告
    /// </summary>
    public void RefreshNormalAD()
    {
        // The stored current level is 1-based, so level 3 reads Level[2]. The amount shown is the
        // same PermanentAD value that isNormalAD pays later.
        transform.Find("ADMessageBox").Find("PromptBox").Find("Image").Find("Coin").GetComponent<Text>().text = UIManager.init.Convert(ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].PermanentAD);
    }
    /// <summary>
    /// 普通广告
    /// </summary>
    public void NormalAD()
    {
        Dictionary<string, string> adParams = new Dictionary<string, string>()
        {
            { "Type","NormalAD"}
        };
        SDKFuc.instance.LogEvent("WatchAdvert", adParams);
        // The overlay stays visible until the ad callback hides it.
        transform.Find("ADLoading").gameObject.SetActive(true);
        // isNormalAD is passed as the completion callback and receives the result code and type.
        IAdsManager.instance.ClickVideoAds("0", isNormalAD, 0);
    }
    /// <summary>
    /// 普通广告结果
    /// </summary>
    /// <param name="code">1：播放成功；2：播放失败；3：取消播放</param>
    /// <param name="type">IAP对应的商品类型：0：无IAP属性；1：月度订阅；2：年度订阅</param>
    public void isNormalAD(int code,string type)
    {
        // The overlay is hidden before the switch, so it clears on every result code.
        transform.Find("ADLoading").gameObject.SetActive(false);
        switch (code)
        {
            case 1:
                Dictionary<string, string> adParams = new Dictionary<string, string>()
                {
                    { "Type","NormalAD"}


                };
               
                SDKFuc.instance.LogEvent("WatchSuccessAdvert", adParams);
                // The reward is looked up again at callback time from the current level, matching
                // the figure RefreshNormalAD displayed.
                Data.init.AddMoney(ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].PermanentAD);
                UIManager.init.RefreshMoney();
                UIManager.init.RefreshShop(); 
                ShopData._ShopData.Is_Unlock();
                // The prompt switches from the watch button to the success panel only on code 1.
                transform.Find("ADMessageBox").Find("PromptBox").Find("Watch").gameObject.SetActive(false);
                transform.Find("ADMessageBox").Find("PromptBox").Find("Success").gameObject.SetActive(true);
                print("播放成功");
                break;
            // Failure and cancel only print a message; no money is paid and the prompt is left as
            // it was.
            case 2:
                print("播放失败");
                break;
            case 3:
                print("播放取消");
                break;
            default:
                print("播放取消");
                break;
        }
    }
    /// <summary>
    /// Follows the same flow as NormalAD, but the event is tagged "Triple" and the callback is
    /// isPlayTripleAds.
    /// </summary>
    public void Triple()
    {
        Dictionary<string, string> adParams = new Dictionary<string, string>()
        {
            { "Type","Triple"}
        };
        SDKFuc.instance.LogEvent("WatchAdvert", adParams);
        transform.Find("ADLoading").gameObject.SetActive(true);
        IAdsManager.instance.ClickVideoAds("0", isPlayTripleAds, 0);        
    }
    /// <summary>
    /// 三倍奖励广告结果
    /// </summary>
    /// <param name="code">1：播放成功；2：播放失败；3：取消播放</param>
    /// <param name="type">IAP对应的商品类型：0：无IAP属性；1：月度订阅；2：年度订阅</param>
    public void isPlayTripleAds(int code, string type)
    {
        transform.Find("ADLoading").gameObject.SetActive(false);
        switch (code)
        {
            case 1:
                Dictionary<string, string> adParams = new Dictionary<string, string>()
                {
                    { "Type","Triple"}
                };
                SDKFuc.instance.LogEvent("WatchSuccessAdvert", adParams);
                Dictionary<string, string> offlineParams = new Dictionary<string, string>()
                {
                    { "Type","Getmoney"}
                };
                // On success an extra "Offline" event with Type "Getmoney" is logged alongside the
                // success event.
                SDKFuc.instance.LogEvent("Offline", offlineParams);
                // A reward of 200 pays 600. AddMoney clamps the total at int.MaxValue.
                Data.init.AddMoney(UIManager.init.reward*3);
                UIManager.init.RefreshMoney();
                UIManager.init.RefreshShop();
                // The offline box closes only on success; after failure or cancel it stays open.
                transform.Find("OfflineMessageBox").gameObject.SetActive(false);
                break;
            case 2:
                print("播放失败");
                break;
            case 3:
                print("播放取消");
                break;
            default:
                print("播放取消");
                break;
        }

    }
    #endregion

}
