// The first scene (what the Unity scene file held): scripts holder, Canvas with every panel the scripts
// look up, main camera, HUD, event system; its prefabs (shop item, purchase item, damage text).
using System;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityTool;
using B = global::Build;

public static class FirstScene
{
    /// <summary>
    /// An empty UI object used as a named container; with active false it starts hidden.
    /// </summary>
    static Transform P(string name, Transform parent, bool active = true) => B.Ui(name, parent, active).transform;
    static Transform T(Component c) => c.transform;
    /// <summary>
    /// Assigns a public instance field by name through reflection; a name that is not such a field
    /// makes GetField return null and the call throw.
    /// </summary>
    static void Set(object o, string field, object value) => o.GetType().GetField(field).SetValue(o, value);

    /// <summary>
    /// Adds a ButtonAnimation, fills its open and close lists (null becomes an empty list), its
    /// pause flag and its early and late listeners, then makes the button's click call its Click.
    /// </summary>
    static ButtonAnimation Anim(Button b, Transform[] open = null, Transform[] close = null, bool pause = false, UnityAction early = null, UnityAction late = null)
    {
        var a = b.gameObject.AddComponent<ButtonAnimation>();
        a.openUI = Array.ConvertAll(open ?? new Transform[0], t => t.gameObject);
        a.closeUI = Array.ConvertAll(close ?? new Transform[0], t => t.gameObject);
        a.pause = pause;
        if (early != null) a.early.AddListener(early);
        if (late != null) a.late.AddListener(late);
        b.onClick.AddListener(a.Click);
        return a;
    }

    /// <summary>
    /// Builds the shop item, purchase item and damage text templates and registers them under
    /// Resources paths; Build loads those same paths, so this must run first.
    /// </summary>
    public static void Prefabs()
    {
        var item = B.Ui("ShopItem", null, true, typeof(ShopItem)).transform;
        var si = item.GetComponent<ShopItem>();
        var bg = T(B.Image(item, "Bg"));
        var img = T(B.Image(bg, "ItemImage"));
        B.Text(img, "WeaponName");
        B.Image(img, "Image");
        var lv = P("Level", img);
        foreach (var n in new[] { "left", "mid", "right" }) B.Image(lv, n);
        var info = P("Info", bg);
        var harm = P("Harm", info);
        B.Text(harm, "Name", "damage:");
        B.Text(harm, "Num");
        var times = B.Image(harm, "Image");
        B.Text(T(times), "Text");
        // Hidden only after its Text child is added, so the badge exists in the template but
        // starts off.
        times.gameObject.SetActive(false);
        B.Text(P("Duration", info), "Num");
        P("Range", info);
        B.Text(P("Number", info), "Num");
        B.Image(bg, "Equip");
        // The equip and action buttons call the ShopItem on the template's own root.
        B.Btn(bg, "EquipButton", si.Equip);
        B.Graphic(bg, "Light");
        var action = T(B.Btn(item, "Action", si.Action));
        B.Image(T(B.Text(P("Price", action), "Text")), "Coin");
        // Stats and Lock exist in the template but start hidden.
        P("Stats", action, false);
        P("Lock", item, false);
        Resources.Register("Prefabs/ShopItem", item.gameObject);

        var buy = B.Ui("Purchase", null, true, typeof(Purchase)).transform;
        var pbg = T(B.Image(buy, "Bg"));
        B.Image(P("ItemImage", pbg), "Image");
        B.Text(P("Harm", P("Info", pbg)), "Num");
        B.Text(T(B.Btn(buy, "Action", buy.GetComponent<Purchase>().Buy)), "Price");
        Resources.Register("Prefabs/Purchase", buy.gameObject);

        // A plain object with a TextMeshPro, not a UI element, so it gets no RectTransform.
        Resources.Register("Prefabs/DamageText", B.Go("DamageText", null, typeof(TextMeshPro)));
    }

    /// <summary>
    /// Builds the first scene in a fixed order: the scripts holder and its audio, then the Canvas
    /// and its panels, then the camera, HUD and EventSystem. Later steps read what earlier ones
    /// made, such as audio.levelClip for the level music and the main and shop panels as button
    /// targets.
    /// </summary>
    public static void Build()
    {
        var holder = B.Go("ScriptsHolder", null, typeof(Data), typeof(ReadLanguage), typeof(ReadLevel), typeof(ReadMonster),
            typeof(ReadPlayer), typeof(ReadProp), typeof(ReadRecharge), typeof(LevelInfo), typeof(CurrentLevel), typeof(ShopData),
            typeof(LanguageManger), typeof(Commont), typeof(AudioHolder), typeof(CAdsManager)).transform;
        var lang = holder.GetComponent<LanguageManger>();
        var audio = holder.GetComponent<AudioHolder>();
        var commont = holder.GetComponent<Commont>();
        // Every name in Clips except bgm is an AudioClip field of AudioHolder, so Set finds it;
        // bgm goes to its own AudioSource instead.
        foreach (var clip in GameStart.Clips)
            if (clip != "bgm") Set(audio, clip, Resources.Load<AudioClip>("Audio/" + clip));
        var bgm = B.Go("BGM", holder, typeof(AudioSource)).GetComponent<AudioSource>();
        bgm.clip = Resources.Load<AudioClip>("Audio/bgm");

        var c = B.Ui("Canvas", null, true, typeof(UIManager), typeof(ADManager), typeof(AudioSource)).transform;
        var ui = c.GetComponent<UIManager>();
        var ad = c.GetComponent<ADManager>();
        ui.sriptsHolder = holder.gameObject;
        // Sprite counts: 1 loading frame, 4 level, 5 shop and 10 for each of the two digit sets,
        // named by index, such as Number/0 to Number/9.
        ui.loading = B.Sprites("Loading/", 1);
        ui.levelSprites = B.Sprites("LevelUI/", 4);
        ui.shopSprite = B.Sprites("ShopUI/", 5);
        ui.number = B.Sprites("Number/", 10);
        ui.lvNumber = B.Sprites("LvNumber/", 10);
        // These paths must match the ones Prefabs registered.
        ui.shopPrefabs = new[] { Resources.Load<GameObject>("Prefabs/ShopItem") };
        ui.purchasePrefabs = new[] { Resources.Load<GameObject>("Prefabs/Purchase") };
        ui.damageText = Resources.Load<GameObject>("Prefabs/DamageText");

        var loadFill = B.Image(P("Loading", c), "Fill");
        ((RectTransform)T(loadFill)).sizeDelta = new Vector2(800, 40);
        loadFill.fillAmount = 0;
        T(B.Image(T(loadFill), "Image")).localPosition = new Vector3(-400, 0, 0);

        // Main menu
        var main = P("Main", c, false);
        // The Canvas shop panel is made before the main menu's buttons because the Weapons button
        // opens it.
        var shopPanel = P("Shop", c, false);
        B.Text(P("CoinBar", P("CoinBar", main)), "Text");
        var start = B.Btn(main, "Start", ui.BeginGame);
        B.Btn(main, "Clear", ui.Clear);
        lang.begin_tx = B.Text(T(start), "Text");
        B.Text(T(start), "tip");
        B.Text(T(start), "number");
        // Builds a pair of buttons, name and name-off, with only the first shown. Pressing one
        // hides it, shows the other and calls change with 0 and mute, or with 1 and unmute, so 0
        // goes with the muted state.
        void Toggle(string name, Action<int> change, UnityAction mute, UnityAction unmute)
        {
            Button on = B.Btn(main, name), off = B.Btn(main, name + "-off");
            off.gameObject.SetActive(false);
            Anim(on, new[] { T(off) }, new[] { T(on) }, early: () => { change(0); mute(); });
            Anim(off, new[] { T(on) }, new[] { T(off) }, early: () => { change(1); unmute(); });
        }
        Toggle("Sound", ui.ChangeSound, audio.SoundMute, audio.UnSoundMute);
        Toggle("Music", ui.ChangeMusic, audio.MusicMute, audio.UnMusicMute);
        // ReadProp.init.Prop.Count is read when the button is pressed, not while the scene is
        // built.
        Anim(B.Btn(main, "Weapons"), new[] { shopPanel }, new[] { main }, early: () => ui.InitShop(ReadProp.init.Prop.Count));

        var purchase = B.Btn(main, "Purchase");
        // The purchase list hangs under the Purchase button and starts hidden; RefreshPurchase
        // runs as the early listener when the button opens it.
        var list = P("PurchaseList", T(purchase), false);
        P("Content", P("Viewport", list));
        Anim(purchase, new[] { list }, early: ui.RefreshPurchase);
        Anim(B.Btn(list, "Close"), close: new[] { list });

        // Main/Shop: the weapon upgrade panel with its three tabs
        var shop = P("Shop", main);
        var tabs = shop.gameObject.AddComponent<ShopButtonControl>();
        tabs.ShopAnimator = shop.gameObject.AddComponent<Animator>();
        var data = holder.GetComponent<ShopData>();
        // Index order matches tabs 1 to 3; only the first handler takes an argument, false.
        var handlers = new UnityAction[] { () => tabs.NeedlePropButton(false), tabs.MissilePropButton, tabs.BombPropButton };
        for (int i = 0; i < 3; i++)
        {
            // Suffixes 1 to 3 make the field names Set looks up on ShopButtonControl, ShopData and
            // LanguageManger, such as Select_1, PropWin_1, Body_1 and shop_power_tx_1; each must
            // exist as a public field.
            string n = (i + 1).ToString();
            var tab = T(B.Btn(shop, "PropButton_" + n, handlers[i]));
            B.Image(tab, "Unselected");
            B.Image(tab, "Selected");
            Set(tabs, "Select_" + n, B.Image(tab, "Select"));
            Set(tabs, "PropButton_" + n, tab.gameObject);

            // Only Body_1 starts visible.
            var body = P("Body_" + n, shop, i == 0);
            var pi = body.gameObject.AddComponent<PropItem>();
            Set(tabs, "PropWin_" + n, body.gameObject);
            Set(data, "Body_" + n, body.gameObject);
            pi.bttonState = new[] { ButtonState.Left, ButtonState.Center, ButtonState.Right }[i];
            // The tip image goes under the tab button rather than under the body.
            pi.TipImage = T(B.Image(tab, "Tip")).gameObject;
            pi.Coin_Shortage = B.Sprite("Coin_Shortage");
            pi.Coin_enough = B.Sprite("Coin_enough");
            B.Image(body, "bg");
            var up = pi.Body_Up = P("Up", body);
            up.localPosition = new Vector3(0, 100, 0);
            B.Graphic(up, "Light");
            pi.now_prop_image = B.Image(up, "Image");
            pi.level_tx = B.Text(up, "Level");
            var power = P("Power", up);
            Set(lang, "shop_power_tx_" + n, B.Text(power, "Name"));
            pi.effectNum_tx = B.Text(power, "Num");
            pi.AtkFrequency_win = P("AtkFrequency", up).gameObject;
            pi.AtkFrequency_tx = B.Text(pi.AtkFrequency_win.transform, "Text");
            pi.UpLevel_bt = B.Btn(up, "UpLevel_bt", pi.UpLevel);
            pi.coin_image = B.Image(T(pi.UpLevel_bt), "Coin");
            pi.coin_tx = B.Text(T(pi.UpLevel_bt), "Text");
            var down = pi.Body_Down = P("Down", body);
            pi.Body_Down_Original = P("DownOriginal", body);
            // DownOriginal starts at the same y of -100 as Down.
            down.localPosition = pi.Body_Down_Original.localPosition = new Vector3(0, -100, 0);
            B.Graphic(down, "Light");
            pi.next_prop_image = B.Image(down, "Image");
            pi.next_prop_name = B.Text(down, "Name");
            var locked = P("Lock_bt", down);
            pi.Lock_bt = locked.gameObject;
            B.Text(locked, "number");
            Set(lang, "shop_stage_tx_" + n, B.Text(locked, "Stage"));
            var unlock = B.Btn(down, "Unlock_bt", pi.BuyProp);
            pi.Unlock_bt = unlock.gameObject;
            B.Text(T(unlock), "Text");
        }

        // Canvas/Shop: the weapon list
        P("Content", P("Viewport", P("ShopItem", shopPanel)));
        var equipped = P("EquippedWeapon", shopPanel);
        // Three equipped slots, Equip1 to Equip3, with IDs 0 to 2, each with an X button that
        // calls that slot's Remove.
        for (int i = 0; i < 3; i++)
        {
            var slot = T(B.Image(equipped, "Equip" + (i + 1)));
            var ew = slot.gameObject.AddComponent<EquippedWeapon>();
            ew.ID = i;
            B.Image(slot, "Image");
            B.Btn(slot, "X", ew.Remove);
        }
        Anim(B.Btn(shopPanel, "Back"), new[] { main }, new[] { shopPanel });

        // Canvas/Level: the in-level HUD, settlement and pause page
        var level = P("Level", c, false);
        var levelAudio = level.gameObject.AddComponent<AudioSource>();
        // levelClip was filled by the clip loop at the start of Build, which has to run before
        // this.
        levelAudio.clip = audio.levelClip;
        levelAudio.loop = true;
        var animator = level.gameObject.AddComponent<Animator>();
        animator.AddClipEvent("Victory Animation", 1f, "OpenBackHome");
        animator.AddClipEvent("Fail", 1f, "OpenBackHome");
        level.gameObject.AddComponent<AnimtionEvent>();
        B.Text(P("CoinBar", level), "Text");
        var weapons = P("Weapon", level);
        for (int i = 0; i < 3; i++)
        {
            // Buttons are named 0, 1 and 2 with matching IDs. w is declared inside the loop, so
            // each listener passes its own button to ChangeWeapon.
            var w = B.Btn(weapons, i.ToString());
            w.gameObject.AddComponent<EquippedWeapon>().ID = i;
            B.Image(T(w), "Image");
            B.Text(T(w), "Text");
            w.onClick.AddListener(() => ui.ChangeWeapon(w.gameObject));
        }
        B.Text(T(B.Image(level, "ItemIcon")), "Text");
        var timer = B.Text(level, "Timer");
        B.Graphic(T(timer), "Image");
        timer.gameObject.SetActive(false);
        var stats = P("LevelStatsBar", level);
        B.Text(P("Text", stats), "MaxCount");
        // Finds the Text container just made, so MaxCount and Current share one parent.
        B.Text(stats.Find("Text"), "Current");
        B.Image(stats, "Fill");
        B.Text(level, "Hits").gameObject.SetActive(false);
        var settle = P("Settlement", level, false);
        var box = P("PromptBox", settle);
        var victory = P("Victory", box);
        var fail = P("Fail", box);
        B.Text(P("Reward", victory), "Coin");
        Anim(B.Btn(victory, "NextLevel"), close: new[] { settle }, late: ui.NextLevel);
        Anim(B.Btn(fail, "Restart"), close: new[] { settle }, late: ui.Restart);
        var home = B.Btn(settle, "Home_Settlement");
        // Starts non-interactable, so clicking it reports that until something enables it.
        home.interactable = false;
        Anim(home, new[] { main }, new[] { level }, late: ui.Home);
        var pause = P("PausePage", level, false);
        Anim(B.Btn(level, "Pause"), new[] { pause }, late: ui.Pause);
        var cont = B.Btn(pause, "Continue");
        lang.continue_V_tx = B.Text(T(cont), "Text");
        // pause is set on Continue and BackToMenu but not on the Pause button.
        Anim(cont, close: new[] { pause }, pause: true, late: ui.Continue);
        // Positional arguments: opens main, closes the pause page and the level, sets pause, and
        // the early listener calls RecoverScale before BackToMenu.
        Anim(B.Btn(pause, "BackToMenu"), new[] { main }, new[] { pause, level }, true, () => { ui.RecoverScale(); ui.BackToMenu(); });

        var loadPage = P("Loading-Page", c, false);
        var day = P("Day", P("Level", loadPage));
        B.Text(day.parent, "Month");
        foreach (var n in new[] { "Left", "Center", "Right" }) B.Image(day, n);
        // Same layout as the first loading bar, with the Image child at x -400.
        T(B.Image(T(B.Image(loadPage, "Fill")), "Image")).localPosition = new Vector3(-400, 0, 0);

        var levelPage = P("LevelPage", c, false);
        P("Last", levelPage);
        P("Next", levelPage);
        B.Btn(levelPage, "Back", ui.Back);

        // Message boxes
        var offline = P("OfflineMessageBox", c, false);
        var obox = P("PromptBox", offline);
        B.Text(T(B.Image(obox, "Image")), "Coin");
        lang.offlineRevenue_tx = B.Text(obox, "Title");
        // Claim gets 0 from the Claim button and 1 from the Triple button.
        lang.getreward_tx_1 = B.Text(T(B.Btn(obox, "Claim", () => ui.Claim(0))), "Text");
        lang.tripe_tx = B.Text(T(B.Btn(obox, "Triple", () => ui.Claim(1))), "Text");

        var adBox = P("ADMessageBox", c, false);
        var abox = P("PromptBox", adBox);
        B.Text(T(B.Image(abox, "Image")), "Coin");
        lang.lookAd_tx = B.Text(abox, "Text");
        var watch = B.Btn(abox, "Watch", ad.NormalAD);
        lang.getreward_tx_2 = B.Text(T(watch), "Text");
        var success = T(B.Image(abox, "Success"));
        success.gameObject.SetActive(false);
        Anim(B.Btn(abox, "Close"), close: new[] { adBox });
        // The AD button opens the box together with its Watch button and hides the Success image,
        // with RefreshNormalAD as the early listener.
        Anim(B.Btn(main, "AD"), new[] { adBox, T(watch) }, new[] { success }, early: ad.RefreshNormalAD);

        // One object is both Commont's Commont_plane and the parent of the rating texts.
        var rate = commont.Commont_plane = P("Commont", c, false).gameObject;
        lang.comm_tip_tx = B.Text(rate.transform, "Tip");
        lang.comm_back_tx = B.Text(T(B.Btn(rate.transform, "Back", commont.Back)), "Text");
        lang.comm_sure_tx = B.Text(T(B.Btn(rate.transform, "Sure", commont.Sure)), "Text");

        P("ADLoading", c, false);
        lang.buysuccess_tip_tx = B.Text(c, "Tips");
        // Hidden after LanguageManger gets it, so the reference is kept while the text starts off.
        lang.buysuccess_tip_tx.gameObject.SetActive(false);
        var mask = B.Image(c, "FadeMask");
        // Fully transparent black.
        mask.color = new Color(0, 0, 0, 0);
        mask.gameObject.AddComponent<Fade>();

        // The music list holds the level audio and the BGM source; the sound list holds the Canvas
        // source.
        audio.musicManager = new[] { levelAudio, bgm };
        audio.soundManager = new[] { c.GetComponent<AudioSource>() };

        var cam = B.Go("Main Camera", null, typeof(Camera), typeof(CameraShack));
        // Camera.main, which Commands.Screen uses, looks for this tag. With orthographic size 5
        // the view is 10 world units tall.
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);

        var hud = B.Ui("HUD", null, true, typeof(HUD)).transform;
        // The health bar starts hidden.
        B.Image(P("HealthBar", hud, false), "Fill");
        B.Go("EventSystem", null, typeof(EventSystem));
    }
}
