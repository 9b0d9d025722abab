/*
 * Holds the current level's settings, which UpdataLevelInfo copies from the level table, and
 * starts that level. StartGame resets UI and collider state, shows the loading page and runs
 * LoadAsync. LoadAsync unloads a loaded MainScene and loads it again additively, then plays a
 * loading bar. After that it fills the three weapon slots from the equipped items, selects one,
 * starts the player run and preloads weapon hit effects. LoadAsync reads levelID and maxCount, so
 * UpdataLevelInfo has to run before StartGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelInfo : MonoBehaviour
{
    public static LevelInfo _LevelInfo;
    public int levelID,time,maxCount,rewardType,rewardID,rewardNum;//关卡类型、胜利条件、关卡最大怪物数量、掉落奖励类型、掉落道具ID、掉落道具数量
    public int incomeNum;//关卡给予的金币奖励

    /// <summary>
    /// Handle of the additive MainScene load; LoadAsync yields on it until the scene is loaded.
    /// </summary>
    AsyncOperation async;
    public void Awake()
    {
        _LevelInfo = this;
    }

    public void UpdataLevelInfo()
    {
        // Linear search by ID that copies only the first reward entry, so each level needs at
        // least one. If no ID matches, the error is logged and the fields keep their previous
        // values.
        int levelId = Data.init.GetCurrentLevel();
        for (int i = 0; i < ReadLevel.init.Level.Count; i++)
        {
            if (ReadLevel.init.Level[i].ID == levelId)
            {
                levelID = ReadLevel.init.Level[i].ID;
                time = ReadLevel.init.Level[i].Time;
                maxCount = ReadLevel.init.Level[i].MonsterNum;
                rewardType = ReadLevel.init.Level[i].Reward[0].Type;
                rewardID = ReadLevel.init.Level[i].Reward[0].ID;
                rewardNum = ReadLevel.init.Level[i].Reward[0].Num;
                return;
            }
        }
        Debug.LogError("关卡数据异常");
    }

    public void StartGame()
    {
        ColliderManager.Instance.Init();
        UIManager.init.isControl = false;
        UIManager.init.isPlay = false;
        AudioHolder.init.ClickSound();
        SDKFuc.instance.StartLevel(levelID.ToString());
        UIManager.init.RecoverScale();
        UIManager.init.isSettle = false;
        GameObject.Find("Canvas").transform.Find("Loading-Page").gameObject.SetActive(true);

        UIManager.init.MaskFade();
        UIManager.init.StopCoroutine("MoveCameraToCenter");

        StartCoroutine("LoadAsync");
    }

    IEnumerator LoadAsync()
    {
        GameObject.Find("Canvas").transform.Find("Level").Find("CoinBar").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Level").gameObject.SetActive(false);
        // An earlier MainScene is unloaded first, so the additive load does not add a second copy;
        // its settlement and pause pages are hidden afterwards.
        if (SceneManager.GetSceneByName("MainScene").isLoaded)
        {
            yield return UIManager.init.UnloadMain();
            GameObject.Find("Canvas").transform.Find("Level").Find("Settlement").gameObject.SetActive(false);
            GameObject.Find("Canvas").transform.Find("Level").Find("PausePage").gameObject.SetActive(false);
        }
        // Indexes the level table by levelID - 1, assuming the level with ID n sits at position n
        // - 1.
        GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Level").Find("Month").GetComponent<Text>().text = ReadLevel.init.Level[levelID-1].Month;
        UIManager.init.ChangeLevelLoading(ReadLevel.init.Level[levelID - 1].Name);
        Camera.main.transform.position = new Vector3(0, 0, -10);

        
        async = SceneManager.LoadSceneAsync("MainScene",LoadSceneMode.Additive);
        yield return async;
        // ZombieSpot lives in MainScene, so it can only be found after the load finishes; it
        // receives the zero-based index.
        GameObject.Find("ZombieSpot").GetComponent<AiGenerate>().levelID = levelID - 1;
        float progress = 0;
        GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").GetComponent<Image>().fillAmount=0;
        float posX = GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").Find("Image").localPosition.x;
        // The bar advances 0.01 every 0.01 s, about 100 steps, so loading shows for at least about
        // a second whatever the real load time.
        while (progress < 1)
        {
            Vector2 pos = GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").Find("Image").localPosition;
            // Moves the marker image from posX to -posX as progress goes from 0 to 1: with posX
            // -200, progress 0 gives -4 * 100 + 200 = -200, progress 0.5 gives -4 * 50 + 200 = 0,
            // and progress 1 gives 200.
            pos.x = (posX * 2 / 100) * (100 - progress * 100) + Mathf.Abs(posX);
            GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").Find("Image").localPosition = pos;

           progress += 0.01f;
            GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").GetComponent<Image>().fillAmount = progress;
            yield return new WaitForSeconds(0.01f);
        }

        CurrentLevel.init.deathCount = 0;
        UIManager.init.InitLevelStatsBar(maxCount);
        GameObject.Find("Canvas").transform.Find("LevelPage").gameObject.SetActive(false);
        Vector2 pos1 = GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").Find("Image").localPosition;
        pos1.x = posX;
        GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").Find("Image").localPosition = pos1;

        bool isSelect = false;
        if(UIManager.init.selected != -1)
        {
            GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(UIManager.init.selected.ToString()).GetComponent<Image>().sprite = UIManager.init.levelSprites[3];
        }
        for (int i = 0; i < 3; i++)
        {
            // Each slot's weaponLimit is reset to -1 before the slot is rebuilt.
            CurrentLevel.init.weaponLimit[i] = -1;
            if (Data.init.GetEquipList(i)[1] != "0")//如果格子上有装备
            {
                for (int k = 0; k < ReadProp.init.Prop.Count; k++)
                {
                    // Equip lists hold strings, so a prop matches when its ID as text equals the
                    // slot's stored value; the search stops at the first match.
                    if (Data.init.GetEquipList(i)[1] == ReadProp.init.Prop[k].ID.ToString())
                    {
                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param.Add("Equip", ReadProp.init.Prop[k].ID.ToString());
                        SDKFuc.instance.LogEvent("Weapon", param);

                        GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).gameObject.SetActive(true);
                        GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).Find("Image").gameObject.SetActive(true);
                        Sprite icon = Resources.Load<Sprite>(ReadProp.init.Prop[k].Icon);
                        GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).Find("Image").GetComponent<Image>().sprite = icon;
                        GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).GetComponent<EquippedWeapon>().weaponID = ReadProp.init.Prop[k].ID;
                        // A BasisNum of -1 leaves the slot text empty; any other value is shown as
                        // the slot text in #CABFBF.
                        if (ReadProp.init.Prop[k].NumLimit[0].BasisNum == -1)
                        {
                            GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).Find("Text").GetComponent<Text>().text = "";
                        }
                        else
                        {
                            Color font;
                            ColorUtility.TryParseHtmlString("#CABFBF", out font);
                            GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).Find("Text").GetComponent<Text>().color = font;
                            GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).Find("Text").GetComponent<Text>().text = ReadProp.init.Prop[k].NumLimit[0].BasisNum.ToString();
                        }
                        // With no stored weapon (-1) the first equipped slot is selected,
                        // otherwise the slot whose index equals the stored weapon; isSelect stops
                        // later slots from taking it. Each break leaves only the prop search.
                        if (!isSelect && Data.init.GetCurrentWeapon() == -1)//没有选中武器，且默认是-1
                        {
                            UIManager.init.ChangeWeapon(GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).gameObject);
                            isSelect = true;
                            break;
                        }
                        else if (!isSelect && Data.init.GetCurrentWeapon() == i)
                        {
                            UIManager.init.ChangeWeapon(GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).gameObject);
                            isSelect = true;
                            break;
                        }
                        break;
                    }
                }
            }
            else
            {
                GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).gameObject.SetActive(false);
                GameObject.Find("Canvas").transform.Find("Level").Find("Weapon").Find(i.ToString()).Find("Image").gameObject.SetActive(false);
            }
        }
        GameObject.Find("Canvas").transform.Find("Loading-Page").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("Loading-Page").Find("Fill").GetComponent<Image>().fillAmount = 0;

        CurrentLevel.init.StartCoroutine("PlayerRun");
        // Preloads one copy of each weapon's first hit effect; an inactive copy already in the
        // pool is reused, so repeated level starts keep the pooled count the same.
        for(int i=0;i< ParabolaRay.init.weaponPrefabs.Length;i++)
        {
            ObjectPool.Instance.PreLoad(ParabolaRay.init.weaponPrefabs[i].GetComponent<AiHurt>().effect[0]);
        }
        CurrentLevel.init.UpdateWeaponInfo();
    }
}
