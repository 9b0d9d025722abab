/*
 * Rebuilds the shop's item lists from the prop table. Is_Unlock collects each prop that Data
 * reports as upgraded, and UsingPropData splits those by Type 1, 2 or 3 into Prop_1 to Prop_3,
 * sorted by Order. RefreshShopData then tells the PropItem on each of the three bodies to redraw.
 * Props of any other type are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopData : MonoBehaviour
{
    public static ShopData _ShopData;
    public GameObject Body_1;
    public GameObject Body_2;
    public GameObject Body_3;

    //Unlock
    public List<Prop_struct> Unlock = new List<Prop_struct>();

    public List<Prop_struct> Prop_1 = new List<Prop_struct>();

    public List<Prop_struct> Prop_2 = new List<Prop_struct>();

    public List<Prop_struct> Prop_3 = new List<Prop_struct>();
    public void Awake()
    {
        _ShopData = this;
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void Is_Unlock()
    {
        if (ReadProp.init == null || ReadProp.init.Prop == null)
        {
            Debug.LogError("道具表数据错误");
            return;
        }

        // Cleared on each call, so a prop no longer reported as upgraded drops out of the next
        // build.
        Unlock.Clear();

        for (int i = 0; i < ReadProp.init.Prop.Count; i++)
        {
            if (Data.init.GetIsUpgrade(ReadProp.init.Prop[i].ID))
            {
                Unlock.Add(ReadProp.init.Prop[i]);
            }
        }


        UsingPropData();
    }

    public void UsingPropData()
    {
        // With nothing unlocked it returns before clearing, so Prop_1 to Prop_3 keep their
        // previous contents and no body is refreshed.
        if (Unlock.Count <= 0)
        {
            Debug.LogError("解锁道具数据为空");
            return;
        }

        Prop_1.Clear();
        Prop_2.Clear();
        Prop_3.Clear();

        for (int i = 0; i < Unlock.Count; i++)
        {
            if (Unlock[i].Type == 1)
            {
                Prop_1.Add(Unlock[i]);
            }
            else if (Unlock[i].Type == 2)
            {
                Prop_2.Add(Unlock[i]);
            }
            else if (Unlock[i].Type == 3)
            {
                Prop_3.Add(Unlock[i]);
            }
        }


        if (Prop_1.Count > 1)
        {
            // OrderBy keeps equal Order values in table order, so Orders 3, 1, 1 become 1, 1, 3.
            // ToList assigns a new list, so code holding the old Prop_1 reference keeps the
            // unsorted one.
            Prop_1 = Prop_1.OrderBy(s => s.Order).ToList();
        }

        if (Prop_2.Count > 1)
        {
            Prop_2 = Prop_2.OrderBy(s => s.Order).ToList();
        }

        if (Prop_3.Count > 1)
        {
            Prop_3 = Prop_3.OrderBy(s => s.Order).ToList();
        }

        RefreshShopData();

    }

    public void RefreshShopData()
    {
        Body_1.GetComponent<PropItem>().Refresh();
        Body_2.GetComponent<PropItem>().Refresh();
        Body_3.GetComponent<PropItem>().Refresh();
    }

}
