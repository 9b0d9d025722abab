/*
 * Loads Prop.json from StreamingAssets in a coroutine started at Awake, publishes it as the static
 * init table, then seeds Data's garage and upgrade lists with every prop ID. After that it adds 50
 * to the loading bar, clears UIManager's isPropLoad flag, grants level 1 to each order-1, type-1
 * weapon not yet upgraded, and resets equip slots 0 to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadProp : MonoBehaviour
{
    public static Prop_class init;
    string content;
    WWW request;

    void Awake()
    {
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        string url = Application.streamingAssetsPath + "/Prop.json";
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
        init = JsonUtility.FromJson<Prop_class>(content);
        int[] propId = new int[init.Prop.Count];
        for (int count = 0; count < propId.Length; count++)
        {
            propId[count] = init.Prop[count].ID;
        }

        yield return null;
        Data.init.InitGarageList(propId);
        Data.init.InitUpgradeList(propId);
        UIManager.init.loadingBarV += 50;
        UIManager.init.isPropLoad = false;
        //解锁表初始化
        IntiPropData();

        Data.init.UpdateEquipInfo(0, "false", 0);
        Data.init.UpdateEquipInfo(1, "false", 0);
        Data.init.UpdateEquipInfo(2, "false", 0);
    }

    public void IntiPropData()
    {
        for (int i = 0; i < ReadProp.init.Prop.Count; i++)
        {
            if (ReadProp.init.Prop[i].Type == 1 && ReadProp.init.Prop[i].Order == 1)
            {
                if (!Data.init.GetIsUpgrade(init.Prop[i].ID))
                {
                    Data.init.WeaponUpgrade(init.Prop[i].ID, 1, 0, 0, 0);
                }
            }
        }
    }
}
