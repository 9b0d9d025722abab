/*
 * Holds the running level's settings and per-round statistics: hit, weak-point hit and miss
 * counters, plus a list of combo lengths from which the maximum and average combo are derived. It
 * also builds per-weapon-type tables from ReadProp and Data's upgrade records: highest upgrade
 * level, highest unlock order and a used flag. Start sets the singleton and allocates comboList
 * and weaponLimit, so the tick and clear methods depend on Start having run. The PlayerRun
 * coroutine runs the player onto the screen, then enables the level UI and control flags and
 * resets the round statistics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 当前关卡信息;记录关卡配置、连击统计与武器使用情况
/// </summary>
public class CurrentLevel : MonoBehaviour
{
    #region 字段定义
    /// <summary>
    /// 关卡实例
    /// </summary>
    public static CurrentLevel init { get; set; }
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int levelID;
    /// <summary>
    /// 关卡计时 s
    /// </summary>
    public int time;
    /// <summary>
    /// 关卡可出的飞盘数
    /// </summary>
    public int maxCount;
    /// <summary>
    /// 奖励类型
    /// </summary>
    public int rewardType;
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int rewardID;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int rewardNum;
    /// <summary>
    /// 可死亡数
    /// </summary>
    public int deathCount;
    /// <summary>
    /// 获得武器等级的限制
    /// </summary>
    public int[] weaponLimit;
    /// <summary>
    /// 每局的连击列表
    /// </summary>
    private List<int> comboList;
    /// <summary>
    /// 打击计数
    /// </summary>
    private int hitCount;
    /// <summary>
    /// 弱点打击计数
    /// </summary>
    private int weaknessHitCount;
    /// <summary>
    /// 失手次数
    /// </summary>
    private int missCount;
    /// <summary>
    /// 武器类型等级
    /// </summary>
    public Dictionary<int, int> weapTypeLv;
    /// <summary>
    /// 武器类型解锁顺序
    /// </summary>
    public Dictionary<int, int> weapTypeUnlockOrder;
    /// <summary>
    /// 武器使用状态
    /// </summary>
    public Dictionary<int, bool> weapTypeUsed;
    #endregion

    #region 字段属性
    /// <summary>
    /// 连击总数
    /// </summary>
    public int HitCount
    {
        get
        {
            return hitCount;
        }
    }
    /// <summary>
    /// 弱点连击总数
    /// </summary>
    public int WeaknessHetCount
    {
        get
        {
            return weaknessHitCount;
        }
    }
    /// <summary>
    /// 因为各种原因退飞盘的次数
    /// </summary>
    public int MissCount
    {
        get { return missCount; }
    }
    #endregion
    #region 方法定义
    /// <summary>
    /// 清空关卡连击信息
    /// </summary>
    public void ClearLevSumInfo() {
        // This needs comboList, which is created in Start.
        comboList.Clear();
        hitCount = 0;
        weaknessHitCount = 0;
        missCount = 0;
    }
    /// <summary>
    /// 关卡连击信息添加
    /// </summary>
    public void HitTick() {
        ++hitCount;
    }
    public void WeakHitTick()
    {
        ++weaknessHitCount;
    }
    public void ComboTick(int num) {
        // Only combos of 2 or more are stored; 0 or 1 is ignored, so MaxBatter stays 0 until some
        // combo reaches 2.
        if (num < 2)
            return;
        comboList.Add(num);
    }
    public void MissTick() {
        ++missCount;
    }
    /// <summary>
    /// 一局游戏内的 最高连击数(际杀的个数)
    /// </summary>
    public int MaxBatter
    {
        // Scans for the largest stored combo and returns 0 when the list is empty.
        get
        {
            int maxBatter = 0;
            foreach (int i in comboList) {
                if (i > maxBatter)
                    maxBatter = i;
            }
            return maxBatter;
        }
    }

    /// <summary>
    /// 一局游戏内 平均连击数(际杀的个数)
    /// </summary>
    public int AverageBatter
    {
        get
        {
            // Returning early avoids dividing by zero before any hit is counted.
            if (hitCount == 0)
                return 0;
            int sum = 0;
            foreach (int i in comboList) {
                // Each combo n counts as 1+2+…+n = n(n+1)/2. For combos {2,3} that gives 3+6 = 9;
                // with hitCount 5 the integer division returns 1.
                sum += ((1 + i) * i / 2);
            }
            return sum / hitCount;
        }
    }
    /// <summary>
    /// 更新关卡武器信息
    /// </summary>
    public void UpdateWeaponInfo()
    {
        // Tables are created on first use. Entries persist across calls until ClearWeaponInfo, so
        // repeated calls can only raise stored values.
        if (weapTypeLv == null){ weapTypeLv = new Dictionary<int, int>(); }
        if (weapTypeUnlockOrder == null) { weapTypeUnlockOrder = new Dictionary<int, int>(); }
        if (weapTypeUsed == null){ weapTypeUsed = new Dictionary<int, bool>(); }
        // Several props may share a Type, so each table keeps one entry per type, built up from
        // all of its props.
        for (int i = 0; i < ReadProp.init.Prop.Count; i++)
        {

            //武器类型等级判定
            if (!weapTypeLv.ContainsKey(ReadProp.init.Prop[i].Type))
            {
                // The first prop seen for a type seeds its level: element 0 of the upgrade record
                // cast to int (2.0 becomes 2) if upgraded, otherwise 0.
                if (Data.init.GetIsUpgrade(ReadProp.init.Prop[i].ID))
                {
                    weapTypeLv.Add(ReadProp.init.Prop[i].Type,(int)Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0]);
                }
                else
                {
                    weapTypeLv.Add(ReadProp.init.Prop[i].Type, 0);
                }
            }
            else
            {
                // Later props of the same type replace the level only when their upgraded level is
                // higher.
                if (Data.init.GetIsUpgrade(ReadProp.init.Prop[i].ID))
                {
                    if(weapTypeLv[ReadProp.init.Prop[i].Type]<(int)Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0])
                        weapTypeLv[ReadProp.init.Prop[i].Type] = (int)Data.init.GetUpgradeInfo(ReadProp.init.Prop[i].ID)[0];
                }
            }
            //武器类型解锁顺序判定
            if (!weapTypeUnlockOrder.ContainsKey(ReadProp.init.Prop[i].Type))
            {
                // Unlock order follows the same rule: the highest Order among upgraded props of
                // the type, or 0 if none is upgraded.
                if (Data.init.GetIsUpgrade(ReadProp.init.Prop[i].ID))
                {
                    weapTypeUnlockOrder.Add(ReadProp.init.Prop[i].Type,ReadProp.init.Prop[i].Order);
                }
                else
                {
                    weapTypeUnlockOrder.Add(ReadProp.init.Prop[i].Type, 0);
                }
            }
            else
            {
                if (Data.init.GetIsUpgrade(ReadProp.init.Prop[i].ID))
                {
                    if (weapTypeUnlockOrder[ReadProp.init.Prop[i].Type] < ReadProp.init.Prop[i].Order)
                        weapTypeUnlockOrder[ReadProp.init.Prop[i].Type] = ReadProp.init.Prop[i].Order;
                }
            }
            //武器类型使用
            if (!weapTypeUsed.ContainsKey(ReadProp.init.Prop[i].Type))
            {
                // Every type starts as unused; SetWeaponUsed flips it to true.
                weapTypeUsed.Add(ReadProp.init.Prop[i].Type, false);
            }
        }
    }
    /// <summary>
    /// 设置关卡使用过的武器
    /// </summary>
    /// <param name="prop"></param>
    public void SetWeaponUsed(Prop_struct prop, int value = 1)
    {
        // The indexer adds the key if it is absent. weapTypeUsed must already exist, which
        // UpdateWeaponInfo ensures.
        weapTypeUsed[prop.Type] = true;
    }
    /// <summary>
    /// 清除武器信息;一局游戏结束需更新
    /// </summary>
    public void ClearWeaponInfo()
    {
        // Emptying the tables makes the next UpdateWeaponInfo rebuild from current upgrade data
        // instead of keeping earlier maxima.
        weapTypeUsed.Clear();
        weapTypeUnlockOrder.Clear();
        weapTypeLv.Clear();
    }
    #endregion
    #region 生命周期
    private void Start()
    {
        init = this;
        weaponLimit = new int[3];
        comboList = new List<int>(15);//为了减少GC;所以获取容量为15的列表
    }
    //关卡初始化动画
    private IEnumerator PlayerRun()
    {
        // The coroutine starts by placing the player at x = -12 and playing the run animation.
        Player.init.ChangeAnimator(1, true, "benpao");
        Vector2 position = GameObject.FindWithTag("Player").transform.position;
        //关卡初始化时，人物的位置
        position.x = -12f;
        GameObject.FindWithTag("Player").transform.position = position;
        //关卡结束时，人物的位置
        float playerPos = -5.4f;
        //人物跑步动画
        while (GameObject.FindWithTag("Player").transform.position.x < playerPos)
        {
            // The player moves 0.1 units per step with a wait of at least 0.01 s. The 6.6 units
            // from -12 to -5.4 take about 66 steps, each lasting at least one frame, so the run
            // time depends on frame rate.
            Vector2 runPosition = GameObject.FindWithTag("Player").transform.position;
            //人物跑步移动的距离
            runPosition.x += 0.1f;
            GameObject.FindWithTag("Player").transform.position = runPosition;
            yield return new WaitForSeconds(0.01f);
        }
        GameObject.Find("Canvas").transform.Find("Level").Find("Timer").gameObject.SetActive(true);
        // Levels 1 and 2 show yindao, and levels 6 and 7 show houtui.
        if (levelID < 3)
        {
            Player.init.yindao.SetActive(true);
        }
        else if (levelID == 6 || levelID == 7)
        {
            Player.init.houtui.SetActive(true);
        }
        // Control and play flags turn on only after the run-in finishes.
        UIManager.init.isControl = true;
        UIManager.init.isPlay = true;
        // The position snaps to exactly -5.4 because the 0.1 steps can end slightly past it.
        position.x = playerPos;
        GameObject.FindWithTag("Player").transform.position = position;
        Player.init.ChangeAnimator(1, true, "daiji");
        Color timerColor;
        ColorUtility.TryParseHtmlString("#FFCF23", out timerColor);
        GameObject.Find("Canvas").transform.Find("Level").Find("Timer").GetComponent<Text>().color = timerColor;
        GameObject.Find("Canvas").transform.Find("Level").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("Level").GetComponent<Animator>().Play("FadeIn", 0, 0);
        GameObject.Find("Canvas").transform.Find("Level").GetComponent<Animator>().SetBool("gameover", false);
        // A time scale of 0 freezes the timer's Spine animation.
        GameObject.Find("Canvas").transform.Find("Level").Find("Timer").Find("Image").GetComponent<Spine.Unity.SkeletonGraphic>().timeScale = 0;
        // Round statistics reset at the moment control is handed to the player.
        init.ClearLevSumInfo();
    }
    #endregion
}
