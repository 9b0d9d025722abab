/*
 * Drives one weapon slot panel in the shop. The upper part shows the current weapon's level,
 * effect value, attack frequency and upgrade cost, and the lower part shows the next weapon of the
 * same type with its unlock level or price. Refresh picks the owned list from ShopData by
 * bttonState (Left, Center, Right map to equip slots 0, 1, 2) and calls InitPropWinUI. When the
 * Center or Right list is empty, it offers that type's Order 1 weapon to unlock instead.
 * InitPropWinUI caches Coin_Number, Now_Level and Now_Up_ID, which UpLevel and BuyProp later read,
 * so it must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Linq;
using System;
public class PropItem : MonoBehaviour
{
    public Transform Body_Up;
    public Transform Body_Down;
    public Transform Body_Down_Original;
    //武器等级
    public Text level_tx;
    //影响属性数值
    public Text effectNum_tx;
    //攻击频率
    public Text AtkFrequency_tx;
    //攻击频率窗口
    public GameObject AtkFrequency_win;
    //金钱
    public Text coin_tx;
    //升级扣钱图标
    public Image coin_image;
    //武器图片
    public Image now_prop_image;
    //升级按钮
    public Button UpLevel_bt;
    //右侧小红点
    public GameObject TipImage;

    //升级价格
    public int Coin_Number;
    //武器ID号
    public int Now_Up_ID;
    //左上角武器等级
    public int Now_Level = 1;
    public ButtonState bttonState = ButtonState.None;
    //是否能升级
    public bool is_upgrad;
    //是否能解锁
    public bool is_unlock;
    //下一武器数据列表
    public List<Prop_struct> Next_prop = new List<Prop_struct>();
    //当前武器数据列表
    public List<Prop_struct> Now_prop = new List<Prop_struct>();
    //下一武器图片
    public Image next_prop_image;
    //下一武器名称
    public Text next_prop_name;
    //锁
    public GameObject Lock_bt;
    //解锁按钮
    public GameObject Unlock_bt;
    //是否是第一个武器
    public bool is_fristProp;
    //扣钱按钮状态图片
    public Sprite Coin_Shortage, Coin_enough;
    void Start()
    {
        // The light effects start hidden and hide themselves again when their Spine animation
        // completes, so UpLevel and BuyProp only need to enable and play them.
        transform.Find("Up/Light").GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate
        {
            transform.Find("Up/Light").gameObject.SetActive(false);
        };
        transform.Find("Up/Light").gameObject.SetActive(false);
        transform.Find("Down/Light").GetComponent<SkeletonGraphic>().AnimationState.Complete += delegate
        {
            transform.Find("Down/Light").gameObject.SetActive(false);
        };
        transform.Find("Down/Light").gameObject.SetActive(false);
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    public void Refresh()
    {
        // Only Center and Right have an empty-list path; Left always goes straight to
        // InitPropWinUI.
        if (bttonState == ButtonState.Left)
        {
            InitPropWinUI(ShopData._ShopData.Prop_1);
        }
        else if(bttonState == ButtonState.Center)
        {
            if (ShopData._ShopData.Prop_2.Count <= 0)
            {
                is_fristProp = true;
                for (int i = 0; i < ReadProp.init.Prop.Count; i++)
                {
                   
                    // Center lists Type 2 weapons and Right lists Type 3. Since nothing of the
                    // type is owned yet, FirstUnlock lifts the lower panel into the upper panel's
                    // place and the Order 1 weapon is offered.
                    if (ReadProp.init.Prop[i].Type == 2 && ReadProp.init.Prop[i].Order == 1)
                    {
                        FirstUnlock();
                        Next_prop.Add(ReadProp.init.Prop[i]);
                        InitLockData(Next_prop);
                    }
                }
            }
            else
            {
                InitPropWinUI(ShopData._ShopData.Prop_2);
            }
            
        }
        else if (bttonState == ButtonState.Right)
        {
            if (ShopData._ShopData.Prop_3.Count <= 0)
            {
                is_fristProp = true;
                for (int i = 0; i < ReadProp.init.Prop.Count; i++)
                {
                    if (ReadProp.init.Prop[i].Type == 3 && ReadProp.init.Prop[i].Order == 1)
                    {
                        FirstUnlock();
                        Next_prop.Add(ReadProp.init.Prop[i]);
                        InitLockData(Next_prop);
                    }
                }
            }
            else
            {
                InitPropWinUI(ShopData._ShopData.Prop_3);
            }

        }
        else
        {
            Debug.LogError("道具类型错误 道具界面初始化失败");
        }
    }
    /// <summary>
    /// 道具UI初始化
    /// </summary>
    /// <param name="Prop">武器数据列表</param>
    public void InitPropWinUI(List<Prop_struct> Prop)
    {
        //获取升级信息
        float[] Upgrade = Data.init.GetUpgradeInfo(Prop[Prop.Count - 1].ID);
        //武器图片
        now_prop_image.sprite = Resources.Load<Sprite>(Prop[Prop.Count - 1].Icon);
        //武器等级
        level_tx.text = "Lv.<color=#FBBE5E>" + Upgrade[0] + "</color>";
        Now_prop = Prop;
        Now_Up_ID = Prop[Prop.Count - 1].ID; 
        Now_Level = (int)Upgrade[0];
        //刷新影响属性窗口
        float value = Prop[Prop.Count - 1].EffectNum;
        // The shown effect is EffectNum plus EffectParameter for each level above 1. With
        // EffectNum 10 and EffectParameter 2 at level 4, it shows 16.
        value += float.Parse((Prop[Prop.Count - 1].EffectParameter * (Data.init.GetUpgradeInfo(Prop[Prop.Count - 1].ID)[0] - 1)).ToString());
        effectNum_tx.text = value.ToString();
        if(Prop[Prop.Count-1].AtkFrequency> 1)
        {
            AtkFrequency_win.SetActive(true);
            AtkFrequency_tx.text = "x" + Prop[Prop.Count - 1].AtkFrequency;
        }
        else
        {
            AtkFrequency_win.SetActive(false);
        }
        //升级按钮是否可以点击变亮
        if (Data.init.GetUpgradeInfo(Prop[Prop.Count-1].ID)[0] < Prop[Prop.Count-1].LvUp)
        {
            Coin_Number = int.Parse((Prop[Prop.Count - 1].Price[0].UpLv * Mathf.Pow(Prop[Prop.Count - 1].Price[0].Parameter, Data.init.GetUpgradeInfo(Prop[Prop.Count - 1].ID)[0])).ToString("f0"));
            coin_tx.text = UIManager.init.Convert(int.Parse((Prop[Prop.Count - 1].Price[0].UpLv * Mathf.Pow(Prop[Prop.Count - 1].Price[0].Parameter, Data.init.GetUpgradeInfo(Prop[Prop.Count - 1].ID)[0])).ToString("f0")));
            // The button sprite and interactable state follow the current money, and is_upgrad
            // feeds the red dot set in InitLockData.
            if (Data.init.GetMoney()< Coin_Number)
            {
                UpLevel_bt.GetComponent<Image>().sprite = Coin_Shortage;
                UpLevel_bt.interactable = false;
                is_upgrad = false;
            }
            else
            {
                UpLevel_bt.GetComponent<Image>().sprite = Coin_enough;
                UpLevel_bt.interactable = true;
                is_upgrad = true;
            }
        }
        else
        {
            UpLevel_bt.gameObject.SetActive(false);
            is_upgrad = false;
        }
        //更新装配数据
        if (bttonState == ButtonState.Left)
        {
            Data.init.UpdateEquipInfo(0, "true", Now_Up_ID);
        }
        else if (bttonState == ButtonState.Center)
        {
            Data.init.UpdateEquipInfo(1, "true", Now_Up_ID);
        }
        else if (bttonState == ButtonState.Right)
        {
            Data.init.UpdateEquipInfo(2, "true", Now_Up_ID);
        }
        //刷新右侧界面
        Next_prop.Clear();
        // The next weapon is the first entry in ReadProp order with the same Type and a higher
        // Order. If there is none, Next_prop stays empty and InitLockData hides the lower panel.
        for (int i = 0; i < ReadProp.init.Prop.Count; i++)
        {
            if (ReadProp.init.Prop[i].Type == Prop[Prop.Count-1].Type && ReadProp.init.Prop[i].Order > Prop[Prop.Count-1].Order)
            {
                Next_prop.Add(ReadProp.init.Prop[i]);
                break;
            }
       }
        InitLockData(Next_prop);
    }
    /// <summary>
    /// 初始化右侧界面
    /// </summary>
    /// <param name="Next_prop_in">下一武器的数据</param>
    public void InitLockData(List<Prop_struct> Next_prop_in)
    {
        is_unlock = false;
        if (Next_prop_in.Count > 0)
        {
            next_prop_image.sprite = Resources.Load<Sprite>(Next_prop_in[0].Icon);
            next_prop_name.text = LanguageManger._LanguageManger.Localization(Next_prop_in[0].ID);
            // Unlocking needs a current level strictly above Unlock; with Unlock 5, the lock stays
            // until level 6.
            if (Data.init.GetCurrentLevel() > Next_prop_in[0].Unlock)
            {
                Lock_bt.SetActive(false);
                Unlock_bt.SetActive(true);
                Unlock_bt.transform.Find("Text").GetComponent<Text>().text = Next_prop_in[0].Price[0].Price.ToString();
                //解锁按钮是否可以点击变亮
                if (Data.init.GetMoney() < Next_prop_in[0].Price[0].Price)
                {
                    Unlock_bt.GetComponent<Image>().sprite = Coin_Shortage;
                    Unlock_bt.GetComponent<Button>().interactable = false;
                    is_unlock = false;
                }
                else
                {
                    Unlock_bt.GetComponent<Image>().sprite = Coin_enough;
                    Unlock_bt.GetComponent<Button>().interactable = true;
                    is_unlock = true;
                }
                
            }
            else
            {
                Lock_bt.SetActive(true);
                Lock_bt.transform.Find("number").GetComponent<Text>().text = Next_prop_in[0].Unlock.ToString();
                Unlock_bt.SetActive(false);
            }
        }
        else
        {
            Body_Down.gameObject.SetActive(false);
        }
        // The red dot combines is_upgrad from the last InitPropWinUI call with is_unlock from this
        // call.
        if (is_upgrad || is_unlock)
        {
            TipImage.SetActive(true);
        }
        else
        {
            TipImage.SetActive(false);
        }
        
    }
    /// <summary>
    /// 升级按钮
    /// </summary>
    public void UpLevel()
    {

        // Money is checked again here because it may have changed since the button state was set.
        if (Data.init.GetMoney() >= Coin_Number)
        {
            //金钱减去相应的升级花费
            Data.init.TakeMoney(Coin_Number);
            //扣除升级后武器等级加1
            Data.init.WeaponUpgrade(Now_Up_ID, Now_Level + 1, 0.0f, 0.0f, 0.0f);
            //解锁判断
            ShopData._ShopData.Is_Unlock();
            AudioHolder.init.PlaySound(AudioHolder.init.upgradeClip);
            transform.Find("Up/Light").gameObject.SetActive(true);
            transform.Find("Up/Light").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);
            UIManager.init.RefreshMoney();
        }
    }
    /// <summary>
    /// 解锁武器道具
    /// </summary>
    public void BuyProp()
    {
        if(Next_prop == null || Next_prop.Count <= 0)
        {
            Debug.LogError("Next_prop列表出错");
            return;
        }
        if (Data.init.GetMoney() >= Next_prop[0].Price[0].Price)
        {
            
            AudioHolder.init.PlaySound(AudioHolder.init.upgradeClip);
            Data.init.TakeMoney(Next_prop[0].Price[0].Price);
            // A first weapon restores the panel layout and starts at level 1. Any later weapon is
            // given the current weapon's level and plays the lower light animation.
            if (is_fristProp)
            {
                Reduction();
                is_fristProp = false;
                Data.init.WeaponUpgrade(Next_prop[0].ID, 1, 0.0f, 0.0f, 0.0f);
            }
            else
            {
                Data.init.WeaponUpgrade(Next_prop[0].ID, Now_Level, 0.0f, 0.0f, 0.0f);
                transform.Find("Down/Light").gameObject.SetActive(true);
                transform.Find("Down/Light").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", false);

            }
            ShopData._ShopData.Is_Unlock();
        }
        // The money display is refreshed even when the purchase was refused for lack of money.
        UIManager.init.RefreshMoney();
    }
    /// <summary>
    /// 第一个武器解锁时候
    /// </summary>
    public void FirstUnlock()
    {
        // Moves the lower panel onto the upper panel's spot and hides the upper one; Reduction
        // undoes both.
        Body_Down.transform.position = Body_Up.transform.position;
        Body_Up.gameObject.SetActive(false);
    }
    /// <summary>
    /// 回归
    /// </summary>
    public void Reduction()
    {
        Body_Down.transform.position = Body_Down_Original.transform.position;
        Body_Up.gameObject.SetActive(true);
    }
}
