/*
 * Drives the game's UI canvas. It covers the loading bar, the main menu with coins, shop, recharge
 * list and sound toggles, the in-level HUD (weapon slots and fire limits, combo text, progress
 * bar, floating damage numbers) and the victory and fail settlement screens. It is a singleton
 * reached through the static init field set in Awake, and most views are found by child name under
 * its own transform, so renaming a child makes the matching Find return null. Start launches
 * LoadGame, which animates the bar until loading is reported done and then builds level info, shop
 * unlocks and the recharge list and works out offline income. Saved values such as money, level,
 * equip slots, upgrades and timestamps come from Data.init, while table rows come from ReadLevel,
 * ReadProp and ReadRecharge. Finishing a level runs ModifyStatsBar, then MoveCameraToCenter, then
 * Success, and isSettle stops a second Success or Fail from running.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference assigned in Awake; the coroutines here and other scripts call back
    /// through it, and a second instance's Awake would overwrite it.
    /// </summary>
    public static UIManager init;
    public GameObject sriptsHolder;
    public Sprite[] loading;
    /// <summary>
    /// Set true in Awake; LoadGame keeps its outer loop going while this or isPropLoad is true, and
    /// OnApplicationPause skips the offline reward while it stays true.
    /// </summary>
    public bool isLevelLoad { get; set; }
    /// <summary>
    /// Becomes true when Success or Fail runs; both return at once while it is set, and
    /// OnApplicationPause skips the offline reward check while it is set.
    /// </summary>
    public bool isSettle { get; set; } = false;
    public bool isPropLoad { get; set; }
    /// <summary>
    /// Target percentage for the loading bar, written from outside; LoadGame climbs toward it one
    /// point per tick and turns 100 into 101 so its counter can leave the inner loop.
    /// </summary>
    public float loadingBarV { get; set; }

    public bool isControl { get; set; }
    public bool isPlay { get; set; }

    /// <summary>
    /// Index into levelPage that matches the month number from Month (0 for Jan); NextOrLast and
    /// RefreshLevelPage move it and toggle the Last/Next arrows.
    /// </summary>
    public int currentPage;
    public GameObject[] levelPrefabs;// 关卡预制体
    public Sprite[] levelSprites;
    public GameObject[] shopPrefabs;//商店预制体
    public GameObject[] purchasePrefabs;//充值预制体
    public Sprite[] shopSprite;// 商店UI图
    /// <summary>
    /// EquippedWeapon.ID of the highlighted level slot, or -1 for none; ChangeWeapon finds the
    /// previous slot by this number as a child name to un-highlight it.
    /// </summary>
    public int selected { get; set; }
    /// <summary>
    /// Zero-based index into ReadProp.init.Prop and ParabolaRay.init.weapon, computed in
    /// ChangeWeapon as weaponID - 1001.
    /// </summary>
    public int currentWeapon { get; set; }
    public GameObject damageText;
    public Sprite[] number;
    public Sprite[] lvNumber;
    private GameObject[] levelPage;// 五个月的界面
    private GameObject[] level;
    private Sprite[] currentPrefabs;// 当前关卡月份UI的Sprite容器
    /// <summary>
    /// Holds the last level button's Select child so UnlockLevel can hide it before highlighting
    /// the new one.
    /// </summary>
    private GameObject highlightCache;// 高亮 以便于缓存
    /// <summary>
    /// Indexed like ReadProp.init.Prop, so ShopItem.ID and the shop argument of EquipWeapon and
    /// Scale are positions in both arrays.
    /// </summary>
    public GameObject[] shopWeapon;//商店Item预制体数组 按照表里顺序实例化
    private GameObject[] purchases;//充值预制体数组
    /// <summary>
    /// Put on the selected level weapon slot by ChangeWeapon; Start loads it from Resources only
    /// when nothing is assigned in the Inspector.
    /// </summary>
    public Material UIflowRadarMaterial;
    /// <summary>
    /// Shared material driven by LevUpFlushProccess, whose float properties go back to 0 at the end
    /// of each run.
    /// </summary>
    public Material LevUpFlushMaterial;

    private int hideCount;
    /// <summary>
    /// Offline income computed by LoadGame or OnApplicationPause and credited by Claim mode 0.
    /// </summary>
    public int reward;
    #region 加载页面相关
    private void Awake()
    {
        init = this;
        // Both load flags start raised so LoadGame cannot finish until they are cleared through
        // their public setters.
        isLevelLoad = true;
        isPropLoad = true;
    }
    void Start()
    {
        // Puts three damage labels in the pool before SpawnText first asks it for one.
        ObjectPool.Instance.PreLoad(damageText, 3);
        // Materials assigned in the Inspector take priority; only missing ones are loaded from
        // Resources.
        if (UIflowRadarMaterial == null)
        {
            UIflowRadarMaterial = Resources.Load<Material>("UIFlow/UIFlow");
        }
        if (LevUpFlushMaterial == null)
        {
            LevUpFlushMaterial = Resources.Load<Material>("UIFlow/GreenFlush");
        }
        // A stored first-touch value of 0 creates a standalone object carrying FirstTouchHandler.
        if (Data.init.GetFirstTouch() == 0)
        {
            GameObject obj = new GameObject(typeof(FirstTouchHandler).Name);
            obj.AddComponent<FirstTouchHandler>();
        }
        // Both coin labels start with the Convert-abbreviated total; RefreshM later parses these
        // texts back as a number with an optional K or M suffix.
        transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text = Convert(Data.init.GetMoney());
        transform.Find("Level").Find("CoinBar").Find("Text").GetComponent<Text>().text = Convert(Data.init.GetMoney());
        // Everything after the loading bar (menus, shop state, offline income, background music)
        // happens inside this coroutine.
        StartCoroutine("LoadGame");
    }
    /// <summary>
    /// 清除存档
    /// </summary>
    public void Clear()
    {
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// 加载游戏
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadGame()
    {
        // Displayed percentage, separate from loadingBarV so the bar moves smoothly toward each
        // newly reported value.
        float loadingValue = 0;
        // The marker's start x and the fill width are read once; each tick puts the marker at posX
        // + width/100 * loadingValue, so a width of 600 at 50% sits 300 units right of posX.
        float posX = transform.Find("Loading").Find("Fill").Find("Image").localPosition.x;
        float width = transform.Find("Loading").Find("Fill").GetComponent<RectTransform>().rect.width;
        // The outer loop repeats while either load flag is still set or the displayed value is
        // under 100.
        while (isLevelLoad || isPropLoad || loadingValue < 100)
        {
            print("加载中");
            while (loadingValue <= 100)
            {

                // 100 is bumped to 101 because the inner loop runs while the counter is at most
                // 100; without this the counter would stop at 100 and never leave the loop.
                if (loadingBarV == 100)
                {
                    loadingBarV = 101;
                }
                // The counter rises one point per tick while it differs from the target and holds
                // otherwise, so the bar waits at the last reported progress; at 0.01 s per tick, a
                // full run takes at least about a second.
                if (loadingValue != loadingBarV)
                {
                    loadingValue++;
                }
                else
                {
                    loadingValue = loadingBarV;
                }
                yield return new WaitForSeconds(0.01f);
                // At 101 the drawing is skipped, so the fill and marker stop at the 100% position.
                if (loadingValue != 101)
                {
                    float spritesPerPercent = loading.Length / 100f;
                    int spriteIndex = int.Parse(spritesPerPercent.ToString("f0")) * int.Parse(loadingValue.ToString("f0"));
                    // Fill amount is the percentage over 100, e.g. 37 gives 0.37.
                    transform.Find("Loading").Find("Fill").GetComponent<Image>().fillAmount = loadingValue / 100;
                    Vector2 imagePosition = transform.Find("Loading").Find("Fill").Find("Image").localPosition;
                    imagePosition.x = posX + (width / 100) * loadingValue;
                    transform.Find("Loading").Find("Fill").Find("Image").localPosition = imagePosition;
                }

            }
        }
        // Loading is done: the loading view is swapped for the main menu.
        transform.Find("Loading").gameObject.SetActive(false);
        transform.Find("Main").gameObject.SetActive(true);
        // A stored value of 0 means off; the off icon replaces the on icon and AudioHolder mutes
        // that channel.
        if (Data.init.GetSound() == 0)
        {
            transform.Find("Main").Find("Sound-off").gameObject.SetActive(true);
            transform.Find("Main").Find("Sound").gameObject.SetActive(false);
            AudioHolder.init.SoundMute();
        }
        if (Data.init.GetMusic() == 0)
        {
            transform.Find("Main").Find("Music-off").gameObject.SetActive(true);
            transform.Find("Main").Find("Music").gameObject.SetActive(false);
            AudioHolder.init.MusicMute();
        }
        print("加载成功");
        // Builds the remaining menus in order: level info, shop unlock state, recharge list, then
        // equip button visibility.
        InitLevel(ReadLevel.init.Level.Count);
        ShopData._ShopData.Is_Unlock();
        LoadPurchase();
        ChangeEquipIMG();
        //离线奖励
        TimeSpan timeSpan = DateTime.Now - Data.init.GetDateTime();
        // Offline income needs at least two minutes since the saved timestamp; the first minute is
        // not paid, and the table row is picked by the one-based current level minus one.
        if (timeSpan.TotalMinutes >= 2)
        {
            transform.Find("OfflineMessageBox").gameObject.SetActive(true);
            // Once the paid minutes reach the level's IncomeTime, the reward is capped at
            // IncomeTime * OfflineRevenue; e.g. IncomeTime 60, revenue 5, away 90 minutes gives 89
            // ≥ 60, so 300.
            if (timeSpan.TotalMinutes - 1 >= ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].IncomeTime)
            {
                reward = ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].IncomeTime * ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].OfflineRevenue;
                transform.Find("OfflineMessageBox").Find("PromptBox").Find("Image").Find("Coin").GetComponent<Text>().text = Convert(reward);
            }
            else
            {
                // Below the cap, the paid minutes are rounded by the f0 format; e.g. away 30.4
                // minutes gives 29.4, which rounds to 29, so 29 * 5 = 145.
                reward = int.Parse((timeSpan.TotalMinutes - 1).ToString("f0")) * ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].OfflineRevenue;
                transform.Find("OfflineMessageBox").Find("PromptBox").Find("Image").Find("Coin").GetComponent<Text>().text = Convert(reward);
            }
            print("开始计算");

        }
        AudioHolder.init.StartBGLoop();

        // Writes the current level's name onto the main menu's start button.
        LevelUIDiaplay();

        LanguageManger._LanguageManger.InitLanguage();
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="mode"></param>
    public void Claim(int mode)
    {
        // Mode 0 credits the stored reward at once, closes the box, animates the coin labels and
        // logs the event; mode 1 hands the claim to ADManager.Triple.
        switch (mode)
        {
            case 0:
                Data.init.AddMoney(reward);
                transform.Find("OfflineMessageBox").gameObject.SetActive(false);
                RefreshMoney();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("Type", "Getmoney");
                SDKFuc.instance.LogEvent("Offline", dic);
                break;
            case 1:
                ADManager.instance.Triple();
                break;
        }
    }

    #endregion
    #region 关卡界面
    /// <summary>
    /// 已读表制作关卡界面
    /// </summary>
    public void InitLevel(int num)
    {
        // Hands the level view build to LevelInfo.
        LevelInfo._LevelInfo.UpdataLevelInfo();
    }
    /// <summary>
    /// 英文月份转int月份
    /// </summary>
    /// <param name="month"></param>
    /// <returns></returns>
    private int Month(string month)
    {
        // Maps table month abbreviations to page indices 0–11; September is matched as "Sept". Any
        // other text, null included, falls through to 0, the same as Jan.
        switch (month)
        {
            case "Jan":
                return 0;
            case "Feb":
                return 1;
            case "Mar":
                return 2;
            case "Apr":
                return 3;
            case "May":
                return 4;
            case "Jun":
                return 5;
            case "Jul":
                return 6;
            case "Aug":
                return 7;
            case "Sept":
                return 8;
            case "Oct":
                return 9;
            case "Nov":
                return 10;
            case "Dec":
                return 11;
        }
        return 0;
    }
    /// <summary>
    /// 更改月份
    /// </summary>
    /// <param name="dir">0向右 1向左</param>
    public void NextOrLast(int dir)
    {
        // The old page is hidden and both arrows are shown first; each branch then hides the arrow
        // at its own end.
        levelPage[currentPage].SetActive(false);
        transform.Find("LevelPage").Find("Last").gameObject.SetActive(true);
        transform.Find("LevelPage").Find("Next").gameObject.SetActive(true);
        if (dir == 0)
        {
            // Both branches step back one page; when the page was 1 or lower it ends at 0 or below
            // and the Last arrow is hidden.
            if (currentPage > 1)
            {
                currentPage--;
            }
            else
            {
                currentPage--;
                transform.Find("LevelPage").Find("Last").gameObject.SetActive(false);
            }
            levelPage[currentPage].SetActive(true);
        }
        else
        {
            // Paging right stops at the month of the player's current level: from the page just
            // before that month, the step lands on it and Next hides. E.g. current level in Apr
            // (3), page 2 becomes 3 and Next is hidden.
            if (currentPage < Month(ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].Month) - 1)
            {
                currentPage++;
            }
            else
            {
                currentPage++;
                transform.Find("LevelPage").Find("Next").gameObject.SetActive(false);
            }
            levelPage[currentPage].SetActive(true);
        }
    }
    #endregion
    #region 商店界面
    /// <summary>
    /// 通过已读表制作商店界面
    /// </summary>
    public void InitShop(int num)
    {
        // One slot per table row; rows are read from ReadProp.init.Prop by the same index, so num
        // must not exceed that list's count.
        shopWeapon = new GameObject[num];
        transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text = Convert(Data.init.GetMoney());
        hideCount = 0;
        for (int i = 0; i < num; i++)
        {
            GameObject content = transform.Find("Shop").Find("ShopItem").Find("Viewport").Find("Content").gameObject;
            // Each item comes from the first shop prefab and is parented to the scroll view's
            // content.
            shopWeapon[i] = Instantiate(shopPrefabs[0], content.transform);
            // The "(Clone)" suffix becomes "-" followed by the table ID, so an item is named like
            // "<prefab>-1003".
            shopWeapon[i].name = shopWeapon[i].name.Replace("(Clone)", "-") + ReadProp.init.Prop[i].ID;
            // ShopItem.ID holds the list position, not the table ID; the table ID only appears in
            // the object name.
            shopWeapon[i].GetComponent<ShopItem>().ID = i;
            shopWeapon[i].transform.Find("Bg").Find("ItemImage").Find("WeaponName").GetComponent<Text>().text = ReadProp.init.Prop[i].Name;
            // A missing icon leaves the prefab's default image in place.
            Sprite sprite = Resources.Load<Sprite>(ReadProp.init.Prop[i].Icon);
            if (sprite != null)
            {
                shopWeapon[i].transform.Find("Bg").Find("ItemImage").Find("Image").GetComponent<Image>().sprite = sprite;
            }
            // Effect type 1 relabels the stat; other types keep the prefab's label.
            if (ReadProp.init.Prop[i].EffectType == 1)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Name").GetComponent<Text>().text = "force:";
            }
            // The buy price comes from the first price tier, abbreviated through Convert.
            shopWeapon[i].transform.Find("Action").Find("Price").Find("Text").GetComponent<Text>().text = Convert(ReadProp.init.Prop[i].Price[0].Price);
            shopWeapon[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Num").GetComponent<Text>().text = ReadProp.init.Prop[i].EffectNum.ToString();
            // A frequency above 1 shows a multiplier badge, e.g. AtkFrequency 3 shows "x3".
            if (ReadProp.init.Prop[i].AtkFrequency > 1)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Image").gameObject.SetActive(true);
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Image").Find("Text").GetComponent<Text>().text = "x" + ReadProp.init.Prop[i].AtkFrequency.ToString();
            }
            // A cooldown of 0 or less hides the duration row.
            if (ReadProp.init.Prop[i].CdTime > 0)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Duration").Find("Num").GetComponent<Text>().text = ReadProp.init.Prop[i].CdTime.ToString();
            }
            else
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Duration").gameObject.SetActive(false);
            }
            if (ReadProp.init.Prop[i].AtkRange == 0)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Range").gameObject.SetActive(false);
            }
            else 
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Range").gameObject.SetActive(true);
            }
            // An OpenLv other than 0 shows the base count; 0 hides the count row.
            if (ReadProp.init.Prop[i].NumLimit[0].OpenLv != 0)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Number").Find("Num").GetComponent<Text>().text = ReadProp.init.Prop[i].NumLimit[0].BasisNum.ToString();
            }
            else
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Number").gameObject.SetActive(false);
            }
            // Bought items get their upgrade price and mode 1; ChangeEquipIMG later treats mode 0
            // as not bought. Unbought items have their Equip button hidden.
            if (Data.init.GetWeaponIsBuy(ReadProp.init.Prop[i].ID))
            {
                UpgradeWeaponPrice(i);
                shopWeapon[i].GetComponent<ShopItem>().mode = 1;
            }
            else
            {
                shopWeapon[i].transform.Find("Bg").Find("Equip").gameObject.SetActive(false);
            }
            if (Data.init.GetEquip(ReadProp.init.Prop[i].ID))
            {
                shopWeapon[i].transform.Find("Bg").Find("Equip").GetComponent<Image>().sprite = shopSprite[1];

            }
            ShopColor(i);
        }
        // Data keeps three equip slots; element [1] of each holds a table ID as a string, with "0"
        // meaning empty.
        for (int x = 0; x < 3; x++)
        {
            if (Data.init.GetEquipList(x)[1] != "0")
            {
                // Linear search for the table row whose ID matches the slot; the first match sets
                // the slot up and breaks.
                for (int i = 0; i < ReadProp.init.Prop.Count; i++)
                {
                    if (Data.init.GetEquipList(x)[1] == ReadProp.init.Prop[i].ID.ToString())
                    {
                        Sprite sprite = Resources.Load<Sprite>(ReadProp.init.Prop[i].Icon);
                        transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (x + 1)).Find("Image").GetComponent<Image>().sprite = sprite;
                        // The X on a slot is shown only when more than one weapon is equipped, so
                        // it is hidden when a single weapon is equipped.
                        if (Data.init.GetEquipCount() > 1)
                        {
                            transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (x + 1)).Find("X").gameObject.SetActive(true);
                        }
                        else
                        {
                            transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (x + 1)).Find("X").gameObject.SetActive(false);
                        }

                        // The slot stores the shop index, which is also a ReadProp row index.
                        transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (x + 1)).GetComponent<EquippedWeapon>().shopWeapon = i;
                        shopWeapon[i].transform.Find("Bg").GetComponent<Image>().sprite = shopSprite[4];
                        shopWeapon[i].GetComponent<ShopItem>().isEquip = true;
                        shopWeapon[i].transform.Find("Bg").Find("EquipButton").GetComponent<Button>().interactable = false;
                        break;
                    }
                }
            }
            else
            {
                // An empty slot's image is scaled to zero, the starting size that Scale mode 0
                // grows from.
                transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (x + 1)).Find("Image").localScale = new Vector3(0, 0, 0);
                transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (x + 1)).Find("X").gameObject.SetActive(false);
            }
        }
        // Runs after the isEquip flags are set, because ChangeEquipIMG reads them.
        ChangeEquipIMG();
        LoadPurchase();
    }
    /// <summary>
    /// 更改装备图片
    /// </summary>
    public void ChangeEquipIMG()
    {
        // With all three slots full, bought but unequipped items (mode other than 0) lose their
        // Equip button; with a free slot it is shown again. Unbought and equipped items are not
        // touched by either branch.
        if (Data.init.GetEquipCount() == 3)
        {
            for (int i = 0; i < shopWeapon.Length; i++)
            {
                if (!shopWeapon[i].GetComponent<ShopItem>().isEquip && shopWeapon[i].GetComponent<ShopItem>().mode != 0)
                {
                    shopWeapon[i].transform.Find("Bg").Find("Equip").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < init.shopWeapon.Length; i++)
            {
                if (!shopWeapon[i].GetComponent<ShopItem>().isEquip && shopWeapon[i].GetComponent<ShopItem>().mode != 0)
                {
                    shopWeapon[i].transform.Find("Bg").Find("Equip").gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion
    #region 充值页面
    public void LoadPurchase()
    {
        // Each call instantiates a fresh set of entries and rebinds purchases to them.
        purchases = new GameObject[ReadRecharge.init.Recharge.Count];
        for (int i = 0; i < ReadRecharge.init.Recharge.Count; i++)
        {
            purchases[i] = Instantiate(purchasePrefabs[0], transform.Find("Main").Find("Purchase").Find("PurchaseList").Find("Viewport").Find("Content").transform);
            // Recharge type 0 prefixes the price with "￥" and type 1 with "$"; any other type
            // leaves the prefab's price text and Purchase.price unset.
            switch (ReadRecharge.init.Recharge[i].Type)
            {
                case 0:
                    purchases[i].transform.Find("Action").Find("Price").GetComponent<Text>().text = "￥" + ReadRecharge.init.Recharge[i].Price;
                    purchases[i].GetComponent<Purchase>().price = ReadRecharge.init.Recharge[i].Price;
                    break;
                case 1:
                    purchases[i].transform.Find("Action").Find("Price").GetComponent<Text>().text = "$" + ReadRecharge.init.Recharge[i].Price;
                    purchases[i].GetComponent<Purchase>().price = ReadRecharge.init.Recharge[i].Price;
                    break;
            }
            // Gold per pack comes from the current level's RechargeGold, indexed by recharge
            // position, so that array needs at least as many entries as there are recharge rows.
            purchases[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Num").GetComponent<Text>().text = ReadLevel.init.Level[Data.init.GetCurrentLevel()-1].RechargeGold[i].ToString();
            purchases[i].GetComponent<Purchase>().gold = ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].RechargeGold[i];
            // Purchase ids are one-based positions in the recharge table.
            purchases[i].GetComponent<Purchase>().id = i + 1;
            Sprite sprite = Resources.Load<Sprite>(ReadRecharge.init.Recharge[i].Icon);
            if (sprite != null)
            {
                purchases[i].transform.Find("Bg").Find("ItemImage").Find("Image").GetComponent<Image>().sprite = sprite;
            }
        }
    }

    public void RefreshPurchase()
    {
       // Reuses the entries made by LoadPurchase and only rewrites their gold for the current
       // level, so LoadPurchase must have run first.
       for (int i = 0; i < ReadRecharge.init.Recharge.Count; i++)
        {
            purchases[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Num").GetComponent<Text>().text = ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].RechargeGold[i].ToString();
            purchases[i].GetComponent<Purchase>().gold = ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].RechargeGold[i];
        }
    }
    #endregion
    #region 刷新商店
    /// <summary>
    /// 刷新商店
    /// </summary>
    public void RefreshShop()
    {
        for (int i = 0; i < shopWeapon.Length; i++)
        {
            // Same count-row rule as InitShop, reapplied so rows refresh after table-driven
            // changes.
            if (ReadProp.init.Prop[i].NumLimit[0].OpenLv != 0)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Number").Find("Num").GetComponent<Text>().text = ReadProp.init.Prop[i].NumLimit[0].BasisNum.ToString();
            }
            else
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Number").gameObject.SetActive(false);
            }
            // An item unlocks once the current level is strictly above its Unlock value; e.g.
            // Unlock 3 opens from level 4.
            if (Data.init.GetCurrentLevel() > ReadProp.init.Prop[i].Unlock)
            {
                shopWeapon[i].SetActive(true);
                // Also shows the next item, so one item past the unlocked ones is visible; the
                // check against the table count keeps i + 1 in range when the array has one slot
                // per row.
                if (i < ReadProp.init.Prop.Count - 1)
                {
                    shopWeapon[i + 1].SetActive(true);
                }
                shopWeapon[i].transform.Find("Lock").gameObject.SetActive(false);
                shopWeapon[i].transform.Find("Bg").Find("EquipButton").GetComponent<Button>().interactable = true;
                shopWeapon[i].transform.Find("Bg").Find("Info").gameObject.SetActive(true);
                // Unlocked items switch their price icon to the third shop sprite.
                shopWeapon[i].transform.Find("Action").Find("Price").Find("Text").Find("Coin").GetComponent<Image>().sprite = shopSprite[2];
                Sprite sprite = Resources.Load<Sprite>(ReadProp.init.Prop[i].Icon);
                if (sprite != null)
                {
                    shopWeapon[i].transform.Find("Bg").Find("ItemImage").GetComponent<Image>().sprite = sprite;
                }
                ShopColor(i);
            }
            else
            {
                hideCount = 0;
                ShopColor(i);
            }
        }
    }
    #endregion
    #region 其他
    /// <summary>
    /// 商店武器颜色 --------------将弃用
    /// </summary>
    /// <param name="i"></param>
    private void ShopColor(int i)
    {
    }


    #endregion
    #region 功能函数
    /// <summary>
    /// 购买武器
    /// </summary>
    /// <param name="i"></param>
    public void BuyWeapon(int i)
    {
        // Shows the first upgrade cost as a raw number, without Convert, then reveals the Equip
        // button, stats and info; money is not changed here, and RefreshMoney only animates the
        // labels toward Data's total.
        shopWeapon[i].transform.Find("Action").Find("Price").Find("Text").GetComponent<Text>().text = ReadProp.init.Prop[i].Price[0].UpLv.ToString();
        shopWeapon[i].transform.Find("Bg").Find("Equip").gameObject.SetActive(true);
        shopWeapon[i].transform.Find("Action").Find("Stats").gameObject.SetActive(true);
        shopWeapon[i].transform.Find("Bg").Find("Info").gameObject.SetActive(true);
        RefreshMoney();
        // RefreshShop reapplies unlock state across every item after the purchase.
        RefreshShop();
    }
    /// <summary>
    /// 升级武器价格
    /// </summary>
    /// <param name="i"></param>
    public void UpgradeWeaponPrice(int i)
    {
        // Items never upgraded show the base upgrade cost; upgraded ones derive price, level badge
        // and effect from the stored level at GetUpgradeInfo(ID)[0].
        if (Data.init.GetIsUpgrade(ReadProp.init.Prop[i].ID))
        {
            // Below LvUp - 1 another upgrade is possible; at that level the item shows MAX and its
            // action area is hidden.
            if (Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0] < ReadProp.init.Prop[i].LvUp - 1)
            {
                // Price grows geometrically: UpLv * Parameter^level, rounded by f0; e.g. UpLv 100,
                // Parameter 1.5, level 2 gives 225.
                shopWeapon[i].transform.Find("Action").Find("Price").Find("Text").GetComponent<Text>().text = Convert((int.Parse((ReadProp.init.Prop[i].Price[0].UpLv * Mathf.Pow(ReadProp.init.Prop[i].Price[0].Parameter, Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0])).ToString("f0"))));
                ChangeLvLoading(Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0].ToString(), shopWeapon[i]);
            }
            else
            {
                // The badge still updates at max level, showing stored level + 1 through
                // ChangeLvLoading.
                ChangeLvLoading(Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0].ToString(), shopWeapon[i]);
                shopWeapon[i].transform.Find("Action").Find("Price").Find("Text").GetComponent<Text>().text = "MAX";
                shopWeapon[i].transform.Find("Action").gameObject.SetActive(false);
            }
            float effectNum = ReadProp.init.Prop[i].EffectNum;
            // Effect grows linearly from the base by EffectParameter per level above 1; e.g.
            // EffectNum 10, parameter 2, level 3 gives 14.
            effectNum += float.Parse((ReadProp.init.Prop[i].EffectParameter * (Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0] - 1)).ToString());
            // Type 1 effects show two decimals; other types use the default float text.
            if (ReadProp.init.Prop[i].EffectType == 1)
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Num").GetComponent<Text>().text = effectNum.ToString("f2"); ;
            }
            else
            {
                shopWeapon[i].transform.Find("Bg").Find("Info").Find("Harm").Find("Num").GetComponent<Text>().text = effectNum.ToString();
            }

        }
        else
        {
            shopWeapon[i].transform.Find("Action").Find("Price").Find("Text").GetComponent<Text>().text = ReadProp.init.Prop[i].Price[0].UpLv.ToString();

        }
        // Keeps the coin labels in step after any price change.
        RefreshMoney();
    }
    /// <summary>
    /// 装备武器
    /// </summary>
    /// <param name="i"></param>
    public void EquipWeapon(int i, int shop, int mode)
    {
        // The current weapon selection is cleared before any equip change.
        Data.init.SetCurrentWeapon(-1);
        // Mode 0 equips into slot i, which is zero-based here (child "Equip" + (i + 1)); mode 1
        // unequips slot i, which is already one-based (child "Equip" + i).
        switch (mode)
        {
            case 0:
                shopWeapon[shop].transform.Find("Bg").Find("EquipButton").GetComponent<Button>().interactable = false;
                shopWeapon[shop].GetComponent<ShopItem>().isEquip = true;
                // The item is marked equipped before the animation starts, so a repeated press
                // sees the flag and a disabled button at once.
                StartCoroutine(Scale(transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (i + 1)).Find("Image").gameObject, 0, i, shop));
                break;
            case 1:
                StartCoroutine(Scale(transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + i).Find("Image").gameObject, 1, i, shop));
                break;
        }
    }
    /// <summary>
    /// 装备武器动画
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="mode">0从小到大 1从大到小</param>
    /// <param name="i"></param>
    /// <param name="shop"></param>
    /// <returns></returns>
    IEnumerator Scale(GameObject obj, int mode, int i, int shop)
    {

        // Mode 0 sets the slot icon and grows it from 0 to 1; mode 1 shrinks it from 1 to 0. Each
        // step is 0.1 every 0.01 s, about ten steps either way.
        switch (mode)
        {
            case 0:
                Sprite sprite = Resources.Load<Sprite>(ReadProp.init.Prop[shop].Icon);
                transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (i + 1)).Find("Image").GetComponent<Image>().sprite = sprite;
                // Resetting to zero makes the grow animation start from nothing even if the slot
                // was visible.
                obj.transform.localScale = new Vector3(0, 0, 0);
                while (obj.transform.localScale.x < 1)
                {
                    Vector3 vtemp = obj.transform.localScale;
                    vtemp.x += 0.1f;
                    vtemp.y += 0.1f;
                    vtemp.z += 0.1f;
                    obj.transform.localScale = vtemp;
                    yield return new WaitForSeconds(0.01f);
                }
                // Snapped to exactly 1 because repeated 0.1 steps in float may stop just under or
                // over it.
                obj.transform.localScale = new Vector3(1, 1, 1);
                shopWeapon[shop].transform.Find("Bg").Find("Equip").GetComponent<Image>().sprite = shopSprite[1];
                transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + (i + 1)).Find("X").gameObject.SetActive(true);
                break;
            case 1:
                // Started from full size so the shrink always takes the same number of steps.
                obj.transform.localScale = new Vector3(1, 1, 1);
                while (obj.transform.localScale.x > 0)
                {
                    Vector3 vtemp = obj.transform.localScale;
                    vtemp.x -= 0.1f;
                    vtemp.y -= 0.1f;
                    vtemp.z -= 0.1f;
                    obj.transform.localScale = vtemp;
                    yield return new WaitForSeconds(0.01f);
                }
                obj.transform.localScale = new Vector3(0, 0, 0);
                // The item's equip state is only cleared after the shrink finishes.
                shopWeapon[shop].transform.Find("Bg").Find("EquipButton").GetComponent<Button>().interactable = true;
                shopWeapon[shop].transform.Find("Bg").Find("Equip").GetComponent<Image>().sprite = shopSprite[0];
                shopWeapon[shop].GetComponent<ShopItem>().isEquip = false;
                transform.Find("Shop").Find("EquippedWeapon").Find("Equip" + i).Find("X").gameObject.SetActive(false);
                break;
        }
        // Reruns equip button visibility, since a slot was just filled or freed.
        init.ChangeEquipIMG();
    }
    /// <summary>
    /// 切换武器
    /// </summary>
    public void ChangeWeapon(GameObject self)
    {
        // A slot whose stored table ID is "0" is empty, so clicking it does nothing.
        if (Data.init.GetEquipList(self.GetComponent<EquippedWeapon>().ID)[1].Equals("0"))
        {
            return;
        }
        // The previously selected slot goes back to the plain sprite with no material before the
        // new one is highlighted.
        if (selected != -1)
        {
            transform.Find("Level").Find("Weapon").Find(selected.ToString()).GetComponent<Image>().sprite = levelSprites[3];
            transform.Find("Level").Find("Weapon").Find(selected.ToString()).GetComponent<Image>().material = null;
        }
        // Table IDs start at 1001, so subtracting it gives the row index; e.g. weaponID 1003
        // selects index 2.
        currentWeapon = self.GetComponent<EquippedWeapon>().weaponID - 1001;
       self.GetComponent<Image>().sprite = levelSprites[2];
        self.GetComponent<Image>().material = UIflowRadarMaterial;
        selected = self.GetComponent<EquippedWeapon>().ID;
        SetWeaponLimit(self);
        transform.Find("Level").Find("ItemIcon").GetComponent<Image>().sprite = self.transform.Find("Image").GetComponent<Image>().sprite;
        // Only the chosen weapon model stays active in ParabolaRay.
        for (int i = 0; i < ParabolaRay.init.weapon.Length; i++)
        {
            ParabolaRay.init.weapon[i].SetActive(false);
        }
        ParabolaRay.init.weapon[currentWeapon].SetActive(true);
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("WeaponChange", ReadProp.init.Prop[currentWeapon].ID.ToString());
        SDKFuc.instance.LogEvent("Level", dic);
        // The selected slot ID is saved as the current weapon.
        Data.init.SetCurrentWeapon(selected);
    }
    /// <summary>
    /// 设置武器发射限制
    /// </summary>
    public void SetWeaponLimit(GameObject self)
    {
        // Scans the three slots and, for the first non-empty one (element [0] not "0"), looks up
        // the row of the clicked weapon; the return after that lookup ends the scan.
        for (int j = 0; j < 3; j++)
        {
            if (Data.init.GetEquipList(j)[0] != "0")
            {
                for (int i = 0; i < ReadProp.init.Prop.Count; i++)
                {
                    if (self.GetComponent<EquippedWeapon>().weaponID.ToString() == ReadProp.init.Prop[i].ID.ToString())
                    {
                        // BasisNum -1 marks an unlimited weapon: the count text is hidden and
                        // cleared, and the slot's limit is stored as -1.
                        if (ReadProp.init.Prop[i].NumLimit[0].BasisNum == -1)
                        {
                            transform.Find("Level").Find("ItemIcon").Find("Text").gameObject.SetActive(false);
                            transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().text = "";
                            CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID] = -1;
                        }
                        else
                        {
                            transform.Find("Level").Find("ItemIcon").Find("Text").gameObject.SetActive(true);
                            // For a limited weapon, a stored -1 means no count yet this level, so
                            // the base count is loaded and shown in #CABFBF.
                            if (CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID] == -1)
                            {
                                transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().text = "x " + ReadProp.init.Prop[i].NumLimit[0].BasisNum;
                                transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().text = ReadProp.init.Prop[i].NumLimit[0].BasisNum.ToString();
                                CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID] = ReadProp.init.Prop[i].NumLimit[0].BasisNum;
                                Color color;
                                ColorUtility.TryParseHtmlString("#CABFBF", out color);
                                transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().color = color;
                                transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().color = color;
                            }
                            else
                            {
                                // A remaining count of 0 leaves both texts as they are; otherwise
                                // the count is shown, in #FF0000 when 3 or fewer remain and in
                                // #CABFBF above that.
                                if (CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID] != 0)
                                {
                                    transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().text = "x " + CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID];
                                    transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().text = CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID].ToString();
                                    Color color;
                                    if (CurrentLevel.init.weaponLimit[self.GetComponent<EquippedWeapon>().ID] > 3)
                                    {
                                        ColorUtility.TryParseHtmlString("#CABFBF", out color);
                                    }
                                    else
                                    {
                                        ColorUtility.TryParseHtmlString("#FF0000", out color);
                                    }
                                    transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().color = color;
                                    transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().color = color;
                                }
                              
                            }
                        }
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 修改武器发射限制
    /// </summary>
    public void ModifyWeaponLimit(int num)
    {
        transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().text = "x " + num;
        transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().text = num.ToString();
        // Same threshold as SetWeaponLimit: 3 or fewer remaining turns both count texts to
        // #FF0000.
        if (num <= 3)
        {
            Color color;
            ColorUtility.TryParseHtmlString("#FF0000", out color);
            transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().color = color;
            transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().color = color;
        }
        else
        {
            Color color;
            ColorUtility.TryParseHtmlString("#CABFBF", out color);
            transform.Find("Level").Find("ItemIcon").Find("Text").GetComponent<Text>().color = color;
            transform.Find("Level").Find("Weapon").Find(selected.ToString()).Find("Text").GetComponent<Text>().color = color;
        }
    }
    /// <summary>
    /// 刷新金钱
    /// </summary>
    public void RefreshMoney()
    {
        // Stopping by name first keeps only one counting animation running, so repeated calls
        // restart from the label's current text.
        StopCoroutine("RefreshM");
        StartCoroutine("RefreshM");
    }

    IEnumerator RefreshM()
    {
        // The unit is taken from the main label's current text, and both the parsed value and the
        // saved total are scaled to that unit for the animation.
        string unit = "";
        if (transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text.Contains("K"))
        {
            unit = "K";
        }
        else if (transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text.Contains("M"))
        {
            unit = "M";
        }
        int scale = unit == "K" ? 1000 : unit == "M" ? 1000000 : 1;
        // Parses the label back into a number, so the label must hold digits with at most a K or M
        // suffix.
        int textMoney = int.Parse(transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text.Replace("K", "").Replace("M", ""));
        int currentMoney = Data.init.GetMoney() / scale;
        int difference = textMoney - currentMoney;
        // The step is 1% of the gap, with at least ±1 for gaps under 100; e.g. label 5000 and
        // total 4000 gives a gap of 1000, so 10 is taken off per tick.
        int step = difference / 100;
        if (difference < 100 && difference > 0 && step == 0)
        {
            step = 1;
        }
        else if (difference < 100 && difference < 0 && step == 0)
        {
            step = -1;
        }
        if (textMoney > currentMoney)
        {
            while (textMoney > currentMoney)
            {
                // Both labels get the same stepped value, and the loop re-reads label and saved
                // total each tick, so a money change mid-animation is followed.
                transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text = (textMoney - step) + unit;
                transform.Find("Level").Find("CoinBar").Find("Text").GetComponent<Text>().text = (textMoney - step) + unit;
                textMoney = int.Parse(transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text.Replace("K", "").Replace("M", ""));
                currentMoney = Data.init.GetMoney() / scale;
                yield return new WaitForSeconds(0.01f);
            }
        }
        else if (textMoney < currentMoney)
        {
            while (textMoney < currentMoney)
            {
                // The step is negative here, so subtracting it raises the label toward the larger
                // total.
                transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text = (textMoney - step) + unit;
                transform.Find("Level").Find("CoinBar").Find("Text").GetComponent<Text>().text = (textMoney - step) + unit;
                textMoney = int.Parse(transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text.Replace("K", "").Replace("M", ""));
                currentMoney = Data.init.GetMoney() / scale;
                yield return new WaitForSeconds(0.01f);
            }
        }
        // Whatever the animation ended on, both labels are set to the exact abbreviated total at
        // the end.
        transform.Find("Main").Find("CoinBar").Find("CoinBar").Find("Text").GetComponent<Text>().text = Convert(Data.init.GetMoney());
        transform.Find("Level").Find("CoinBar").Find("Text").GetComponent<Text>().text = Convert(Data.init.GetMoney());
    }
    /// <summary>
    /// 万元单位
    /// </summary>
    /// <returns></returns>
    public string Convert(int num)
    {
        // From 10,000 up to 9,999,999 the value shows in thousands with a K, and from 10,000,000
        // in millions with an M, using integer division; e.g. 12,345 gives "12K", 25,000,000 gives
        // "25M", and 9,999 stays "9999".
        if (num >= 10000 && num < 10000000)
        {
            return (num / 1000).ToString("f0") + "K";
        }
        else if (num >= 10000000)
        {
            return (num / 1000000).ToString("f0") + "M";
        }
        return num.ToString();
    }
    /// <summary>
    /// 关卡物体计数器初始化
    /// </summary>
    public void InitLevelStatsBar(int maxCount)
    {
        // Resets the count and bar for a new level; _maxCount must not be zero, since the
        // percentage divides by it.
        _maxCount = maxCount;
        _currentCount = 0;
        transform.Find("Level").Find("LevelStatsBar").Find("Text").Find("MaxCount").GetComponent<Text>().text = "/" + maxCount;
        transform.Find("Level").Find("LevelStatsBar").Find("Text").Find("Current").GetComponent<Text>().text = _currentCount.ToString()+"%";
        transform.Find("Level").Find("LevelStatsBar").Find("Fill").GetComponent<Image>().fillAmount = 0;
    }
    /// <summary>
    /// 改变计数器的值
    /// </summary>
    /// <param name="num"></param>
    
    public void ModifyStatsBar(int num)
    {
        // num can be any step; the finish sequence starts only when the count lands exactly on
        // _maxCount.
        _currentCount += num;
        // Percentage is count over max, rounded by f0; e.g. 3 of 8 gives 37.5, shown as "38%".
        transform.Find("Level").Find("LevelStatsBar").Find("Text").Find("Current").GetComponent<Text>().text = (100*(_currentCount * (1f / _maxCount))).ToString("f0")+"%";
        // Each change starts a Progress coroutine to ease the fill up to the new ratio.
        StartCoroutine("Progress");
        if (_currentCount == _maxCount)
        {
            // At completion the HUD elements are recycled and the camera sequence starts; Success
            // is called at the end of that sequence.
            HUD.Instence.RecicleAll();
           
            StartCoroutine("MoveCameraToCenter");
        }
    }
    /// <summary>
    /// 通关
    /// </summary>
    public void Success()
    {
        // The isSettle guard keeps a level from settling twice, e.g. when the victory animation
        // completes more than once.
        if (isSettle)
        {
            return;
        }
        Commont._Commont.Is_OpenCommontWin();
        transform.Find("Level").GetComponent<Animator>().Play("Victory Animation", 1, 0);
        // Reports the one-based level number with outcome 0; Fail reports 1.
        SDKFuc.instance.OutLevel((CurrentLevel.init.levelID + 1).ToString(), 0);
        transform.Find("Level").Find("Settlement").gameObject.SetActive(true);
        transform.Find("Level").Find("CoinBar").gameObject.SetActive(true);
        transform.Find("Level").Find("Settlement").Find("PromptBox").Find("Victory").gameObject.SetActive(true);
        transform.Find("Level").Find("Settlement").Find("PromptBox").Find("Fail").gameObject.SetActive(false);
        transform.Find("Level").Find("Hits").gameObject.SetActive(false);
        // The reward is the first reward entry of the cleared level's row; it is shown and added
        // to money at once.
        transform.Find("Level").Find("Settlement").Find("PromptBox").Find("Victory").Find("Reward").Find("Coin").GetComponent<Text>().text = ReadLevel.init.Level[CurrentLevel.init.levelID].Reward[0].Num.ToString();
        Data.init.AddMoney(ReadLevel.init.Level[CurrentLevel.init.levelID].Reward[0].Num);
        // levelID is zero-based while the stored current level is one-based, since tables are read
        // at GetCurrentLevel() - 1, so levelID + 2 is the level after the one cleared; e.g.
        // clearing levelID 4, the fifth level, stores 6.
        Data.init.SetCurrentLevel(CurrentLevel.init.levelID + 2);
        LevelUIDiaplay();
        RefreshMoney();
        ShopData._ShopData.RefreshShopData();
        // All weapon models are hidden once the level ends.
        for (int i = 0; i < ParabolaRay.init.weapon.Length; i++)
        {
            ParabolaRay.init.weapon[i].SetActive(false);
        }
        // The cleared level's entry (one-based levelID + 1) has its second field raised by one;
        // the next level's entry is written back with its own current second field.
        Data.init.UpdateLevelInfo(CurrentLevel.init.levelID + 1, int.Parse(Data.init.GetLevelInfo(CurrentLevel.init.levelID + 1)[1]) + 1);
        Data.init.UpdateLevelInfo(CurrentLevel.init.levelID + 2, int.Parse(Data.init.GetLevelInfo(CurrentLevel.init.levelID + 2)[1]));
        // Set after the settlement UI and rewards are applied; the early return above relies on
        // it.
        isSettle = true;
        Player.init.yindao.SetActive(false);
        Player.init.houtui.SetActive(false);
        //打印通关日志
        AiGenerate.aiGenerate.Back_Off();
        Dictionary<string, string> clearanceParams = new Dictionary<string, string>();
        clearanceParams.Add("Clearance", CurrentLevel.init.levelID.ToString());
        SDKFuc.instance.LogEvent("Clearance",clearanceParams);
        //连击日志
        CurrentLevel.init.ComboTick(Player.init.combo);
        //命中打印日志
        Debug.Log("第" + CurrentLevel.init.levelID + "关通关" + " 命中数" + CurrentLevel.init.HitCount);
        Dictionary<string, string> hitParams = new Dictionary<string, string>();
        hitParams.Add(CurrentLevel.init.levelID.ToString(), CurrentLevel.init.HitCount.ToString());
        SDKFuc.instance.LogEvent("Hit", hitParams);
        //命中弱点打印日志
        Debug.Log("第" + CurrentLevel.init.levelID + "关通关" + " 弱点命中数" + CurrentLevel.init.WeaknessHetCount);
        Dictionary<string, string> weaknessHitParams = new Dictionary<string, string>();
        weaknessHitParams.Add(CurrentLevel.init.levelID.ToString(), CurrentLevel.init.WeaknessHetCount.ToString());
        SDKFuc.instance.LogEvent("Hitweakness", weaknessHitParams);
        //攻击落空打印日志
        Debug.Log("第" + CurrentLevel.init.levelID + "关通关" + " 攻击落空次数" + CurrentLevel.init.MissCount);
        Dictionary<string, string> missParams = new Dictionary<string, string>();
        missParams.Add(CurrentLevel.init.levelID.ToString(), CurrentLevel.init.MissCount.ToString());
        SDKFuc.instance.LogEvent("Frustrated", missParams);
        //最大连击数打印日志
        Debug.Log("第" + CurrentLevel.init.levelID + "关通关" + " 最大连击数" + CurrentLevel.init.MaxBatter);
        Dictionary<string, string> maxBatterParams = new Dictionary<string, string>();
        maxBatterParams.Add(CurrentLevel.init.levelID.ToString(), CurrentLevel.init.MaxBatter.ToString());
        SDKFuc.instance.LogEvent("MaxBatter", maxBatterParams);
        //平均连击数打印日志
        Debug.Log("第" + CurrentLevel.init.levelID + "关通关" + " 平均连击数" + CurrentLevel.init.AverageBatter);
        Dictionary<string, string> averageBatterParams = new Dictionary<string, string>();
        averageBatterParams.Add(CurrentLevel.init.levelID.ToString(), CurrentLevel.init.AverageBatter.ToString());
        SDKFuc.instance.LogEvent("AverageBatter", averageBatterParams);
        //类等级日志打印
        foreach (var item in CurrentLevel.init.weapTypeLv)
        {
            Debug.Log("武器类型" + item.Key + "总等级为" + item.Value);
            Dictionary<string, string> weaponLvParams = new Dictionary<string, string>();
            weaponLvParams.Add(CurrentLevel.init.levelID.ToString(), item.Value.ToString());
            SDKFuc.instance.LogEvent(item.Key + "WeaponLv", weaponLvParams);
        }
        //类解锁顺序日志
        foreach (var item in CurrentLevel.init.weapTypeUnlockOrder)
        {
            Debug.Log("武器类型" + item.Key + " 解锁层级 " + item.Value);
            Dictionary<string, string> weaponUnlockParams = new Dictionary<string, string>();
            weaponUnlockParams.Add(CurrentLevel.init.levelID.ToString(), item.Value.ToString());
            SDKFuc.instance.LogEvent(item.Key + "WeaponUnlock", weaponUnlockParams);
        }
        //类使用率日志
        foreach (var item in CurrentLevel.init.weapTypeUsed)
        {
            string usage;
            if (item.Value== true)
            {
                usage = "使用";
            }
            else
            {
                usage = "未使用";
            }
            Debug.Log("武器类型" + item.Key + "---" + usage);
            Dictionary<string, string> weaponUsedParams = new Dictionary<string, string>();
            weaponUsedParams.Add(CurrentLevel.init.levelID.ToString(),usage);
            SDKFuc.instance.LogEvent(item.Key + "WeaponUsed", weaponUsedParams);
        }
        //通关清除类数据
        CurrentLevel.init.ClearLevSumInfo();
        //清除关卡武器信息
        CurrentLevel.init.ClearWeaponInfo();
        LevelInfo._LevelInfo.UpdataLevelInfo();

    }
    /// <summary>
    /// 挑战失败
    /// </summary>
    public void Fail(int mode)
    {
        // Same settle guard as Success.
        if (isSettle)
        {
            return;
        }
        // Unlike Success, level summary data is cleared without being logged.
        CurrentLevel.init.ClearLevSumInfo();
        SDKFuc.instance.OutLevel((CurrentLevel.init.levelID + 1).ToString(), 1);
        transform.Find("Level").GetComponent<Animator>().Play("Fail", 1, 0);
        transform.Find("Level").Find("Hits").gameObject.SetActive(false);
        // Sets the Level animator's gameover flag, as MoveCameraToCenter does on the victory path.
        GameObject.Find("Canvas").transform.Find("Level").GetComponent<Animator>().SetBool("gameover", true);

        transform.Find("Level").GetComponent<AudioSource>().Stop();
        AudioHolder.init.PlaySound(AudioHolder.init.missionFailedClip);
        ParabolaRay.init.parabolaRayDot.SetActive(false);
        ChangeComboView(1, 0);
        for (int i = 0; i < ParabolaRay.init.weapon.Length; i++)
        {
            ParabolaRay.init.weapon[i].SetActive(false);
        }

        // Stops the countdown coroutine on the AiGenerate component of the ZombieSpot object.
        GameObject.Find("ZombieSpot").GetComponent<AiGenerate>().StopCoroutine("TimeDown");
        transform.Find("Level").Find("Settlement").gameObject.SetActive(true);
        // The coin bar is hidden here, and no reward or level advance is stored.
        transform.Find("Level").Find("CoinBar").gameObject.SetActive(false);
        transform.Find("Level").Find("Settlement").Find("PromptBox").Find("Victory").gameObject.SetActive(false);
        transform.Find("Level").Find("Settlement").Find("PromptBox").Find("Fail").gameObject.SetActive(true);
        Player.init.yindao.SetActive(false);
        Player.init.houtui.SetActive(false);
        isSettle = true;
        AiGenerate.aiGenerate.Back_Off();

        //当关失败后商店刷新
        ShopData._ShopData.RefreshShopData();
    }
    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        Debug.Log("游戏暂停");
        HUD.Instence.HideALL();
        // Time scale 0 pauses every WaitForSeconds-based coroutine here, since they use scaled
        // time; coroutines that yield null, such as MoveToTopHide, keep running each frame.
        Time.timeScale = 0;
        isPlay = false;
        isControl = false;
        
    }
    /// <summary>
    /// 恢复
    /// </summary>
    public void RecoverScale()
    {
        // Restores time only; HUD visibility and isPlay/isControl stay as Pause left them, unlike
        // Continue.
        Time.timeScale = 1;
    }
    /// <summary>
    /// 继续
    /// </summary>
    public void Continue()
    {
        HUD.Instence.ShowALL();
        Time.timeScale = 1;
        isPlay = true;
        isControl = true;
    }
    /// <summary>
    /// 重新开始
    /// </summary>
    public void Restart()
    {
        // The unload is started but not awaited, so StartGame below runs while MainScene is still
        // unloading.
        UnloadMain();
        GameObject.Find("Canvas").transform.Find("Level").GetComponent<Animator>().Play("FadeOut", 0, 0);
        transform.Find("LevelPage").gameObject.SetActive(true);
        LevelInfo._LevelInfo.StartGame();
        isPlay = true;
    }
    /// <summary>
    /// 返回主界面
    /// </summary>
    public void Home()
    {
        // Home and BackToMenu do the same thing: close settlement and unload MainScene.
        transform.Find("Level").Find("Settlement").gameObject.SetActive(false);
        UnloadMain();
    }
    /// <summary>
    /// 从结算返回主界面
    /// </summary>
    public void BackToMenu()
    {
        transform.Find("Level").Find("Settlement").gameObject.SetActive(false);
        UnloadMain();
    }
    /// <summary>
    /// 从选关返回
    /// </summary>
    public void Back()
    {
        
        // With MainScene loaded, the level view is reactivated in its Idle state; without it, the
        // main menu is shown. Either way the level selection page closes.
        if (SceneManager.GetSceneByName("MainScene").isLoaded)
        {
            transform.Find("Level").gameObject.SetActive(true);
            transform.Find("Level").GetComponent<Animator>().Play("Idle");
            transform.Find("LevelPage").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Main").gameObject.SetActive(true);
            transform.Find("LevelPage").gameObject.SetActive(false);
        }
      
    }
    /// <summary>
    /// 卸载场景
    /// </summary>
    public AsyncOperation UnloadMain()
    {

        // HUD elements are recycled and colliders released before the unload; the unload operation
        // is returned so a caller can wait on it.
        HUD.Instence.RecicleAll();
        ColliderManager.Instance.Release();
       return SceneManager.UnloadSceneAsync("MainScene");
    }
    public void UnloadMainNoAsyunc()
    {
        // Same steps as UnloadMain, with the unload operation discarded.
        HUD.Instence.RecicleAll();
        ColliderManager.Instance.Release();
        SceneManager.UnloadSceneAsync("MainScene");
    }
    /// <summary>
    /// 进入下一关
    /// </summary>
    public void NextLevel()
    {
        // Same unload-then-start order as Restart, without the fade or level page.
        UnloadMain();
        LevelInfo._LevelInfo.StartGame();
        isPlay = true;
    }
    /// <summary>
    /// 刷新关卡界面
    /// </summary>
    private void RefreshLevelPage()
    {
        // When the next level falls in a different month than the current one, the page jumps to
        // the next level's month and the page one index before it is hidden; e.g. last Mar level
        // to first Apr level shows page 3 and hides page 2.
        if (Month(ReadLevel.init.Level[CurrentLevel.init.levelID].Month) != Month(ReadLevel.init.Level[CurrentLevel.init.levelID + 1].Month))
        {
            int month = Month(ReadLevel.init.Level[CurrentLevel.init.levelID + 1].Month);
            currentPage = month;
            levelPage[month].SetActive(true);
            levelPage[month - 1].SetActive(false);
        }
        // Last is hidden only on page 0.
        if (currentPage == 0)
        {
            transform.Find("LevelPage").Find("Last").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("LevelPage").Find("Last").gameObject.SetActive(true);
        }
        // Next is hidden on the month of the player's current level, the furthest page the arrows
        // reach.
        if (currentPage == Month(ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].Month))
        {
            transform.Find("LevelPage").Find("Next").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("LevelPage").Find("Next").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 解锁关卡
    /// </summary>
    public void UnlockLevel()
    {
        // Runs only while the one-based current level is below the number of level buttons.
        if (Data.init.GetCurrentLevel() < level.Length)
        {
            if (highlightCache != null)
            {
                highlightCache.SetActive(false);
            }
            // The highlight goes on level[current - 1], the current level's button, while the
            // unlock below is applied to level[levelID + 1].
            highlightCache = level[Data.init.GetCurrentLevel() - 1].transform.Find("Select").gameObject;
            highlightCache.SetActive(true);
            level[CurrentLevel.init.levelID + 1].transform.GetComponent<Button>().interactable = true;
            Color color;
            ColorUtility.TryParseHtmlString("#C0C0C0", out color);
            level[CurrentLevel.init.levelID + 1].transform.Find("Text").GetComponent<Text>().color = color;
            // Next is shown while the page is more than one month before the current level's
            // month.
            if (currentPage < Month(ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].Month) - 1)
            {
                transform.Find("LevelPage").Find("Next").gameObject.SetActive(true);
            }

            level[CurrentLevel.init.levelID + 1].transform.Find("Text").gameObject.SetActive(true);
            level[CurrentLevel.init.levelID + 1].transform.Find("Lock").gameObject.SetActive(false);
        }
    }
    #endregion
    #region 攻击动画和伤害飘字

    /// <summary>
    /// 显示连击
    /// </summary>
    /// <param name="mode">0开启 1关闭</param>
    /// <param name="value">数量</param>
    public void ChangeComboView(int mode,int value)
    {
        // The attack bonus is 100% plus 10% per combo, capped at 300%; e.g. 5 hits give 150%, and
        // 25 hits would give 350%, capped to 300%.
        float attackPlus = 100 + 10 * value;
        if (attackPlus> 300)
        {
            attackPlus = 300;
        }
        switch (mode)
        {
            case 0:
                transform.Find("Level").Find("Hits").gameObject.SetActive(true);
                // The count and bonus are coloured with rich-text tags, and localized strings 7
                // and 8 are placed after each.
                transform.Find("Level").Find("Hits").GetComponent<Text>().text = "<color=#EFC121>" + value + "</color>" + LanguageManger._LanguageManger.Localization(7) + " （<color=#EFC121>" + attackPlus + "%</color>" + LanguageManger._LanguageManger.Localization(8) + "）";
                break;
            // Mode 1 hides the label but still writes the text, so it is current when shown again.
            case 1:
                transform.Find("Level").Find("Hits").gameObject.SetActive(false);
                transform.Find("Level").Find("Hits").GetComponent<Text>().text = "<color=#EFC121>" + value + "</color>" + LanguageManger._LanguageManger.Localization(7) + " （<color=#EFC121>" + attackPlus + "%</color>" + LanguageManger._LanguageManger.Localization(8) + "）";
                break;
        }

    }
    /// <summary>
    /// 伤害飘字
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="damage"></param>
    public void SpawnDamgeText(Vector3 pos, double damage,string color,int fontSize)
    {
        // Each label gets its own coroutine, so many hits can spawn labels at once.
        StartCoroutine(SpawnText(pos, damage,color, fontSize));
    }


    IEnumerator SpawnText(Vector3 pos,double damage,string color,int fontSize)
    {
        // A random delay of up to 0.15 s staggers labels created at the same moment.
        float time = UnityEngine.Random.Range(0f, 0.15f);
        yield return new WaitForSeconds(time);
        // Labels come from the pool set up in Start and go back to it in MoveToTopHide.
        GameObject obj = ObjectPool.Instance.PrvideObj(damageText, pos, Quaternion.identity);
        obj.GetComponent<TextMeshPro>().text = damage.ToString("f0");
        obj.GetComponent<TextMeshPro>().fontSize = fontSize;
        // A random 0.9–1 base scale adds size variety before the pop animation scales it further.
        float scale = UnityEngine.Random.Range(0.9f, 1f);
        obj.transform.localScale = new Vector3(scale, scale, scale);
        Color textColor;
        ColorUtility.TryParseHtmlString(color,out textColor);
        obj.GetComponent<TextMeshPro>().color = textColor;
        // Started by name with the label as its argument.
        StartCoroutine("MoveToTopHide", obj);
    }
    private IEnumerator MoveToTopHide(GameObject obj)
    {
        // 46 frames in total; the growth amount per frame depends on the player's combo at spawn:
        // 0.1 * combo + 0.05, fixed at 2 from combo 20 on. E.g. combo 5 gives 0.55.
        int i = 45;
        float scale = 0.1f * Player.init.combo + 0.05f;
        if (Player.init.combo>=20)
        {
            scale =  2;
        }
       while (i >= 0)
        {
            Vector3 position = obj.transform.position;
            // The label rises 0.03 every frame, 1.38 units over the whole animation.
            position.y += 0.03f;
            obj.transform.position = position;
            i--;
            // After the decrement, values 44 to 40 are five growth frames adding 0.45 * scale
            // each, a total of 2.25 * scale.
            if (i >= 40)
            {
                Vector3 localScale = obj.transform.localScale;
                localScale.x += scale * 0.45f;
                localScale.y += scale * 0.45f;
                obj.transform.localScale = localScale;
            }
            else if (i >= 25 && i < 40)
            {
                Vector3 localScale = obj.transform.localScale;
                localScale.x -= scale * 0.15f;
                localScale.y -= scale * 0.15f;
                obj.transform.localScale = localScale;
            }

            yield return null;
        }
        // The label goes back to the pool after the final frame.
        ObjectPool.Instance.RecicleObj(obj);
       
    }
    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="text"></param>
    public void Tips(string text)
    {
        transform.Find("Tips").GetComponent<Text>().text = text;
        transform.Find("Tips").gameObject.SetActive(true);
        // Hide deactivates the tip after two seconds of scaled time.
        StartCoroutine("Hide", transform.Find("Tips").gameObject);
    }

    IEnumerator Hide(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        obj.SetActive(false);
    }
    /// <summary>
    /// 相机移动到中央协程
    /// </summary>
    /// <returns></returns>
    IEnumerator MoveCameraToCenter()
    {
        // Aiming, input and combo display are turned off and the countdown stops before the
        // victory sequence.
        ParabolaRay.init.parabolaRayDot.SetActive(false);
        isControl = false;
        isPlay = false;
        ChangeComboView(1, 0);
        GameObject.Find("ZombieSpot").GetComponent<AiGenerate>().StopCoroutine("TimeDown");
        // Waits for Progress to fill the bar to 1, so the sequence follows the bar animation.
        while (transform.Find("Level").Find("LevelStatsBar").Find("Fill").GetComponent<Image>().fillAmount < 1)
        {
            yield return new WaitForSeconds(0.01f);
        }
        GameObject.Find("Canvas").transform.Find("Level").GetComponent<Animator>().SetBool("gameover", true);
        yield return new WaitForSeconds(0.5f);
        Player.init.ChangeAnimator(1f, true, "daiji");
        transform.Find("Level").GetComponent<AudioSource>().Stop();
        // Pans the main camera left 0.1 per tick until x drops below -5.4; starting from x 0 that
        // is about 55 steps.
        while (Camera.main.transform.position.x >= -5.4)
        {
            Vector3 position = Camera.main.transform.position;
            position.x -= 0.1f;
            Camera.main.transform.position = position;
            yield return new WaitForSeconds(0.01f);
        }
        Player.init.ChangeAnimator(1f, false, "shengli");
        AudioHolder.init.PlaySound(AudioHolder.init.missionCompleteClip);
        // Success runs when the player's victory animation track completes; any later completion
        // that reaches Success returns at once through its isSettle check.
        Player.init.skeletonAnimation.state.Complete += delegate (TrackEntry entry) { Success();  };
    }
    /// <summary>
    /// Target and current counts for the level stats bar, set in InitLevelStatsBar and
    /// ModifyStatsBar.
    /// </summary>
    private int _maxCount;
    private int _currentCount;
    /// <summary>
    /// 进度条
    /// </summary>
    /// <returns></returns>
    IEnumerator Progress()
    {
        Image statsBur = transform.Find("Level").Find("LevelStatsBar").Find("Fill").GetComponent<Image>();
      // Raises the fill 0.02 per tick until it reaches count over max; e.g. 3 of 8 targets 0.375,
      // reached after 19 steps from an empty bar.
      while (statsBur.fillAmount < _currentCount * (1f / _maxCount))
        {
            statsBur.fillAmount = statsBur.fillAmount + 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
    }
    #endregion
    #region 加载页面逻辑
    /// <summary>
    /// 改变加载页面日期
    /// </summary>
    /// <param name="day"></param>
    public void ChangeLevelLoading(string day)
    {
        // All three digit images are hidden first, and only those needed are turned back on.
        transform.Find("Loading-Page").Find("Level").Find("Day").Find("Right").gameObject.SetActive(false);
        transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").gameObject.SetActive(false);
        transform.Find("Loading-Page").Find("Level").Find("Day").Find("Center").gameObject.SetActive(false);
        // One character uses Left, two use Left and Center, and anything longer shows its first
        // three on Left, Center and Right; each character must be a digit with a matching sprite
        // in number, e.g. "12" sets Left to number[1] and Center to number[2].
        if (day.Length == 1)
        {
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").gameObject.SetActive(true);
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").GetComponent<Image>().sprite = number[int.Parse(day.Substring(0, 1))];
        }
        else if (day.Length == 2)
        {
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").gameObject.SetActive(true);
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Center").gameObject.SetActive(true);
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").GetComponent<Image>().sprite = number[int.Parse(day.Substring(0, 1))];
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Center").GetComponent<Image>().sprite = number[int.Parse(day.Substring(1, 1))];
        }
        else
        {
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Right").gameObject.SetActive(true);
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").gameObject.SetActive(true);
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Center").gameObject.SetActive(true);
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Left").GetComponent<Image>().sprite = number[int.Parse(day.Substring(0, 1))];
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Center").GetComponent<Image>().sprite = number[int.Parse(day.Substring(1, 1))];
            transform.Find("Loading-Page").Find("Level").Find("Day").Find("Right").GetComponent<Image>().sprite = number[int.Parse(day.Substring(2, 1))];
        }
    }
    /// <summary>
    /// 改变武器等级显示
    /// </summary>
    /// <param name="num"></param>
    /// <param name="obj">相应商店武器obj</param>
    public void ChangeLvLoading(string num,GameObject obj)
    {
        // The stored level is zero-based, so the badge shows it plus one; e.g. "8" shows 9 on one
        // digit and "9" shows 10 on left and mid.
        num = (int.Parse(num) + 1).ToString();
        // Below 10 only the left digit is used, below 100 left and mid, and above that all three
        // from lvNumber.
        if (int.Parse(num) < 10)
        {
            
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("left").GetComponent<Image>().sprite = lvNumber[int.Parse(num.Substring(0, 1))];
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("mid").gameObject.SetActive(false);
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("right").gameObject.SetActive(false);
      }
        else if(int.Parse(num) < 100)
        {
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("left").GetComponent<Image>().sprite = lvNumber[int.Parse(num.Substring(0, 1))];
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("mid").GetComponent<Image>().sprite = lvNumber[int.Parse(num.Substring(1, 1))];
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("mid").gameObject.SetActive(true);
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("right").gameObject.SetActive(false);
         
        }
        else
        {
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("left").GetComponent<Image>().sprite = lvNumber[int.Parse(num.Substring(0, 1))];
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("mid").GetComponent<Image>().sprite = lvNumber[int.Parse(num.Substring(1, 1))];
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("right").GetComponent<Image>().sprite = lvNumber[int.Parse(num.Substring(2, 1))];
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("mid").gameObject.SetActive(true);
            obj.transform.Find("Bg").Find("ItemImage").Find("Level").Find("right").gameObject.SetActive(true);

        }
    }
    #endregion
    public void MaskFade()
    {
        // The mask is set fully opaque before its Fade component is started.
        Color color = transform.Find("FadeMask").GetComponent<Image>().color;
        color.a = 1;
        transform.Find("FadeMask").GetComponent<Image>().color = color;
        transform.Find("FadeMask").GetComponent<Fade>().isPlay = true;
    }
    public void ChangeSound(int mode)
    {
        // Only stores the mode; the toggles and muting shown in LoadGame are not changed here.
        Data.init.SetSound(mode);
    }
    public void ChangeMusic(int mode)
    {
        Data.init.SetMusic(mode);
    }
    private void OnApplicationPause(bool focus)
    {
        // Unity passes true when the app goes to the background; the time is saved so the offline
        // reward is measured from that moment.
        if (focus)
        {

            Data.init.SetDateTime(System.DateTime.Now);

        }
        else
        {
            // On return, an open level is paused behind the pause page.
            if (SceneManager.GetSceneByName("MainScene").isLoaded)
            {
                transform.Find("Level").Find("PausePage").gameObject.SetActive(true);
                Pause();
           }
            // No offline reward while loading is still reported or a level has just settled.
            if (isLevelLoad == true || isSettle == true)
            {
                return;
            }
                // Same two-minute threshold, first-minute deduction and IncomeTime cap as in
                // LoadGame.
                TimeSpan timeSpan = DateTime.Now - Data.init.GetDateTime();
                if (timeSpan.TotalMinutes >= 2)
                {
                    transform.Find("OfflineMessageBox").gameObject.SetActive(true);
                    if (timeSpan.TotalMinutes - 1 >= ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].IncomeTime)
                    {
                        reward = ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].IncomeTime * ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].OfflineRevenue;
                        transform.Find("OfflineMessageBox").Find("PromptBox").Find("Image").Find("Coin").GetComponent<Text>().text = Convert(reward);
                    }
                    else
                    {
                        reward = int.Parse((timeSpan.TotalMinutes - 1).ToString("f0")) * ReadLevel.init.Level[Data.init.GetCurrentLevel() - 1].OfflineRevenue;
                        transform.Find("OfflineMessageBox").Find("PromptBox").Find("Image").Find("Coin").GetComponent<Text>().text = Convert(reward);
                    }
                }
            
        }
    }
    //退出保存数据
    private void OnDestroy()
    {
        // Saving the time on destroy lets the next LoadGame measure offline time from this point.
        Data.init.SetDateTime(System.DateTime.Now);
    }
    /// <summary>
    /// 关卡主角色等级
    /// </summary>
    public void LevelUIDiaplay()
    {
        // Without Data.init, the start button falls back to the localized prompt and the level
        // number "1".
        if (Data.init == null)
        {
            Debug.Log("Data.init初始化失败");
            transform.Find("Main/Start/tip").GetComponent<Text>().text = LanguageManger._LanguageManger.Localization(5);
            transform.Find("Main/Start/number").GetComponent<Text>().text = "1";
            return;
        }
        int currentLevel = Data.init.GetCurrentLevel();

        transform.Find("Main/Start/tip").GetComponent<Text>().text = "<b>" + LanguageManger._LanguageManger.Localization(5) + "</b>";
        // Shows the name of the one-based current level's row in bold.
        transform.Find("Main/Start/number").GetComponent<Text>().text = "<b>" + ReadLevel.init.Level[currentLevel - 1].Name + "</b>";
        

    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void BeginGame()
    {
        // The main menu is hidden before LevelInfo starts the level.
        transform.Find("Main").gameObject.SetActive(false);
        LevelInfo._LevelInfo.StartGame();
    }
    /// <summary>
    /// 升级武器闪光
    /// </summary>
    /// <param name="index">武器下表</param>
    public void WeaponPanelFlush(int index)
    {
        // Each call runs its own flash coroutine on the same shared material.
        StartCoroutine(LevUpFlushProccess(index));
    }
    /// <summary>
    /// 武器升级流光动画协程
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private IEnumerator LevUpFlushProccess(int index)
    {
        // The panel is found by index through the slash path Main/Shop/Body_{index}/bg.
        Image image = transform.Find($"Main/Shop/Body_{index}/bg").GetComponent<Image>();
        image.material = LevUpFlushMaterial;
        float lerp = 0;
        float CPow = 0;
        float BPow = 0;
        float strength = 0;
        int tick = 30;
        // The pre-decrement test runs 29 frames, with tick going from 29 down to 1; values are
        // written to the material before each increase, so lerp ends at 0.56.
        while(--tick > 0)
        {
            LevUpFlushMaterial.SetFloat("_Lerp", lerp);
            LevUpFlushMaterial.SetFloat("_CPow", CPow);
            LevUpFlushMaterial.SetFloat("_BPow", BPow);
            LevUpFlushMaterial.SetFloat("_Strength", strength);
            lerp += 0.02f;
            CPow += 0.01f;
            BPow += 0.5f;
            // Strength rises 0.04 per frame for six frames (0.24), then 0.025 for six more (0.39),
            // then falls 0.05 per frame for twelve frames, and stays flat for the last five.
            if (tick >= 24)
                strength += 0.04f;
            else if (tick >= 18)
                strength += 0.025f;
            else if (tick >= 6)
                strength -= 0.05f;

            yield return null;
        }
        // All shader values go back to 0 and the material is removed, so the next flash starts
        // from zero.
        LevUpFlushMaterial.SetFloat("_Lerp", 0);
        LevUpFlushMaterial.SetFloat("_CPow", 0);
        LevUpFlushMaterial.SetFloat("_BPow", 0);
        LevUpFlushMaterial.SetFloat("_Strength", 0);
        image.material = null;
    }
}
