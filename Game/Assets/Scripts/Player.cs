/*
 * Holds the player's Spine animation, combo tracking and parallax background scrolling. Awake
 * publishes the static init and caches the SkeletonAnimation for ParabolaRay. Start loads health
 * and retreat speed from the first ReadPlayer record. SetCombo counts hits spaced at most 10 s
 * apart, and Update calls Clear once time passes 15 s during play, reporting the miss and combo to
 * CurrentLevel and resetting. BGMove scrolls three layers of three tiles at different rates and
 * recycles the tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class Player : MonoBehaviour
{
    public static Player init;
    
    public int playerHealth = 0;
    public float speed;
    /// <summary>
    /// Seconds since the last counted hit; it grows only while UIManager.init.isPlay is true.
    /// </summary>
    private float time = 0;
    public int combo = 0;
    /// <summary>
    /// Multiplier 1 + 0.1*combo; e.g. combo 5 gives 1.5.
    /// </summary>
    public double comboScore = 0;
    public bool isPlayer;
    public bool left;
    public GameObject[] background;
    public GameObject wall;
    public SkeletonAnimation skeletonAnimation { get; private set; }

    public GameObject yindao;

    /// <summary>
    /// Cleared by ParabolaRay for each shot it spawns.
    /// </summary>
    public bool nextFire { get; set; }
    public GameObject houtui;
    void Awake()
    {
        init = this;
        // Cached in Awake so ParabolaRay.Start can subscribe to its state.
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }
    void Start()
    {
        // Needs CurrentLevel.init and UIManager.init to exist already.
        Clear();
        comboScore = 1 + 0.1 * combo;
        isPlayer = false;
        playerHealth = ReadPlayer.init.Player[0].Hp;
        speed = ReadPlayer.init.Player[0].RetreatSpeed;
        // Puts the wall half a unit past the right edge of the screen at a fixed height.
        wall.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x +0.5f,46.35f);
    }
    void Update()
    {
        if (UIManager.init.isPlay)
        {
            time += Time.deltaTime;
        }
        // Clear does not reset time, so once past 15 s it runs every playing frame until SetCombo
        // resets the timer.
        if (time > 15 && UIManager.init.isPlay == true)
        {
            Clear();
        }
    }
    public void Playerdie()
    {
    }
    /// <summary>
    /// The first hit after a Clear zeroes time so it counts. comboScore is computed from combo+1
    /// before the increment, e.g. combo 0 gives 1.1 and then combo 1. Growth stops once it reaches
    /// 3. The combo view appears from 2 hits.
    /// </summary>
    public void SetCombo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("Type", "Hit");
        SDKFuc.instance.LogEvent("Operation", dic);
        if (isPlayer == false)
        {
            time = 0;
            isPlayer = true;
        }
        if (comboScore < 3)
        {
            comboScore = 1 + 0.1 * (combo + 1);
        }
        // A hit more than 10 s after the last one neither counts nor resets time.
        if (time <= 10)
        {
            combo++;
            time = 0;
        }
        if (combo > 1)
        {
            UIManager.init.ChangeComboView(0, combo);
        }
    }
    public void Fail()
    {
        HUD.Instence.RecicleAll();
        // Null slots in the zombie array are skipped; each live one loops its "DJ" animation.
        for (int i = 0; i < AiGenerate.aiGenerate.zombie.Length; i++)
        {
            if (AiGenerate.aiGenerate.zombie[i] != null)
            {
                AiGenerate.aiGenerate.zombie[i].GetComponent<Zombie>().ChangeAnimator(1, true, "DJ");
            }
        }
    }
    public void Clear()
    {
        CurrentLevel.init.MissTick();
        CurrentLevel.init.ComboTick(combo);
        combo = 0;
        comboScore = 1 + 0.1 * combo;
        isPlayer = false;
        UIManager.init.ChangeComboView(1, combo);
    }

    /// <summary>
    /// 0 locks control; any other count unlocks it.
    /// </summary>
    public void Playercontrol(int count)
    {
        if (count == 0)
        {
            UIManager.init.isControl = false;
        }
        else
        {
            UIManager.init.isControl = true;
        }
    }
    public void ChangeAnimator(float timeScale, bool loop, string animationName)
    {
        skeletonAnimation.timeScale = timeScale;
        skeletonAnimation.state.SetAnimation(0, animationName, loop);
    }
    /// <summary>
    /// Plays one animation and queues another after it on track 0. Each track's EventThreshold of
    /// 0.5 lets Spine events keep firing during the first half of a mix-out.
    /// </summary>
    public void ChangeAnimatorWhithPlay(float timeScale, bool loop, string animationName, string lateAnimationName, bool lateLoop)
    {
        skeletonAnimation.timeScale = timeScale;
        skeletonAnimation.state.SetAnimation(0, animationName, loop);
        skeletonAnimation.state.AddAnimation(0, lateAnimationName, lateLoop, 0f);

        for (int i = 0; i < init.skeletonAnimation.state.Tracks.Count; i++)
        {
            init.skeletonAnimation.state.Tracks.Items[i].EventThreshold = 0.5f;
        }

    }
    /// <summary>
    /// Per call, the three layers move speed/230, speed/120 and speed/60; with speed 2.3 that is
    /// 0.01, about 0.019 and about 0.038.
    /// </summary>
    public void BGMove()
    {
        float speed = ReadPlayer.init.Player[0].RetreatSpeed;
        Vector3 pos1 = background[0].transform.localPosition;
        Vector3 pos2 = background[1].transform.localPosition;
        Vector3 pos3 = background[2].transform.localPosition;

        Vector3 pos4 = background[3].transform.localPosition;
        Vector3 pos5 = background[4].transform.localPosition;
        Vector3 pos6 = background[5].transform.localPosition;

        Vector3 pos7 = background[6].transform.localPosition;
        Vector3 pos8 = background[7].transform.localPosition;
        Vector3 pos9 = background[8].transform.localPosition;


        pos1.x += speed / 230;
        pos2.x += speed / 230;
        pos3.x += speed / 230;

        pos4.x += speed / 120;
        pos5.x += speed / 120;
        pos6.x += speed / 120;

        pos7.x += speed / 60;
        pos8.x += speed / 60;
        pos9.x += speed / 60;

        background[0].transform.localPosition = pos1;
        background[1].transform.localPosition = pos2;
        background[2].transform.localPosition = pos3;

        background[3].transform.localPosition = pos4;
        background[4].transform.localPosition = pos5;
        background[5].transform.localPosition = pos6;

        background[6].transform.localPosition = pos7;
        background[7].transform.localPosition = pos8;
        background[8].transform.localPosition = pos9;

        // When a layer's middle tile passes its threshold, the tiles shift down one slot, and the
        // old first tile becomes third at a fixed offset left of the new middle one.
        if (background[1].transform.localPosition.x > 1.5f)
        {
            GameObject first = background[0];
            background[0] = background[1];
            background[1] = background[2];
            background[2] = first;

            Vector3 thirdPos = new Vector3(background[1].transform.localPosition.x - 18.17f, 0, 3);//为了无缝,使其重复利用
            background[2].transform.localPosition = thirdPos;
        }
        if (background[4].transform.localPosition.x > 1.5f)
        {
            GameObject first = background[3];
            background[3] = background[4];
            background[4] = background[5];
            background[5] = first;

            Vector3 thirdPos = new Vector3(background[4].transform.localPosition.x - 18.17f, 0);//为了无缝,使其重复利用
            background[5].transform.localPosition = thirdPos;
        }
        if (background[7].transform.localPosition.x > 4.5f)
        {
            GameObject first = background[6];
            background[6] = background[7];
            background[7] = background[8];
            background[8] = first;

            Vector3 thirdPos = new Vector3(background[7].transform.localPosition.x - 12.84f, -4.05f);//为了无缝,使其重复利用
            background[8].transform.localPosition = thirdPos;
        }
    }
}
