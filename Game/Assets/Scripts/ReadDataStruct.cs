/*
 * Serializable records that hold the game's table rows: levels with their monster waves and
 * rewards, monsters, the player, and props with their price steps and count limits. Every class
 * has only public fields and no logic, so whatever fills them decides each value, and lists and
 * arrays are null by default until filled.
 */
using System;
using System.Collections.Generic;
#region //关卡数据
[Serializable]
public class Level_struct
{
    public int ID;
    public int Time;
    public int MonsterNum;
    public List<LevelMonster_struct> Monster;
    public List<Reward_struct> Reward;
    public string Month;
    public string Name;
    /// <summary>
    /// Coins paid for watching the rewarded ad from the main menu; the ad checks read this from the
    /// first level's row.
    /// </summary>
    public int PermanentAD;
    /// <summary>
    /// Cap on offline minutes that earn coins; a very long absence pays IncomeTime × OfflineRevenue
    /// in the offline checks.
    /// </summary>
    public int IncomeTime;
    /// <summary>
    /// Coins per offline minute; a ten-minute absence pays 9 × OfflineRevenue in the offline
    /// checks.
    /// </summary>
    public int OfflineRevenue;
    /// <summary>
    /// Gold paid per recharge product on this day; a paid purchase on day 2 adds the second level's
    /// RechargeGold[0].
    /// </summary>
    public int[] RechargeGold;
}
//每一波怪物
[Serializable]
public class LevelMonster_struct
{
    public float WaitTime;
    /// <summary>
    /// Monsters spawned together once this wave's WaitTime has passed.
    /// </summary>
    public int[] ID;
}
[Serializable]
public class Reward_struct
{
    public int Type;
    public int ID;
    public int Num;
}
#endregion
#region //怪物数据
[Serializable]
public class Monster_struct
{
    public int ID;
    public int Type;
    public float Hp;
    public int Atk;
    public float Range;
    public float AtkCd;
    public float MovingSpeed;
    public float AnimationSpeed;
    public float WaitTime;
    public float Head;
    public float Body;
}
#endregion
#region //Player属性数据
[Serializable]
public class Player_struct
{
    public int ID;
    public int Hp;
    public float RetreatSpeed;
    public float AnimationSpeed;
}
#endregion
#region //属性数据
[Serializable]
public class Prop_struct
{
    public int ID;
    public int Type;
    public int Order;
    public string Name;
    public string Icon;
    public int EffectType;
    public float EffectNum;
    public float EffectParameter;
    public float AtkRange;
    public float CdTime;
    public int AtkFrequency;
    public int LocusType;
    public float MotionSpeed;
    public int LvUp;
    public int Unlock;
    /// <summary>
    /// Cost steps for upgrading the prop; each entry pairs a price with a level and a parameter.
    /// </summary>
    public List<Price_struct> Price;
    public List<NumLimit_struct> NumLimit;
}
[Serializable]
public class Price_struct
{
    public int Price;
    public int UpLv;
    public float Parameter;
}
[Serializable]
public class NumLimit_struct
{
    public int OpenLv;
    public int BasisNum;
}
#endregion
