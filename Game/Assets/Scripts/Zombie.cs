/*
 * Runs one enemy: it moves relative to the scrolling player, times its attacks, animates its HP
 * bar and handles its death and the damage it deals. Start reads the attack cooldown from the
 * ReadMonster row id-2001, registers a HUD bar under a lazily generated InstanceID, and registers
 * the enemy with ColliderManager. Update picks a movement mode from AiGenerate.isMoving and the
 * ismoving flag that Spine "DJ" events toggle. Once the player's Point is within range on x,
 * Update counts the timer and attacks: melee types through Attack and the delayed damage in
 * Siwang, type 4 by spawning a Shell. Hurt runs Progress, which drains the HUD bar toward the new
 * HP and calls AiDie once at zero.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Tool;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;
using Color = UnityEngine.Color;

public class Zombie : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this, so it holds the most recently awakened enemy.
    /// </summary>
    public static Zombie zombie;

    public float aihealth;
    public float currenthp;
    private float damage;
    private GameObject aa;
    private Transform player;
    public float range;
    public float atkCd;
    public int id;
    public int type;
    private GameObject rightSide;
    public float speed;
    public float playerspeed;
    public float timer;
    /// <summary>
    /// Guards Progress so AiDie runs only on the first time HP reaches zero.
    /// </summary>
    private int fixedNum;

    public bool left;
    public bool right;
    public bool isplay;
    private bool ismoving;
    private bool sw;
    public bool stopmove;
    public float timescale;
    private bool iswalk;
    private bool isyanchi;
    private bool isdongjie;
    private bool isdaiji;
    private bool isAttack;
    private bool ishoutui;
    public SkeletonAnimation skeletonAnimation { get; private set; }
    public GameObject bullet;
    private GameObject hudObj;//hubd obj
    private Transform hudHub;
    float num = 2f;
    /// <summary>
    /// -1 means not yet generated; the first read of InstanceID draws a global ID, and that ID
    /// stays fixed as the HUD key afterwards.
    /// </summary>
    private int instanceID = -1;
    public int InstanceID
    {
        get
        {
            if (instanceID == -1)
            {
                instanceID = Util.GenerateInstanceID();
            }
            return instanceID;
        }
    }
    public float a;
    public float b;
    public float c;

    public float x;
    private void Awake()
    {
        zombie=this;
    }
    /// <summary>
    /// Depth-first search: it tries a direct child by that name first, then recurses into each
    /// child in order, and returns the first match or null.
    /// </summary>
    public Transform FChild(Transform tf, string name)//Get children transform recursively
    {
        Transform child = null;
        child = tf.Find(name);
        if (null != child)
        {
            return child;
        }
        else
        {
            if (tf.childCount == 0)
            {
                return null;
            }
            for (int i = 0; i < tf.childCount; i++)
            {
                child = FChild(tf.GetChild(i), name);
                if (null != child)
                {
                    return child;
                }
            }
            return null;
        }
    }
    Vector2 v2 = new Vector2(0.9f, -2.5f);
    void Start()
    {
        // timer starts at the table's AtkCd, so when atkCd is no larger, the first attack fires as
        // soon as the player is in range. Monster id 2001 maps to row 0.
        timer = ReadMonster.init.Monster[id-2001].AtkCd;
        rightSide = GameObject.Find("RightSide").transform.gameObject;
        player = GameObject.Find("Player").transform.Find("Point").gameObject.transform;
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // State_Event listens to Spine events and switches ismoving on the "dj" and "xz" payloads.
        skeletonAnimation.state.Event += State_Event;
        skeletonAnimation.timeScale = timescale;

        // hudHub is found recursively once here; Update uses it every frame to position the bar.
        hudObj = HUD.Instence.RegisterHUD(InstanceID, 1);
        hudHub = FChild(transform, "HUD");
        HUD.Instence.SetHUDValue(InstanceID, currenthp / aihealth);
        ColliderManager.Instance.Register(this);
    }

    // Update is called once per frame
    void Update()
    {
        HUD.Instence.SetHUDPos(InstanceID, hudHub.position);

        // isyanchi is set while Yanchi waits after a stop. In that time the enemy is carried along
        // with the scroll, but only while ismoving is set.
        if (isyanchi && !isdongjie && AiGenerate.aiGenerate.isMoving && ismoving&& UIManager.init.isPlay )
        {
            transform.position += new Vector3(Time.deltaTime * playerspeed, 0, 0);
        }
        // While the world scrolls and this enemy is not walking, it drifts right at playerspeed,
        // except for type 3.
        if ( AiGenerate.aiGenerate.isMoving && !ismoving && !isdongjie)
        {
            if (type != 3&& AiGenerate.aiGenerate.isMoving && UIManager.init.isPlay)
            {
                transform.position += new Vector3(Time.deltaTime * playerspeed, 0, 0);
            }
        }
        else if ( !AiGenerate.aiGenerate.isMoving && ismoving && !isdongjie)
        {
            if (UIManager.init.isPlay)
            {
                // ClickMoving sets isplayer; when scrolling stops, the player is put back to its
                // idle animation once.
                if (AiGenerate.aiGenerate.isplayer && !Player.init.left)
                {
                    Player.init.ChangeAnimator(1, true, "daiji");
                    AiGenerate.aiGenerate.isplayer = false;
                }

                // DefaultMoving handles plain walking when the world is still and the walk event
                // has fired.
                DefaultMoving();
            }
        }
        else if ( AiGenerate.aiGenerate.isMoving && ismoving && !isdongjie && UIManager.init.isPlay && !ishoutui)
        {
            // ClickMoving runs only while no melee attack is in progress; Attack sets ishoutui and
            // its completion handler clears it.
            ClickMoving();
        }


        //向下移动
        if (sw && !isdongjie)
        {
            // sw is set by AiDie for type 3: the body sinks 4 units per second until it reaches y
            // -3.7.
            transform.position += new Vector3(0, -Time.deltaTime * 4, 0);
        }

        if (transform.position.y <= -3.7 && sw)
        {
            // Clearing sw first makes xiaoshi run only once.
            sw = false;
            xiaoshi();
        }
        
        // Only horizontal distance counts toward range.
        float distance = Mathf.Abs(player.position.x - transform.position.x);
        if (UIManager.init.isPlay)
        {
            timer += Time.deltaTime;
        }

        //攻击状态
        if (distance <= range && UIManager.init.isPlay && currenthp > 0)
        {
            // iswalk marks the first frame of stopping, so that ClickMoving plays idle and starts
            // Yanchi once.
            if (!stopmove)
            {
                iswalk = true;
            }
            stopmove = true;
            //攻击
            if (timer >= atkCd && !isAttack && UIManager.init.isPlay)
            {
                isAttack = true;
                if (type != 4)
                {
                    // For melee types, isAttack stays true until Attack's completion handler
                    // resets it, which blocks a second attack in the meantime.
                    ishoutui = true;
                    Attack();
                }
                else
                {
                    // Type 4 fires a Shell from its Bullet child and copies its own speed and path
                    // values into it. It plays FS then DJ and resets timer at once, so the next
                    // shot comes after atkCd.
                    var go = Instantiate(bullet, transform.Find("Bullet").position, transform.Find("Bullet").rotation);
                    go.transform.parent = GameObject.Find("shell").transform;
                    var shell = go.GetComponent<Shell>();
                    shell.id = id;
                    shell.speed = speed;
                    shell.pointA = transform.Find("Bullet").transform;
                    shell.a = a;
                    shell.b = b;
                    shell.moveSpeed = x;
                    ChangeAnimatorWhithPlay(1, false, "FS", "DJ",true);
                    timer = 0;
                    isAttack = false;
                }

                
            }
            //待机
            else if (timer < atkCd && !isdaiji)
            {
                // While cooling down in range, the idle loop starts once; ClickMoving clears
                // isdaiji again.
                ChangeAnimator(1, true, "DJ");
                isdaiji = true;
            }
        }



    }

    /// <summary>
    /// Final death step for type 3 after sinking: it updates the stats bar and plays SW3. On the
    /// next animation completion it counts the death, unregisters from ColliderManager and destroys
    /// the object.
    /// </summary>
    public void xiaoshi()
    {
        UIManager.init.ModifyStatsBar(1);
        ChangeAnimator(1, false, "SW3");
        skeletonAnimation.state.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            CurrentLevel.init.deathCount++;
            gameObject.SetActive(false);
            ColliderManager.Instance.LogOff(this);
            Destroy(gameObject);
        };
    }

    /// <summary>
    /// stopmove halts both movement modes. Type 3 plays SW1 then SW2 and starts sinking, which
    /// leads to xiaoshi. Other types update the stats bar here, and on completion count the death;
    /// type 4 is only deactivated, while the rest are destroyed after one second.
    /// </summary>
    public void AiDie()
    {
       
        stopmove = true;

        if (type == 3)
        {
            ChangeAnimatorWhithPlay(1, false, "SW1", "SW2", false);
            sw = true;
        }
        else
        {
            UIManager.init.ModifyStatsBar(1);
            ChangeAnimator(1, false, "SW");
            skeletonAnimation.state.Complete += delegate (Spine.TrackEntry trackEntry)
            {
                CurrentLevel.init.deathCount++;
                if (type == 4)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject, 1);
                }
            };
        }
    }

    /// <summary>
    /// Progress reads currenthp, so HP must already be lowered when this is called.
    /// </summary>
    public void Hurt()
    {
        StartCoroutine("Progress");
    }

    /// <summary>
    /// Freezes movement and animation for 0.05 seconds; isdongjie blocks every movement branch in
    /// Update.
    /// </summary>
    IEnumerator Dongjie()
    {
        isdongjie = true;
        skeletonAnimation.timeScale = 0;
        yield return new WaitForSeconds(0.05f);
        isdongjie = false;
        skeletonAnimation.timeScale = 1;
    }

    /// <summary>
    /// After a two second pause, walking resumes with FX for type 3 or XZ otherwise, and the enemy
    /// may move again.
    /// </summary>
    IEnumerator Yanchi()
    {
        yield return new WaitForSeconds(2f);
        if (type == 3)
        {
            ChangeAnimator(1, true, "FX");
        }
        else
        {
            ChangeAnimator(1, true, "XZ");
        }
        stopmove = false;
        isyanchi = false;
    }

    /// <summary>
    /// Melee damage lands one second after the attack starts. If the player drops to zero or below
    /// during play, it logs a "Level" event, plays the player's death animation, plays the death
    /// sound when GetSound() is 1, stops play and control, and calls the fail handlers after the
    /// player's animation completes.
    /// </summary>
    IEnumerator Siwang()
    {
        yield return new WaitForSeconds(1f);
        Player.init.playerHealth -= ReadMonster.init.Monster[id-2001].Atk;
        if (Player.init.playerHealth <= 0 && UIManager.init.isPlay)
        {
            var dic = new Dictionary<string, string>();
            dic.Add("Type",id.ToString());
            SDKFuc.instance.LogEvent("Level",dic);
            Player.init.left = true;
            Player.init.ChangeAnimator(1, false, "shiwang");
            if (Data.init.GetSound() == 1)
            {
                AudioSource audio = Player.init.GetComponent<AudioSource>();
                audio.clip = AudioHolder.init.deathClip;
                audio.Play();
            }

            UIManager.init.isPlay = false;
            UIManager.init.isControl = false;
            Player.init.skeletonAnimation.state.Complete += delegate (Spine.TrackEntry trackEntry)
            {
                Player.init.Fail();
                UIManager.init.Fail(1);
            };
        }
    }
    IEnumerator Progress()
    {        
        // The bar starts from its current fraction rather than the old HP, so overlapping hits
        // resume from where it stands.
        float curValue= HUD.Instence.GetHudValue(InstanceID);
        currenthp = Mathf.Max(0, currenthp);
        if (currenthp==0 && fixedNum==0)
        {
            fixedNum++;
            AiDie();//Ai死亡
        }
        // The bar steps down until it reaches currenthp/aihealth: 0.025 per step while alive, 0.1
        // once dead. With aihealth 100, the bar at 1.0 and HP 80, it takes 8 steps to reach 0.8,
        // each step waiting at least 0.01 seconds.
        while (curValue > 0 && curValue > 1/aihealth*currenthp)
        {
            if (currenthp > 0)
            {
                curValue -= 0.025f;
            }
            else
            {
                curValue -= 0.1f;
            }
            HUD.Instence.SetHUDValue(InstanceID, curValue);
            if (curValue < 0)
            {
                // Once a dead enemy's bar goes below zero, its HUD entry is recycled.
                HUD.Instence.RecicleHUD(InstanceID);
            }
            yield return new WaitForSeconds(0.01f);
        }
    }



    //攻击
    public void Attack()
    {
        // Melee types other than 5 play GJ and leave the damage to Siwang. The AiGenerate.ishoutui
        // flag is global and stays set while any such attack is in progress.
        if (type != 5 && currenthp > 0)
        {
            AiGenerate.aiGenerate.ishoutui = true;
            Player.init.ChangeAnimator(1, false, "yubeishouji");
            ChangeAnimator(1, false, "GJ");
            StartCoroutine("Siwang");
            Spine.AnimationState.TrackEntryDelegate complete = null;
            complete = delegate (Spine.TrackEntry trackEntry)
            {
                if (UIManager.init.isPlay)
                {
                    // Completions of other animations are ignored, so the handler stays attached
                    // until GJ itself finishes, and then it removes itself.
                    if (skeletonAnimation.AnimationName == "GJ")
                    {
                        skeletonAnimation.state.Complete -= complete;
                        timer = 0;
                        ChangeAnimator(1, true, "DJ");
                        isAttack = false;
                        ishoutui = false;
                        AiGenerate.aiGenerate.ishoutui = false;
                    }
                }
            };
            skeletonAnimation.state.Complete += complete;

        }
        else if (type == 5 && currenthp > 0)
        {
            Player.init.ChangeAnimator(1, false, "yubeishouji");
            ChangeAnimator(1, true, "DJ");
            // Type 5 deals its damage at once and resets the cooldown at once. It uses the same
            // death sequence as Siwang, but logs "playerDie".
            Player.init.playerHealth -= ReadMonster.init.Monster[id-2001].Atk;
            timer = 0;
            isAttack = false;
            ishoutui = false;
            if (Player.init.playerHealth <= 0 && UIManager.init.isPlay)
            {
                var dic = new Dictionary<string, string>();
                dic.Add("Type",id.ToString());
                SDKFuc.instance.LogEvent("playerDie",dic);
                Player.init.left = true;
                Player.init.ChangeAnimator(1, false, "shiwang");
                if (Data.init.GetSound() == 1)
                {
                    AudioSource audio = Player.init.GetComponent<AudioSource>();
                    audio.clip = AudioHolder.init.deathClip;
                    audio.Play();
                }

                UIManager.init.isPlay = false;
                UIManager.init.isControl = false;
                Player.init.skeletonAnimation.state.Complete += delegate (Spine.TrackEntry trackEntry)
                {
                    Player.init.Fail();
                    UIManager.init.Fail(1);
                };
            }
        }

    }

    public void Playercontrol(int count)
    {
        // Zero turns player control off; any other count turns it on.
        if (count == 0)
        {
            UIManager.init.isControl = false;
        }
        else
        {
            UIManager.init.isControl = true;
        }
    }

    public void Idle()
    {
        gameObject.GetComponent<Animator>().SetBool("attack",false);
        // Reloads this enemy's walk speed from its monster row and the speed it is pushed back at
        // from the player table's first row.
        speed = ReadMonster.init.Monster[id-2001].MovingSpeed;
        playerspeed = ReadPlayer.init.Player[0].RetreatSpeed;
    }

    public void Blood()
    {

    }

    public void ChangeAnimator(float timeScale, bool loop, string animationName)
    {
        // SetAnimation replaces whatever is playing on track 0 immediately.
        skeletonAnimation.timeScale = timeScale;
        skeletonAnimation.state.SetAnimation(0, animationName, loop);
    }


    //自定义动画
    public void ChangeAnimatorWhithPlay(float timeScale, bool loop, string animationName, string lateAnimationName, bool lateLoop)
    {
        // The first animation is started through AnimationName; the second is queued on track 0
        // with no delay, to follow it.
        skeletonAnimation.timeScale = timeScale;
        skeletonAnimation.loop = loop;
        skeletonAnimation.AnimationName = animationName;
        skeletonAnimation.state.AddAnimation(0, lateAnimationName, lateLoop, 0);
    }

    private void State_Event(TrackEntry trackEntry, Spine.Event e)
    {
        // Only "DJ" events count, and their payload is compared case-insensitively: "dj" stops
        // walking (and shakes the camera for type 2), while "xz" starts it.
        if (e.Data.Name == "DJ")
        {
            if (e.String.ToLower() == "dj")
            {
                if (type == 2)
                {
                    Camera.main.GetComponent<CameraShack>().isshakeCamera = true;
                }

                ismoving = false;
            }
            else if (e.String.ToLower() == "xz")
            {
                ismoving = true;
            }
        }
    }

    //默认移动
    public void DefaultMoving()
    {
        // Walks left at speed while alive and not stopped. Type 3, once x reaches 0 or less,
        // descends diagonally at 2.5 times speed until y is -2.7; with speed 2, that is (-5,
        // -4.25) units per second.
        if (currenthp > 0 && !stopmove)
        {
            if (type == 3)
            {
                if (transform.position.x <= 0 && !isplay)
                {
                    isplay = true;
                    transform.position += new Vector3(-Time.deltaTime * speed * 2.5f, -Time.deltaTime * speed * 0.85f * 2.5f, 0);
                }
                else if (transform.position.y > -2.7 && isplay)
                {
                    transform.position += new Vector3(-Time.deltaTime * speed * 2.5f, -Time.deltaTime * speed * 0.85f * 2.5f, 0);
                }
                else
                {
                    transform.position += new Vector3(-Time.deltaTime * speed, 0, 0);
                }
            }
            else
            {
                transform.position += new Vector3(-Time.deltaTime * speed, 0, 0);
            }
        }
    }
    //点击移动
    public void ClickMoving()
    {
        // While the player advances, the net x speed is playerspeed - speed: speed 3 against
        // playerspeed 2 moves left 1 unit per second, equal speeds hold in place, and a slower
        // enemy is pushed right. Type 3 also descends until y is -2.6, once x reaches 0 or less.
        if (currenthp > 0 && !stopmove)
        {
            AiGenerate.aiGenerate.isplayer = true;
            if (speed > playerspeed)
            {
                if (type == 3)
                {
                    if (transform.position.x <= 0)
                    {
                        isplay = true;
                    }
                    if (transform.position.y > -2.6 && isplay)
                    {
                        transform.position += new Vector3(-Time.deltaTime * (speed - playerspeed), -Time.deltaTime * speed * 0.85f * 2.5f, 0);
                    }
                    else
                    {
                        transform.position += new Vector3(-Time.deltaTime * (speed - playerspeed), 0, 0);
                    }
                }
                else
                {
                    transform.position += new Vector3(-Time.deltaTime * (speed - playerspeed), 0, 0);
                }
            }
            else if (speed == playerspeed)
            {
                if (type == 3)
                {
                    if (transform.position.x <= 0)
                    {
                        isplay = true;
                    }
                    if (transform.position.y > -2.6 && isplay)
                    {
                        transform.position += new Vector3(0, -Time.deltaTime * speed * 0.85f * 2.5f, 0);
                    }
                    else
                    {
                        transform.position += new Vector3(0, 0, 0);
                    }
                }
                else
                {
                    transform.position += new Vector3(0, 0, 0);
                }
            }
            else if (speed < playerspeed)
            {
                if (type == 3)
                {
                    if (transform.position.x <= 0)
                    {
                        isplay = true;
                    }
                    if (transform.position.y > -2.6 && isplay)
                    {
                        transform.position += new Vector3(Time.deltaTime * (playerspeed - speed), -Time.deltaTime * speed * 0.85f * 2.5f, 0);
                    }
                    else
                    {
                        transform.position += new Vector3(Time.deltaTime * (playerspeed - speed), 0, 0);
                    }
                }
                else
                {
                    transform.position += new Vector3(Time.deltaTime * (playerspeed - speed), 0, 0);
                }
            }
        }
        else if (currenthp <= 0)
        {
            // A dead enemy is carried right at the full playerspeed.
            transform.position += new Vector3(Time.deltaTime * (playerspeed), 0, 0);
        }

        // After stopping in range, this runs once: idle plays, and Yanchi starts its two second
        // wait, during which Update carries the enemy with the scroll.
        if (currenthp > 0 && stopmove && iswalk)
        {
            ChangeAnimator(1, true, "DJ");
            iswalk = false;
            isdaiji = false;
            isyanchi = true;
            StartCoroutine("Yanchi");
        }
    }
}
