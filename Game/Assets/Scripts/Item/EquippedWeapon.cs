/*
 * One equipment slot on the shop page. ID is the slot's position in Data's EquipList, and
 * shopWeapon is the weapon it currently shows, with -1 meaning empty. Remove clears the slot only
 * while at least two slots are filled. It then notifies UIManager.init.EquipWeapon, and when one
 * weapon remains it resets every slot's state and hides the X on the first filled slot. OnEnable
 * hides prop_1 when both prop_2 and prop_3 are inactive.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 商店页面装备武器类
/// </summary>
public class EquippedWeapon : MonoBehaviour
{
    #region 字段定义
    /// <summary>
    /// 装备武器格子ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 武器ID
    /// </summary>
    public int weaponID;
    public int shopWeapon;
    /// <summary>
    /// 铸剑炉
    /// </summary>
    public GameObject prop_1;
    /// <summary>
    /// 雷神之锤
    /// </summary>
    public GameObject prop_2;
    /// <summary>
    /// 源氏之刃
    /// </summary>
    public GameObject prop_3;
    #endregion
    #region 方法定义
    public void OnEnable()
    {
        if (prop_2 == null) return;
        if (!prop_2.activeSelf && !prop_3.activeSelf) { prop_1.SetActive(false); }
    }
    /// <summary>
    /// 将所装备的武器移除
    /// </summary>
    public void Remove()
    {
        if (shopWeapon == -1)
        {
            return;
        }
        int equipCount = Data.init.GetEquipCount();
        // With only one filled slot nothing happens, so the last equipped weapon cannot be
        // removed.
        if (equipCount >= 2)
        {
            Data.init.UpdateEquipInfo(ID, "false", 0);
            // The slot number passed is ID + 1, so slot 0 is passed as 1.
            UIManager.init.EquipWeapon(ID + 1, shopWeapon, 1);
            shopWeapon = -1;
            // For example, 2 filled slots before removal leave 1, which triggers the reset.
            if ((equipCount - 1) < 2)
            {
                Data.init.ChangeEquipRemove(false);
                for (int i = 0; i < 3; i++)
                {
                    // Element 1 of GetEquipList is the weapon id. The first slot holding a weapon
                    // gets its X hidden, and the loop stops there.
                    if (Data.init.GetEquipList(i)[1] != "0")
                    {
                        GameObject.Find("Shop").transform.Find("EquippedWeapon").Find("Equip" + (i + 1)).Find("X").gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
    }
    #endregion
}
