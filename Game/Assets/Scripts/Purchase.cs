/*
 * Starts an in-app purchase of tier id through the SDK and shows the ADLoading overlay until the
 * SDK calls isPurchase back. On success it credits gold coins, refreshes money and shop, calls
 * AddPurchase, shows a localized tip and logs a Success event. Any other code only hides the
 * overlay and prints a failure line.
 */
using System.Collections.Generic;
using UnityEngine;

public class Purchase : MonoBehaviour
{
    /// <summary>
    /// 金钱档位
    /// </summary>
    public float price;
    /// <summary>
    /// 金币数量
    /// </summary>
    public int gold;
    /// <summary>
    /// 档位id
    /// </summary>
    public int id;

    public void Buy()
    {
        GameObject.Find("Canvas").transform.Find("ADLoading").gameObject.SetActive(true);
        // The click event is logged right after the request is made, before the result is known.
        SDKFuc.instance.BuyProductID(id.ToString(), isPurchase);

        Dictionary<string, string> _dic = new Dictionary<string, string>();
        _dic.Add("Click", id.ToString());
        SDKFuc.instance.LogEvent("Purchase", _dic);
    }

    public void isPurchase(int code,string msg)//参数返回值code,支付状态为1表示支付成功，-1表示取消支付，msg信息
    {
        GameObject.Find("Canvas").transform.Find("ADLoading").gameObject.SetActive(false);
        if (code == 1)
        {
            Data.init.AddMoney(gold);
            UIManager.init.RefreshMoney();
            UIManager.init.RefreshShop();
            Data.init.AddPurchase();
            string str = LanguageManger._LanguageManger.Localization(15);
            UIManager.init.Tips(str);//成功了

            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic.Add("Success", id.ToString());
            SDKFuc.instance.LogEvent("Purchase", _dic);

            print("购买成功");

           
        }
        else
        {
            print("购买失败");

        }
    }
}
