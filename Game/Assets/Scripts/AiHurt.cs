/*
 * Handles what happens when a fired projectile touches a zombie part. On the first trigger contact
 * with a Head, Body or Shield collider, it finds the zombie through ColliderManager and applies
 * damage: weapon strength × the part's multiplier × the player's comboScore. It then sticks the
 * projectile to the part that was hit. isAttack turns true on that first hit, so later contacts
 * are ignored. "Boom" projectiles explode on any part; shield hits either clear the combo with a
 * sound (Needle) or explode.
 */
using Spine;
using UnityEngine;

public class AiHurt : MonoBehaviour
{
    /// <summary>
    /// Copied from the player at hit time.
    /// </summary>
    private double comboScore;
    private float time;

    /// <summary>
    /// Per-part multiplier read from the monster's Head or Body column.
    /// </summary>
    private float aiPosScpre;
    public float armsDamage;
    public double damage;

    public float aihealth1;

    public bool reflex;

    public bool isLeft;

    private System.DateTime nowTime;
    private System.DateTime lastTime;
    private bool a = false;
    public GameObject[] effect;
    /// <summary>
    /// Set on the first hit so the projectile damages at most once.
    /// </summary>
    public bool isAttack;

    /// <summary>
    /// Text color and size passed to SpawnDamgeText, chosen by the part that was hit.
    /// </summary>
    string color;
    int fontSize;

    int killCount;

    Player player;
    CameraShack cameraShack;
    GameObject weaponObj;

    void Start()
    {
        player = FindObjectOfType<Player>();
        armsDamage = (int)ReadProp.init.Prop[UIManager.init.currentWeapon].EffectNum;
        if (Data.init.GetIsUpgrade(ReadProp.init.Prop[UIManager.init.currentWeapon].ID))
        {
            // Upgraded damage is EffectNum (cut to int) plus EffectParameter × (first upgrade
            // value − 1); for example 10 + 2 × (3 − 1) = 14.
            armsDamage += float.Parse((ReadProp.init.Prop[UIManager.init.currentWeapon].EffectParameter * (Data.init.GetUpgradeInfo(ReadProp.init.Prop[UIManager.init.currentWeapon].ID)[0] - 1)).ToString());
        }
        cameraShack = Camera.main.GetComponent<CameraShack>();
        weaponObj = GameObject.Find("WeaponOBJ");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Projectiles whose name contains "Ball" never take part in these hits.
        if (isAttack || gameObject.name.Contains("Ball"))
        {
            return;
        }

        // A "Boom" explodes on head, body or shield alike and deals no damage through this script.
        if (gameObject.name.Contains("Boom") && UIManager.init.isPlay) //ä¸ç«ç¬ç¹æ®å¤çæ°ç¨æ¥å°ç¯ç»æåæ¨¡å
        {
            if (collision.CompareTag("Head") || collision.CompareTag("Body") || collision.CompareTag("Shield"))
            {
                isAttack = true;
                Zombie zombie = ColliderManager.Instance.LocatZombie(collision.GetComponent<PolygonCollider2D>());
                Bomb(zombie, collision);
                return;
            }
        }

        // A head hit of 10 × 2 × 1.5 takes 30 hp. The number shown is jittered by ±2%, but the
        // applied damage is not. Only head hits call WeakHitTick.
        if (collision.CompareTag("Head") && UIManager.init.isPlay)
        {
            Zombie zombie = ColliderManager.Instance.LocatZombie(collision.GetComponent<PolygonCollider2D>());
            if (zombie != null && zombie.currenthp > 0)
            {
                isAttack = true;
                aiPosScpre = ReadMonster.init.Monster[zombie.id - 2001].Head;
                comboScore = player.comboScore;
                damage = armsDamage * aiPosScpre * comboScore;
                zombie.currenthp -= (float)damage;
                color = "#FF0000";
                fontSize = 6;
                CurrentLevel.init.WeakHitTick();
                Attacked(collision, zombie, damage * UnityEngine.Random.Range(0.98f, 1.02f));
                if (zombie.currenthp <= 0)
                {
                    zombie.Hurt();
                    killCount++;
                }
            }
        }
        else if (collision.CompareTag("Body") && UIManager.init.isPlay)
        {
            // Same formula as a head hit, using the Body multiplier, shown in smaller orange text.
            Zombie zombie = ColliderManager.Instance.LocatZombie(collision.GetComponent<PolygonCollider2D>());
            if (zombie.currenthp > 0)
            {
                isAttack = true;
                aiPosScpre = ReadMonster.init.Monster[zombie.id - 2001].Body;
                comboScore = player.comboScore;
                damage = armsDamage * aiPosScpre * comboScore;
                zombie.currenthp -= (float)damage;
                color = "#C45300";
                fontSize = 5;
                Attacked(collision, zombie, damage * UnityEngine.Random.Range(0.98f, 1.02f));
                if (zombie.currenthp <= 0)
                {
                    zombie.Hurt();
                    killCount++;
                }
            }
        }
        else if (collision.CompareTag("Shield") && UIManager.init.isPlay)
        {
            // Shield hits deal no damage; both paths end with the player's combo cleared.
            isAttack = true;
            reflex = true;
            Zombie zombie = ColliderManager.Instance.LocatZombie(collision.GetComponent<PolygonCollider2D>());
            // A Needle plays its sound, or is muted when the sound setting is 0, and returns
            // without exploding or being destroyed.
            if (gameObject.name.Contains("Needle"))
            {
                Player.init.Clear();
                var audio = gameObject.GetComponent<AudioSource>();

                if (Data.init.GetSound() == 0)
                {
                    audio.mute = true;
                }
                else
                {
                    audio.Play();
                }

                damage = 0;
                return;
            }
            Bomb(zombie, collision);
            player.Clear();
        }
    }

    /// <summary>
    /// Spawns a pooled effect 0.36 units ahead, which returns to the pool after 1 s. It then
    /// freezes the projectile, parents it to the hit collider and disables its Weapon.
    /// </summary>
    private void Bomb(Zombie zombie, Collider2D collision)
    {
        //å»ºè®®å¤é ç¨å¯¹è±¡æ± ä¼å
        GameObject effectObj = ObjectPool.Instance.PrvideObj(effect[0], new Vector2(transform.position.x + 0.36f, transform.position.y), transform.rotation);

        if (Data.init.GetSound() == 0)
        {
            effectObj.GetComponent<AudioSource>().mute = true;
        }

        effectObj.transform.SetParent(transform);
        GetComponent<FrameAniamtion>().Play();
        ObjectPool.Instance.RecicleObj(effectObj, 1f);
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        gameObject.transform.SetParent(collision.gameObject.transform);
        gameObject.GetComponent<Weapon>().enabled = false;

        // For Rocket and Boom, the effect is reparented to WeaponOBJ before the projectile is
        // destroyed, so the effect outlives it; they also trigger the rocket camera shake. Other
        // projectiles stay stuck for 10 s.
        if (gameObject.name.Contains("Rocket") || gameObject.name.Contains("Boom"))
        {
            effectObj.transform.SetParent(weaponObj.transform);
            cameraShack.isshakeCamera = true;
            cameraShack.isRocket = true;
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject, 10f);
        }
    }

    /// <summary>
    /// Applies the shared after-hit work: the combo rises unless this is a Boom, the projectile
    /// sticks to the collider, and the damage text appears. It also starts the zombie's "Progress"
    /// and "Dongjie" coroutines and records a hit.
    /// </summary>
    private void Attacked(Collider2D collision, Zombie zombie, double damage)
    {

        if (!gameObject.name.Contains("Boom"))
        {
            player.SetCombo();
        }
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.SetParent(collision.transform);

        UIManager.init.SpawnDamgeText(gameObject.transform.position, damage, color, fontSize);
        zombie.StartCoroutine("Progress");
        zombie.StartCoroutine("Dongjie");

        //å»ºè®®å¤é ç¨å¯¹è±¡æ± ä¼å
        GameObject effectObj = ObjectPool.Instance.PrvideObj(effect[0], new Vector2(transform.position.x + 0.36f, transform.position.y), transform.rotation);
        CurrentLevel.init.HitTick();

        if (Data.init.GetSound() == 0)
        {
            effectObj.GetComponent<AudioSource>().mute = true;
        }

        effectObj.transform.SetParent(transform);
        GetComponent<FrameAniamtion>().Play();
        ObjectPool.Instance.RecicleObj(effectObj, 1f);
        gameObject.GetComponent<Weapon>().enabled = false;

        // On a kill, every AiHurt projectile stuck under the zombie, this one included, is
        // destroyed after 0.8 s.
        if (zombie.currenthp <= 0)
        {
            AiHurt[] aihurt = zombie.GetComponentsInChildren<AiHurt>();
            if (aihurt.Length != 0)
            {
                for (int i = 0; i < aihurt.Length; i++)
                {
                    Destroy(aihurt[i].gameObject, 0.8f);
                }
            }
        }

        if (gameObject.name.Contains("Rocket") || gameObject.name.Contains("Boom"))
        {
            effectObj.transform.SetParent(weaponObj.transform);
            cameraShack.isshakeCamera = true;
            cameraShack.isRocket = true;
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject, 10f);
        }
    }

    private void Aihurt()
    {
        aiPosScpre = 2;
    }

    private void Aibody()
    {
        aiPosScpre = 1;
    }
}
