/*
 * Shop entry for weapon ID with two actions. In mode 0, Action buys the weapon and switches to
 * mode 1; after that, each call pays for an upgrade and plays the "SJ" light animation. Equip
 * places an owned weapon in the first free of three equip slots. A slot's value is read as
 * GetEquipList(i)[1], where "0" marks an empty slot and otherwise the weapon id is stored as a
 * string. ID indexes both ReadProp.init.Prop and UIManager.init.shopWeapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ShopItem : MonoBehaviour
{
    public int ID;
    public int mode;
    public bool isEquip;//正在装备

    private void Start()
    {
        UIManager.init.shopWeapon[ID].transform.Find("Bg").Find("Light").GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate
        {
            UIManager.init.shopWeapon[ID].transform.Find("Bg").Find("Light").gameObject.SetActive(false);
        };
        UIManager.init.shopWeapon[ID].transform.Find("Bg").Find("Light").gameObject.SetActive(false);
    }

    public void Action()
    {
        switch (mode)
        {
            case 0:
                AudioHolder.init.ClickSound();
                // With too little money the purchase ends silently after the click sound, and mode
                // stays 0.
                if (Data.init.GetMoney() >= ReadProp.init.Prop[ID].Price[0].Price)
                {
                    Data.init.TakeMoney(ReadProp.init.Prop[ID].Price[0].Price);
                }
                else
                {
                 
                    return;
                }
                Data.init.WeaponBuy(ReadProp.init.Prop[ID].ID);
                UIManager.init.BuyWeapon(ID);
                mode = 1;
                break;
            case 1:
                int cost = 0;
                bool isLevelUp = false;
                // A weapon already upgraded pays UpLv × Parameter^level (rounded) and gains one
                // level. Otherwise it pays the flat UpLv and is set to level 1. For example, UpLv
                // 50 and Parameter 2 at level 3 cost 400.
                if (Data.init.GetIsUpgrade(ReadProp.init.Prop[ID].ID))
                {
                    cost = int.Parse((ReadProp.init.Prop[ID].Price[0].UpLv * Mathf.Pow(ReadProp.init.Prop[ID].Price[0].Parameter, Data.init.GetUpgradeInfo(ReadProp.init.Prop[ID].ID)[0])).ToString("f0"));
                    isLevelUp = true;
                }
                else
                {
                    cost = ReadProp.init.Prop[ID].Price[0].UpLv;
                }
                
                if (Data.init.GetMoney() >= cost)
                {
                    Data.init.TakeMoney(cost);
                }
                else
                {
                    // The absolute value of money minus cost is the shortfall; with 30 money and a
                    // cost of 100, the tip says 70.
                    UIManager.init.Tips("Not enough money - Still need " + Mathf.Abs(Data.init.GetMoney() - cost));
                    AudioHolder.init.ClickSound();
                    return;

                    
                }
                AudioHolder.init.PlaySound(AudioHolder.init.upgradeClip);
                UIManager.init.shopWeapon[ID].transform.Find("Bg").Find("Light").gameObject.SetActive(true);
                UIManager.init.shopWeapon[ID].transform.Find("Bg").Find("Light").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "SJ", false);
                if (isLevelUp)
                {
                    Data.init.WeaponUpgrade(ReadProp.init.Prop[ID].ID, Data.init.GetUpgradeInfo(ReadProp.init.Prop[ID].ID)[0] + 1, 0.0f, 0.0f, 0.0f);
                }
                else
                {
                    Data.init.WeaponUpgrade(ReadProp.init.Prop[ID].ID, 1, 0.0f, 0.0f, 0.0f);
                }
               
                UIManager.init.UpgradeWeaponPrice(ID);
                UIManager.init.RefreshShop();
                break;
        }
        
    }

    public void Equip()
    {
        AudioHolder.init.ClickSound();
        // The press animation starts before the purchase check, so it plays even when equipping is
        // refused.
        StartCoroutine("Scale");
        if (!Data.init.GetWeaponIsBuy(ReadProp.init.Prop[ID].ID))//武器没有买
        {
            UIManager.init.Tips("Not purchase");
            return;
        }
        if (Data.init.GetEquipCount() < 3 && !HasEquiped(ReadProp.init.Prop[ID].ID))//装备栏小于3个 并且装备栏没有需要装备的武器
        {
            for (int i = 0; i < 3; i++)
            {
                // Fills the lowest-numbered empty slot and tells that slot's EquippedWeapon which
                // shop entry it holds.
                if (Data.init.GetEquipList(i)[1].Equals("0"))
                {
                    Data.init.UpdateEquipInfo(i, "true", ReadProp.init.Prop[ID].ID);
                    UIManager.init.EquipWeapon(i, ID, 0);
                    GameObject.Find("Shop").transform.Find("EquippedWeapon").Find("Equip" + (i + 1)).GetComponent<EquippedWeapon>().shopWeapon = ID; 
                    break;
                }
            }

            // Shows the remove X on every occupied slot.
            for (int i = 0; i < 3; i++)
            {
                if (Data.init.GetEquipList(i)[1] != "0")
                {
                    GameObject.Find("Shop").transform.Find("EquippedWeapon").Find("Equip" + (i + 1)).Find("X").gameObject.SetActive(true);
                }
            }

            // ChangeEquipRemove(true) is called only once more than one weapon is equipped.
            if (Data.init.GetEquipCount() > 1)
            {
                Data.init.ChangeEquipRemove(true);
            }
        }
        else//装备栏已经满了或者武器已经装过了
        {
            if (HasEquiped(ReadProp.init.Prop[ID].ID))
            {
                UIManager.init.Tips("Already equipped");
            }
            else
            {
                UIManager.init.Tips("Weapon bar is full");
            }
        }
    }

    //判断武器是否已经装备了
    bool HasEquiped(int id)
    {
        // Compares the id, as a string, with each slot's stored value.
        for (int i = 0; i < 3; i++)
        {
            if (Data.init.GetEquipList(i)[1].Equals(id.ToString()))
            {
                return true;
            }
        }

        return false;
    }


    IEnumerator Scale()
    {
        // Shrinks the image by 0.02 per step to about 0.7, then grows it back to about 1.0. Each
        // step waits at least 0.01 s, giving about 15 steps each way from scale 1.
        while (transform.Find("Bg").Find("ItemImage").Find("Image").transform.localScale.x > 0.7f)
        {
            Vector3 scale =transform.Find("Bg").Find("ItemImage").Find("Image").transform.localScale;
            scale.x -= 0.02f;
            scale.y -= 0.02f;
            transform.Find("Bg").Find("ItemImage").Find("Image").transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
        while (transform.Find("Bg").Find("ItemImage").Find("Image").transform.localScale.x < 1.0f)
        {
            Vector3 scale = transform.Find("Bg").Find("ItemImage").Find("Image").transform.localScale;
            scale.x += 0.02f;
            scale.y += 0.02f;
            transform.Find("Bg").Find("ItemImage").Find("Image").transform.localScale = scale;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
