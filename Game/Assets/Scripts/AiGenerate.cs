/*
 * Runs one level's enemy spawning, its countdown clock and the player's retreat state, and is
 * reached through the static aiGenerate set in Awake. Start reads the level's time and monster
 * count from ReadLevel, moves the spawn point past the right screen edge and sizes the zombie
 * array. Each Update ticks the countdown while isPlay holds, then picks DefaultMoving or
 * ClickMoving by isMoving, then calls Generate. Generate steps through waves with stage and aiNum.
 * It instantiates each monster's prefab and copies its ReadMonster stats onto the Zombie
 * component. When the countdown runs out, play stops and the "shibai" animation plays; its
 * completion calls Player and UIManager Fail.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AiGenerate : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the latest instance; Bomb reads the zombie array through it.
    /// </summary>
    public static AiGenerate aiGenerate;

    /// <summary>
    /// Seconds since the last spawn in the current wave; reset to 0 on each spawn.
    /// </summary>
    private float timer;
    /// <summary>
    /// Seconds counted only after a wave is fully spawned and every spawned monster is dead; it
    /// advances stage once it reaches the next wave's WaitTime.
    /// </summary>
    private float waveTimer;
    /// <summary>
    /// Total play time while isPlay is set; Generate spawns nothing until this reaches the first
    /// wave's WaitTime.
    /// </summary>
    private float playTimer;

    public Transform aiPos;
    /// <summary>
    /// Index into the current wave's ID array; reset to 0 when stage advances.
    /// </summary>
    public int aiNum; // æç¾å½åå±æ°éæä¸ª
    public int stage; //æç¾å±æ°
    /// <summary>
    /// Index into ReadLevel.init.Level; Start copies it to CurrentLevel so other scripts read the
    /// same level.
    /// </summary>
    public int levelID; //åå¡ID
    private int diecount; //æ­»äº¡æ°

    /// <summary>
    /// Seconds left in the level, lowered per frame in Update or in whole steps by TimeDown.
    /// </summary>
    private float countdown; //åå¡æç¤ºå±å¹¿æ¥æ¶é´
    private Text timerdown; //æç¤ºå¨æ¶çº¿ç¨
    private int screenwidth;

    /// <summary>
    /// Scratch object that ChangeCoordinate uses to hold a screen-space point before converting it
    /// to world space.
    /// </summary>
    public GameObject shijiezuobiao; //è·ç¦»ä¸çåæ 

    /// <summary>
    /// One slot per monster in the level, filled in spawn order; Bomb scans it for targets.
    /// </summary>
    public GameObject[] zombie;  //åä¸è¿»ä¾çç
    /// <summary>
    /// Monsters spawned so far across all waves; it is compared with MonsterNum and
    /// CurrentLevel.deathCount.
    /// </summary>
    private int spawnNum; //ä¸è¿»ä¾çå°ç©ææ° åå¡ä¸­å·²ç»ç¨è¿çç

    /// <summary>
    /// Vertical spawn offset: 4 for Type 3 monsters, otherwise 0.
    /// </summary>
    public float add;
    public float speed = 1;

    public bool isMoving;  //ææ¾åç¡®å®ç§»å¨ ä»¥ç¡®ä¿UIåç¦»
    /// <summary>
    /// Set by ClickMoving; after movement stops, Update uses it once to return the player to
    /// "daiji".
    /// </summary>
    public bool isplayer;

    /// <summary>
    /// Keeps ClickMoving from restarting the "houtui" animation every frame; DefaultMoving clears
    /// it.
    /// </summary>
    private bool onlyone; //ä¸æ¬¡æ§ç§»å¨

    public bool ishoutui;            //ç¨äºå¤æ­ç©å®¶æ¯å¦ç¦»å¼è½¦è¾å¥½æåé¢

    /// <summary>
    /// Count of retreats started, reported by Back_Off.
    /// </summary>
    int back_off = 0;

    void Awake()
    {
        aiGenerate = this;
    }

    void Start()
    {
        timer = 0;
        waveTimer = 0;
        playTimer = 0;
        stage = 0;
        aiNum = 0;
        spawnNum = 0;
        add = 0;

        CurrentLevel.init.levelID = levelID;
        countdown = ReadLevel.init.Level[levelID].Time;

        ChangeCoordinate();
        isplayer = false;
        // Sized to MonsterNum, and Generate only spawns while spawnNum is below it, so
        // zombie[spawnNum] stays in range.
        zombie = new GameObject[ReadLevel.init.Level[levelID].MonsterNum];

    }

    /// <summary>
    /// The order each frame is countdown, movement mode, playTimer, then Generate; Generate checks
    /// isPlay itself.
    /// </summary>
    void Update()
    {
        //AIçæéçº¿ç¨
        if (countdown >= 0 && UIManager.init.isPlay)
        {
            // For example, at 10.4 seconds the label reads "10"; from 10 down, the text turns red
            // and the Timer's Image animation runs at timeScale 1.
            countdown -= Time.deltaTime;
            timerdown = GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").gameObject.GetComponent<Text>();
            timerdown.text = Mathf.Floor(countdown).ToString();
            if (countdown <= 10)
            {
                Color color;
                ColorUtility.TryParseHtmlString("#FF0000", out color);
                GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").GetComponent<Text>().color = color;
                GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").Find("Image").GetComponent<SkeletonGraphic>().timeScale = 1;
            }
        }
        else if (countdown <= 0 && UIManager.init.isPlay)
        {
            // Reached only once countdown is below zero, because exactly 0 still takes the branch
            // above; clearing isPlay stops this branch from running again.
            GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").Find("Image").GetComponent<SkeletonGraphic>().timeScale = 0;
            GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").gameObject.SetActive(false);
            UIManager.init.isPlay = false;                                  //å¼ºå¶ç»æå³å¶æ§ ææ¾è¦è®¾ç½®ç­åºæ¶é´é´éçä¸ä¸ªçº¿ç¨ æ ¹æ®åºä¸è¥¿
            UIManager.init.isControl = false;
            Player.init.ChangeAnimator(1, false, "shibai");
            // The handler is declared as null first so the lambda can refer to itself and
            // unsubscribe on the first Complete, so Fail runs only once.
            Spine.AnimationState.TrackEntryDelegate fail = null;
            fail = delegate (Spine.TrackEntry trackEntry)
            {
                Player.init.skeletonAnimation.state.Complete -= fail;
                Player.init.Fail();           //å¾ä¸å¯¹ å¤±è´¥çæ¶åä¿®æ¹çå¾ä¸å¯¹åæ°
                UIManager.init.Fail(0);
            };
            Player.init.skeletonAnimation.state.Complete += fail;
        }

        if (!isMoving) //ç¡®å®æ¯å¦è¿å¥é¢ä¼ç§»å¨ 
        {
            if (UIManager.init.isPlay)
            {
                // Fires once after a retreat ends and the player is not in the left state, putting
                // the idle animation back.
                if (isplayer && !Player.init.left) //åç§»å®æç¨åºå ææ¾
                {
                    Player.init.ChangeAnimator(1, true, "daiji");
                    isplayer = false;
                }
                DefaultMoving();
            }
        }
        else if (UIManager.init.isPlay && !ishoutui) //å¼å§é¢ä¼çç§»å¨
        {
            ClickMoving();
        }

        if (UIManager.init.isPlay)
        {
            playTimer += Time.deltaTime;
        }

        Generate();
    }

    /// <summary>
    /// A spawn point that is on screen (its screen x is at most Screen.width) is moved to one world
    /// unit past the right edge; y and z are kept.
    /// </summary>
    public void ChangeCoordinate() //å¤å®é®é¢ ææ¾ææ²¡å¿è¦åä¸ä¸
    {
        Vector3 aiScreenPos = Camera.main.WorldToScreenPoint(aiPos.transform.position);

        screenwidth = Screen.width;

        shijiezuobiao.transform.position = new Vector3(screenwidth, aiPos.transform.position.y, aiPos.transform.position.z);

        // Only the x of this converted point is used, as the world x of the right screen edge.
        Vector3 rightEdgeWorldPos = Camera.main.ScreenToWorldPoint(shijiezuobiao.transform.position);

        if (Screen.width >= aiScreenPos.x)
        {
            aiPos.transform.position = new Vector3(rightEdgeWorldPos.x + 1, aiPos.transform.position.y, aiPos.transform.position.z);
        }

    }

    public void Generate()
    {
        // Spawning needs three things: monsters left to spawn, isPlay set, and playTimer past the
        // first wave's WaitTime.
        if (spawnNum < ReadLevel.init.Level[levelID].MonsterNum && UIManager.init.isPlay && playTimer >= ReadLevel.init.Level[levelID].Monster[0].WaitTime)
        {   //ç¬¬ä¸ä¸ªå¤§æ³¢æ¬¡çæç©ç­å¾æ¶é´
            timer += Time.deltaTime;
            // Each monster waits its own WaitTime after the previous spawn; its ReadMonster row is
            // ID − 2001, so ID 2003 reads row 2.
            if (aiNum < ReadLevel.init.Level[levelID].Monster[stage].ID.Length && timer >= ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].WaitTime)
            {
                timer = 0;

                if (ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].Type == 3)
                {
                    add = 4;
                }
                else
                {
                    add = 0;
                }


                // The prefab path is built from the type: Type 3 loads "Zombie/2003".
                GameObject zombObj = Instantiate(Resources.Load<GameObject>("Zombie/200" + ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].Type.ToString()), aiPos.position + new Vector3(0, add, 0), Quaternion.identity);
                zombie[spawnNum] = zombObj;
                zombObj.transform.parent = GameObject.Find("ZombieSpot").transform;
                // currenthp and aihealth both start at Hp, and the attack timer starts at AtkCd.
                zombObj.GetComponent<Zombie>().currenthp = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].Hp;
                zombObj.GetComponent<Zombie>().aihealth = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].Hp;
                zombObj.GetComponent<Zombie>().range = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].Range; //ä»»ä½å¢å¹çæ¶åé½ä¼æ²¡
                zombObj.GetComponent<Zombie>().atkCd = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].AtkCd;
                zombObj.GetComponent<Zombie>().timer = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].AtkCd;
                zombObj.GetComponent<Zombie>().speed = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].MovingSpeed;
                zombObj.GetComponent<Zombie>().id = ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum];
                zombObj.GetComponent<Zombie>().type = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].Type;
                zombObj.GetComponent<Zombie>().timescale = ReadMonster.init.Monster[ReadLevel.init.Level[levelID].Monster[stage].ID[aiNum] - 2001].AnimationSpeed;
                zombObj.GetComponent<Zombie>().playerspeed = ReadPlayer.init.Player[0].RetreatSpeed; //ç©å®¶éåº§çæ¯
                aiNum++;
                spawnNum++;
            }
            else if (aiNum == ReadLevel.init.Level[levelID].Monster[stage].ID.Length && CurrentLevel.init.deathCount == spawnNum)
            {  //å½ä¸ä¸å¤§æ³¢æ¬¡çæçå°ç©å¨éå¨åçå¾å®çæ¶å
                waveTimer += Time.deltaTime;
                // Reads stage + 1, and is reached only while the outer check says monsters remain
                // unspawned.
                if (waveTimer >= ReadLevel.init.Level[levelID].Monster[stage + 1].WaitTime)
                {
                    stage++;
                    aiNum = 0;
                    waveTimer = 0;
                }
            }
        }
    }

    /// <summary>
    /// Clears onlyone so the next ClickMoving starts "houtui" again.
    /// </summary>
    public void DefaultMoving()             //ç§»å¨
    {
        onlyone = false;
    }

    /// <summary>
    /// Called every frame while moving: it hides houtui, calls BGMove and shifts WeaponOBJ right by
    /// 0.02 world units per call. Only the first call of a move counts a retreat and starts
    /// "houtui" at the player's AnimationSpeed.
    /// </summary>
    public void ClickMoving()
    {
        Player.init.houtui.SetActive(false);                                       //æ¥æ¶ç©å®¶è¾å¥æ¶çç«é èæ¶é´
        isplayer = true;
        Player.init.BGMove();
        GameObject.Find("WeaponOBJ").transform.position += new Vector3(0.02f, 0, 0);
        if (!Player.init.left && !onlyone)
        {
            back_off++;
            Player.init.ChangeAnimator(ReadPlayer.init.Player[0].AnimationSpeed, true, "houtui");
            onlyone = true;
        }
    }

    /// <summary>
    /// Sends an "Operation" event with one entry: the level ID as key and the retreat count as
    /// value.
    /// </summary>
    public void Back_Off()
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add((ReadLevel.init.Level[levelID].ID).ToString(), back_off.ToString());
        SDKFuc.instance.LogEvent("Operation", eventValues);
    }

    /// <summary>
    /// Shows the timer and starts TimeDown by name.
    /// </summary>
    public void Countdown()
    {
        GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").gameObject.SetActive(true);
        StartCoroutine("TimeDown");
    }
    /// <summary>
    /// Counts down in whole seconds on the same countdown field that Update lowers. Starting at 60,
    /// it shows 60 down to 0 and exits when the value reaches −1, which then triggers the fail
    /// sequence.
    /// </summary>
    IEnumerator TimeDown()
    {
        while (countdown >= 0)
        {
            timerdown = GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").gameObject.GetComponent<Text>();
            timerdown.text = countdown.ToString();
            yield return new WaitForSeconds(1f);
            countdown -= 1;
            // An exact match on 10 works only when countdown starts as a whole number.
            if (countdown == 10)
            {
                Color color;
                ColorUtility.TryParseHtmlString("#FF0000", out color);
                GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").GetComponent<Text>().color = color;
                GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").Find("Image").GetComponent<SkeletonGraphic>().timeScale = 1;
            }
        }
        if (countdown <= 0)
        {
            GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").Find("Image").GetComponent<SkeletonGraphic>().timeScale = 0;
            GameObject.Find("Canvas").transform.Find("Level").transform.Find("Timer").gameObject.SetActive(false);
            //è³å½ççååç»æå¨ç»çæ¶åä¹è¦å¤æ­æ¶é´ æ­»äº¡è½å°å·ä¿©ä¼é®é¢
            UIManager.init.isPlay = false;                                  //å¼ºå¶ç»æå³å¶æ§ ææ¾è¦è®¾ç½®ç­åºæ¶é´é´éçä¸ä¸ªçº¿ç¨ æ ¹æ®åºä¸è¥¿
            UIManager.init.isControl = false;
            Player.init.ChangeAnimator(1, false, "shibai");
            Spine.AnimationState.TrackEntryDelegate fail = null;
            fail = delegate (Spine.TrackEntry trackEntry)
            {
                Player.init.skeletonAnimation.state.Complete -= fail;
                Player.init.Fail();           //å¾ä¸å¯¹ å¤±è´¥çæ¶åä¿®æ¹çå¾ä¸å¯¹åæ°
                UIManager.init.Fail(0);
            };
            Player.init.skeletonAnimation.state.Complete += fail;
        }
    }
}
