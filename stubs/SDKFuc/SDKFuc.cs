// Stands in for SDKFuc, the analytics / billing / store-rating SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SDKFuc
{
    public static SDKFuc instance = new SDKFuc();

    // What the store answers a purchase with: -1 unpaid; only a test's own call sets 1 (paid).
    public int purchaseCode = -1;

    public void LogEvent(string name, Dictionary<string, string> values) =>
        Debug.Log("[SDK] LogEvent " + name + " {" + string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value)) + "}");

    public void StartLevel(string level) => Debug.Log("[SDK] StartLevel " + level);

    public void OutLevel(string level, int result) => Debug.Log("[SDK] OutLevel " + level + " " + result);

    public void Comment() => Debug.Log("[SDK] Comment");

    public void BuyProductID(string id, Action<int, string> callback)
    {
        Debug.Log("[SDK] BuyProductID " + id + " -> " + purchaseCode);
        callback(purchaseCode, purchaseCode == 1 ? "paid" : "cancelled");
    }
}
