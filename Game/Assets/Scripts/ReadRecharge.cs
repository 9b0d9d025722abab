/*
 * Loads Recharge.json from StreamingAssets in a coroutine started in Awake and publishes the
 * parsed table as the static init. Readers must wait until the coroutine has parsed the file,
 * because init stays null before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadRecharge : MonoBehaviour
{
    public static Recharge_class init;
    string content;
    WWW request;

    void Awake()
    {
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        string url = Application.streamingAssetsPath + "/Recharge.json";
        if (Application.platform == RuntimePlatform.Android)
        {
            request = new WWW(url);
        }
        else
        {
            request = new WWW("file://" + url);
        }
        yield return request;
        content = request.text;
        init = JsonUtility.FromJson<Recharge_class>(content);
        int[] rechargeId = new int[init.Recharge.Count];
        for (int count = 0; count < rechargeId.Length; count++)
        {
            rechargeId[count] = init.Recharge[count].ID;
        }
        yield return null;
    }
}
