/*
 * Persists game state in PlayerPrefs: sound and music settings, money, purchase count, a saved
 * time, level progress, equipment slots, owned weapons and weapon upgrades. Scalar values are ints
 * or strings; most getters write a default on first read. Lists are single strings of
 * comma-separated records with colon-separated fields, for example "1:true:0,2:false:0". Getters
 * split the string and find a record. Update methods rewrite the matching record and write the
 * whole string back. The Init methods create a list from an id array or append records when the
 * array is longer than the saved list. Awake publishes the static init reference.
 */
using System;
using UnityEngine;

public class Data : MonoBehaviour
{
    ///<summary>
    ///对应趋动成功
    ///</summary>
    public int GetFirstTouch()
    {
        // This returns 0 until SetFirstTouch has stored a value.
        return PlayerPrefs.GetInt("FirstTouch", 0);
    }

    ///<summary>
    ///趋动成功表示
    ///</summary>
    public void SetFirstTouch(int i = 1)
    {
        PlayerPrefs.SetInt("FirstTouch", i);
    }

    ///<summary>
    ///内购次数获取
    ///</summary>
    public int GetPurchase()
    {
        // The first read stores the default 0, so the key exists afterwards.
        if (!PlayerPrefs.HasKey("Purchase"))
        {
            PlayerPrefs.SetInt("Purchase", 0);
        }
        return PlayerPrefs.GetInt("Purchase");
    }

    ///<summary>
    ///内购次数增加
    ///</summary>
    public void AddPurchase()
    {
        if (!PlayerPrefs.HasKey("Purchase"))
        {
            PlayerPrefs.SetInt("Purchase", 0);
        }
        int purchase = PlayerPrefs.GetInt("Purchase");
        // The prefix increment stores the new count, so 2 becomes 3.
        PlayerPrefs.SetInt("Purchase", ++purchase);
    }

    /// <summary>
    /// 获取用户是否静音
    /// </summary>
    public int GetSound()
    {
        // Sound defaults to 1 when it has never been set.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        return PlayerPrefs.GetInt("Sound");
    }

    /// <summary>
    /// 设置用户是否静音
    /// </summary>
    /// <param name="mode"></param>
    public void SetSound(int mode)
    {
        // The default written here is immediately overwritten by mode.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        PlayerPrefs.SetInt("Sound", mode);
    }

    /// <summary>
    /// 获取用户是否静音
    /// </summary>
    public int GetMusic()
    {
        // Music also defaults to 1.
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }
        return PlayerPrefs.GetInt("Music");
    }

    /// <summary>
    /// 设置用户是否静音
    /// </summary>
    /// <param name="mode"></param>
    public void SetMusic(int mode)
    {
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }
        PlayerPrefs.SetInt("Music", mode);
    }

    /// <summary>
    /// 获取时间
    /// </summary>
    public DateTime GetDateTime()
    {
        if (!PlayerPrefs.HasKey("DateTime"))
        {
            // With no saved time this returns the current time, so a caller comparing it against
            // now sees no elapsed time.
            return DateTime.Now;
        }
        // Both DateTime.Parse and DateTime.ToString use the current culture, so reading back
        // depends on the same culture as writing.
        return DateTime.Parse(PlayerPrefs.GetString("DateTime"));
    }

    /// <summary>
    /// 设置时间
    /// </summary>
    public void SetDateTime(DateTime date)
    {
        PlayerPrefs.SetString("DateTime", date.ToString());
    }


    /// <summary>
    /// 获取金币数量
    /// </summary>
    public int GetMoney()
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }
        return PlayerPrefs.GetInt("Money");
    }

    /// <summary>
    /// 设置金币数量
    /// </summary>
    public void SetMoney(int money)
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }
        PlayerPrefs.SetInt("Money", money);
    }

    /// <summary>
    /// 添加金币数
    /// </summary>
    /// <param name="addValue">增加金币数</param>
    public void AddMoney(int addValue)
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }
        int money = PlayerPrefs.GetInt("Money");
        // The sum is computed as long so it cannot overflow int. For example, int.MaxValue - 10
        // plus 50 is clamped to int.MaxValue.
        if (long.Parse(money.ToString()) + long.Parse(addValue.ToString()) > int.MaxValue)
        {
            PlayerPrefs.SetInt("Money", int.MaxValue);
        }
        else
        {
            PlayerPrefs.SetInt("Money", money + addValue);
        }
    }

    /// <summary>
    /// 减少金币数
    /// </summary>
    /// <param name="takeValue">减少金币数</param>
    public void TakeMoney(int takeValue)
    {
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
        }
        int money = PlayerPrefs.GetInt("Money");
        // No clamping happens here: taking 30 from 20 stores -10.
        money -= takeValue;
        PlayerPrefs.SetInt("Money", money);
    }


    ///关卡--
    /// <summary>
    /// 关卡列表初始化
    /// </summary>
    public void InitLevelList(int[] levelID)
    {
        if (!PlayerPrefs.HasKey("LevelList"))
        {
            // The first record is fixed as "1:true:0" whatever levelID[0] holds, so level 1 starts
            // unlocked. Ids {1,2,3} produce "1:true:0,2:false:0,3:false:0".
            string SaveValue = "1:true:0";
            for (int i = 1; i < levelID.Length; i++)
            {
                SaveValue += "," + levelID[i] + ":false:0";
            }
            PlayerPrefs.SetString("LevelList", SaveValue);
            return;
        }
        string[] levelList = PlayerPrefs.GetString("LevelList").Split(",".ToCharArray());
        // An existing save is only extended. Records are appended for ids beyond the stored count,
        // and existing records are never changed.
        if (levelList.Length < levelID.Length)
        {
            string SaveValue = PlayerPrefs.GetString("LevelList");
            for (int i = levelList.Length; i < levelID.Length; i++)
            {
                SaveValue += "," + levelID[i] + ":false:0";
            }
            PlayerPrefs.SetString("LevelList", SaveValue);
        }
    }

    /// <summary>
    /// 关卡信息获取
    /// </summary>
    public string[] GetLevelInfo(int id)
    {
        foreach (string data in PlayerPrefs.GetString("LevelList").Split(",".ToCharArray()))
        {
            string[] info = data.Split(":".ToCharArray());
            // This returns the fields after the id. For "2:true:150" and id 2 it returns
            // {"true","150"}; if no record matches, the result is null.
            if (info[0].Equals(id.ToString()))
            {
                string[] value = new string[info.Length - 1];
                for (int i = 0; i < info.Length - 1; i++)
                {
                    value[i] = info[i + 1];
                }
                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// 关卡信息更新
    /// </summary>
    public void UpdateLevelInfo(int id, int v1)
    {
        string[] levelList = PlayerPrefs.GetString("LevelList").Split(",".ToCharArray());
        string SaveValue = "";
        for (int i = 0; i < levelList.Length; i++)
        {
            if (levelList[i].Split(":".ToCharArray())[0].Equals(id.ToString()))
            {
                // The matching record becomes "id:true:v1", marking the level done and storing v1.
                // Other records are copied unchanged.
                levelList[i] = id.ToString() + ":true:" + v1;
            }
            // Index 0 starts the string, so no leading comma is written.
            if (i != 0)
            {
                SaveValue += "," + levelList[i];
            }
            else
            {
                SaveValue = levelList[i];
            }            
        }
        PlayerPrefs.SetString("LevelList", SaveValue);
    }

    /// <summary>
    /// 当前关卡获取
    /// </summary>
    public int GetCurrentLevel()
    {
        if (!PlayerPrefs.HasKey("CurrentLevel"))
        {
            // Current level defaults to 1 and is 1-based.
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }
        return PlayerPrefs.GetInt("CurrentLevel");
    }

    /// <summary>
    /// 当前关卡设置
    /// </summary>
    /// <param name="level">关卡数</param>
    public void SetCurrentLevel(int level)
    {
        if (!PlayerPrefs.HasKey("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
        }
        // The value only increases; a lower level is ignored so progress never moves back.
        if (GetCurrentLevel() < level)
        {
            PlayerPrefs.SetInt("CurrentLevel", level);
        }
    }

    ///商店--
    ///<summary>
    ///当前武器获取
    ///</summary>
    public int GetCurrentWeapon()
    {
        if (!PlayerPrefs.HasKey("CurrentWeapon"))
        {
            // The default -1 means no weapon has been chosen yet.
            PlayerPrefs.SetInt("CurrentWeapon", -1);
        }
        return PlayerPrefs.GetInt("CurrentWeapon");
    }

    ///<summary>
    ///当前武器设置了
    ///</summary>
    ///<param name="slot">slot</param>
    public void SetCurrentWeapon(int slot)
    {
        PlayerPrefs.SetInt("CurrentWeapon", slot);

    }

    ///<summary>
    ///装备列表获取
    ///</summary>
    public string[] GetEquipList(int equipIndex)
    {
        if (!PlayerPrefs.HasKey("EquipList"))
        {
            // The default list has slots 0 to 2 in "slot:state:weaponId" form: slot 0 holds weapon
            // 1001 and the others hold 0, meaning empty.
            string SaveValue = "0:false:1001";
            for (int i = 1; i < 3; i++)
            {
                SaveValue += "," + i + ":false:0";
            }
            PlayerPrefs.SetString("EquipList", SaveValue);
        }
        // equipIndex selects by position in the list, not by slot number. The result is {state,
        // weaponId}; index 0 on a fresh save gives {"false","1001"}. An index past the end throws
        // IndexOutOfRangeException.
        string[] equip = PlayerPrefs.GetString("EquipList").Split(",".ToCharArray())[equipIndex].Split(":".ToCharArray());
        string[] info = new string[equip.Length - 1];
        for (int i = 0; i < equip.Length - 1; i++)
        {
            info[i] = equip[i + 1];
        }
        return info;
    }

    ///<summary>
    ///装备获取
    ///</summary>
    public bool GetEquip(int id)
    {

        if (!PlayerPrefs.HasKey("EquipList"))
        {
            string SaveValue = "0:false:1001";
            for (int i = 1; i < 3; i++)
            {
                SaveValue += "," + i + ":false:0";
            }
            PlayerPrefs.SetString("EquipList", SaveValue);
        }
        foreach (string data in PlayerPrefs.GetString("EquipList").Split(",".ToCharArray()))
        {
            string[] info = data.Split(":".ToCharArray());
            // The third field is compared exactly, so id 0 matches any empty slot.
            if (info[2].Equals(id.ToString()))
            {
                return true;
            }
        }
        return false;
    }

    ///<summary>
    ///装备数获取
    ///</summary>
    public int GetEquipCount()
    {
        int count = 0;
        if (!PlayerPrefs.HasKey("EquipList"))
        {
            string SaveValue = "0:false:1001";
            for (int i = 1; i < 3; i++)
            {
                SaveValue += "," + i + ":false:0";
            }
            PlayerPrefs.SetString("EquipList", SaveValue);
        }

        foreach (string data in PlayerPrefs.GetString("EquipList").Split(",".ToCharArray()))
        {
            string[] info = data.Split(":".ToCharArray());
            // This counts slots whose weapon id is not "0"; a fresh save gives 1.
            if (!info[2].Equals("0"))
            {
                count++;
            }
        }
        return count;
    }

    ///<summary>
    ///装备信息更新
    ///</summary>
    public void UpdateEquipInfo(int equipIndex, string state, int weaponId)
    {
        // GetString returns "" for a missing key, so this check also covers a missing list.
        if (PlayerPrefs.GetString("EquipList") == "")
        {
            string SaveValue = "0:false:1001";
            for (int i = 1; i < 3; i++)
            {
                SaveValue += "," + i + ":false:0";
            }
            PlayerPrefs.SetString("EquipList", SaveValue);
        }
        string[] equipList = PlayerPrefs.GetString("EquipList").Split(",".ToCharArray());
        string SaveValues = "";
        for (int i = 0; i < equipList.Length; i++)
        {
            // The slot is matched by the slot number in its first field, and the whole record is
            // rewritten.
            if (equipList[i].Split(":".ToCharArray())[0].Equals(equipIndex.ToString()))
            {
                equipList[i] = equipIndex + ":" + state + ":" + weaponId;
            }
            if (i != 0)
            {
                SaveValues += "," + equipList[i];
            }
            else
            {
                SaveValues = equipList[i];
            }
        }
        PlayerPrefs.SetString("EquipList", SaveValues);
    }

    ///<summary>
    ///更换装备重置所有装备状态
    ///</summary>
    public void ChangeEquipRemove(bool stats)
    {
        string[] equipList = PlayerPrefs.GetString("EquipList").Split(",".ToCharArray());
        string SaveValues = "";
        for (int i = 0; i < equipList.Length; i++)
        {
            // This sets the state text of every slot to stats. bool.ToString gives "True", which
            // is lowered to match the stored "true"/"false".
            if (equipList[i].Contains("true"))
            {
                equipList[i] = equipList[i].Replace("true", stats.ToString().ToLower());
            }
            else if (equipList[i].Contains("false"))
            {
                equipList[i] = equipList[i].Replace("false", stats.ToString().ToLower());
            }
            if (i != 0)
            {
                SaveValues += "," + equipList[i];
            }
            else
            {
                SaveValues = equipList[i];
            }
        }
        PlayerPrefs.SetString("EquipList", SaveValues);
    }

    ///<summary>
    ///商店武器列表初始化
    ///</summary>
    public void InitGarageList(int[] id)
    {
        if (!PlayerPrefs.HasKey("GarageList"))
        {
            // Weapon 1001 is written as owned; every other id is stored as "id:false".
            string SaveValue = "1001:true";
            for (int i = 1; i < id.Length; i++)
            {
                SaveValue += "," + id[i] + ":false";
            }
            PlayerPrefs.SetString("GarageList", SaveValue);
            return;
        }
        string[] garageList = PlayerPrefs.GetString("GarageList").Split(",".ToCharArray());
        if (garageList.Length < id.Length)
        {
            string SaveValue = PlayerPrefs.GetString("GarageList");
            for (int i = garageList.Length; i < id.Length; i++)
            {
                SaveValue += "," + id[i] + ":false";
            }
            PlayerPrefs.SetString("GarageList", SaveValue);
        }
    }

    ///<summary>
    ///武器是否已经购买
    ///</summary>
    public bool GetWeaponIsBuy(int id)
    {
        string[] garageList = PlayerPrefs.GetString("GarageList").Split(",".ToCharArray());
        for (int i = 0; i < garageList.Length; i++)
        {
            // The first record whose text contains the id's digits decides the answer, based on
            // whether that record contains "true". With no match the method returns false.
            if (garageList[i].Contains(id.ToString()))
            {
                if (garageList[i].Contains("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    ///<summary>
    ///武器购买
    ///</summary>
    public bool WeaponBuy(int id)
    {
        string[] garageList = PlayerPrefs.GetString("GarageList").Split(",".ToCharArray());
        // The rebuilt string always starts with "1001:true" and copies records from index 1 on.
        // Each copied record containing the id's digits has false replaced by true. The method
        // returns true unconditionally.
        string SaveValues = "1001:true";
        for (int i = 1; i < garageList.Length; i++)
        {
            if (garageList[i].Contains(id.ToString()))
            {
                garageList[i] = garageList[i].Replace("false", "true");
            }
            SaveValues += "," + garageList[i];
        }
        PlayerPrefs.SetString("GarageList", SaveValues);
        return true;
    }

    ///<summary>
    ///武器升级列表初始化
    ///</summary>
    public void InitUpgradeList(int[] id)
    {
        if (!PlayerPrefs.HasKey("UpgradeList"))
        {
            // The 1001 record starts with four numeric fields; other records get "id:false" with
            // none until WeaponUpgrade fills them in.
            string SaveValue = "1001:false:0:0:0:0";
            for (int i = 1; i < id.Length; i++)
            {
                SaveValue += "," + id[i] + ":false";
            }
            PlayerPrefs.SetString("UpgradeList", SaveValue);
            return;
        }
        string[] upgradeList = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());
        if (upgradeList.Length < id.Length)
        {
            string SaveValue = PlayerPrefs.GetString("UpgradeList");
            for (int i = upgradeList.Length; i < id.Length; i++)
            {
                SaveValue += "," + id[i] + ":false";
            }
            PlayerPrefs.SetString("UpgradeList", SaveValue);
        }
    }

    ///<summary>
    ///武器是否已经升级
    ///</summary>
    public bool GetIsUpgrade(int id)
    {
        string[] upgradeList = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());
        for (int i = 0; i < upgradeList.Length; i++)
        {
            if (upgradeList[i].Contains(id.ToString()))
            {
                if (upgradeList[i].Contains("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    ///<summary>
    ///武器升级信息获取
    ///</summary>
    public float[] GetUpgradeInfo(int id)
    {
        string[] upgradeList = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());
        for (int i = 0; i < upgradeList.Length; i++)
        {
            if (upgradeList[i].Contains(id.ToString()))
            {
                if (upgradeList[i].Contains("true"))
                {
                    // The fields after id and state are parsed as floats, so "1002:true:2:1.5:3:0"
                    // gives {2,1.5,3,0}. Null is returned when the weapon is not upgraded or has
                    // no record.
                    string[] data = upgradeList[i].Split(":".ToCharArray());
                    float[] info = new float[data.Length - 2];
                    for (int j = 0; j < data.Length - 2; j++)
                    {
                        info[j] = float.Parse(data[j + 2]);
                    }
                    return info;
                }
                else
                {
                    return null;
                }
            }
        }
        return null;
    }

    ///<summary>
    ///武器升级
    ///</summary>
    public bool WeaponUpgrade(int id, float v1, float v2, float v3, float v4)
    {
        string[] upgradeList = PlayerPrefs.GetString("UpgradeList").Split(",".ToCharArray());
        string SaveValues = "";
        for (int i = 0; i < upgradeList.Length; i++)
        {
            if (upgradeList[i].Contains(id.ToString()))
            {
                // Each record containing the id is rewritten as "id:true:v1:v2:v3:v4"; the method
                // returns true unconditionally.
                upgradeList[i] = id.ToString() + ":true" + ":" + v1 + ":" + v2 + ":" + v3 + ":" + v4;
            }
            if (i != 0)
            {
                SaveValues += "," + upgradeList[i];
            }
            else
            {
                SaveValues = upgradeList[i];
            }
        }
        PlayerPrefs.SetString("UpgradeList", SaveValues);
        return true;
    }
    #region 
    /// <summary>
    /// Data实例
    /// </summary>
    public static Data init { get; private set; }
    #endregion
    #region 生命周期
    private void Awake()
    {
        // Assigned in Awake so that Start methods running in the same scene load can use
        // Data.init.
        init = this;
    }
    #endregion
}
