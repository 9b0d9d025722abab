/*
 * Drives the shop's three tabs. On the first tap after the shop opens, a tab handler plays "up" on
 * animator layer 1; a repeat tap on the tab already recorded in bttonState is then ignored.
 * Otherwise the handler rebuilds ShopData's unlock lists and shows only its own highlight,
 * Selected child and window, and asks UIManager to refresh weapon panel 1, 2 or 3. OnEnable and
 * Start clear the tap flag, replay "buttom" from the start and set the state to None, so the next
 * tap on any tab, including the default one, runs in full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopButtonControl : MonoBehaviour
{

    public static ShopButtonControl _ShopButtonControl;

    public Image Select_1;
    public GameObject PropButton_1;
    public GameObject PropWin_1;

    public Image Select_2;
    public GameObject PropButton_2;
    public GameObject PropWin_2;

    public Image Select_3;
    public GameObject PropButton_3;
    public GameObject PropWin_3;

    public Animator ShopAnimator;

    public bool is_display;

    /// <summary>
    /// None means no tab counts as current, so none of the early returns in the tab handlers fires.
    /// </summary>
    public ButtonState bttonState = ButtonState.None;
    /// <summary>
    /// Unity calls this before Start on the first enable and again each time the shop reopens, so
    /// every visit restarts with is_display false and no tab recorded.
    /// </summary>
    public void OnEnable()
    {
        //Check need pressed ui 
        is_display = false;

        ShopAnimator.Play("buttom", 1, 0);
        //init prop win
        InitPropWin();
    }

    public void Start()
    {
        _ShopButtonControl = this;

        //Default "Load Ammo"
        NeedlePropButton(true);
        // NeedlePropButton just set is_display and played "up", so these lines undo that; after
        // Start, window 1 and its Selected child stay shown while the Select images are hidden and
        // the state is None.
        is_display = false;
        

        ShopAnimator.Play("buttom", 1, 0);

        //init prop win
        InitPropWin();
    }

    public void InitPropWin()
    {
        Select_1.gameObject.SetActive(false);
        Select_2.gameObject.SetActive(false);
        Select_3.gameObject.SetActive(false);
        bttonState = ButtonState.None;
    }

    //Needle 
    public void NeedlePropButton(bool is_Init = false)
    {
        // Runs before the state check, so the first tap after opening plays "up" even on the tab
        // that is already showing.
        if (!is_display)
        {
            //tip animator 
            is_display = true;
            ShopAnimator.Play("up", 1, 0);
        }

        if (bttonState == ButtonState.Left)
        {
            return;
        }

        //determine unlock
        if (!is_Init)
        {
            // ShopData rebuilds and re-sorts its per-type lists and refreshes all three item
            // bodies before the tab visuals change.
            ShopData._ShopData.Is_Unlock();
        }

        AudioHolder.init.ClickSound();

        Select_1.gameObject.SetActive(true);

        Select_2.gameObject.SetActive(false);
        Select_3.gameObject.SetActive(false);

        PropButton_1.transform.Find("Unselected").gameObject.SetActive(false);
        PropButton_2.transform.Find("Unselected").gameObject.SetActive(true);
        PropButton_3.transform.Find("Unselected").gameObject.SetActive(true);

        PropButton_1.transform.Find("Selected").gameObject.SetActive(true);
        PropButton_2.transform.Find("Selected").gameObject.SetActive(false);
        PropButton_3.transform.Find("Selected").gameObject.SetActive(false);

        PropWin_1.SetActive(true);
        UIManager.init.WeaponPanelFlush(1);
        PropWin_2.SetActive(false);
        PropWin_3.SetActive(false);

        // Set last, so a later tap on this same tab returns early until InitPropWin clears the
        // state.
        bttonState = ButtonState.Left;

    }

    //Missile
    public void MissilePropButton()
    {
        if (!is_display)
        {
            //tip animator 
            is_display = true;
            ShopAnimator.Play("up", 1, 0);
        }
        if (bttonState == ButtonState.Center)
        {
            return;
        }

        //determine unlock
        ShopData._ShopData.Is_Unlock();

        AudioHolder.init.ClickSound();

        Select_1.gameObject.SetActive(false);
        Select_2.gameObject.SetActive(true);
        Select_3.gameObject.SetActive(false);

        PropButton_1.transform.Find("Unselected").gameObject.SetActive(true);
        PropButton_2.transform.Find("Unselected").gameObject.SetActive(false);
        PropButton_3.transform.Find("Unselected").gameObject.SetActive(true);

        PropButton_1.transform.Find("Selected").gameObject.SetActive(false);
        PropButton_2.transform.Find("Selected").gameObject.SetActive(true);
        PropButton_3.transform.Find("Selected").gameObject.SetActive(false);

        PropWin_1.SetActive(false);
        PropWin_2.SetActive(true);
        UIManager.init.WeaponPanelFlush(2);
        PropWin_3.SetActive(false);

        bttonState = ButtonState.Center;
    }

    //Bomb
    public void BombPropButton()
    {
        if (!is_display)
        {
            //tip animator 
            is_display = true;
            ShopAnimator.Play("up", 1, 0);
        }
        if (bttonState == ButtonState.Right)
        {
            return;
        }
        //determine unlock
        ShopData._ShopData.Is_Unlock();

        AudioHolder.init.ClickSound();

        Select_1.gameObject.SetActive(false);
        Select_2.gameObject.SetActive(false);
        Select_3.gameObject.SetActive(true);

        PropButton_1.transform.Find("Unselected").gameObject.SetActive(true);
        PropButton_2.transform.Find("Unselected").gameObject.SetActive(true);
        PropButton_3.transform.Find("Unselected").gameObject.SetActive(false);

        PropButton_1.transform.Find("Selected").gameObject.SetActive(false);
        PropButton_2.transform.Find("Selected").gameObject.SetActive(false);
        PropButton_3.transform.Find("Selected").gameObject.SetActive(true);

        PropWin_1.SetActive(false);
        PropWin_2.SetActive(false);
        PropWin_3.SetActive(true);
        UIManager.init.WeaponPanelFlush(3);
        bttonState = ButtonState.Right;
    }


}
