/*
 * Moves a thrown weapon along a launch arc each physics step and decides what happens when it
 * lands. FixedUpdate rebuilds the launch velocity from rotation and a*power, then places the
 * object at startPos plus the arc offset for the parameter x, which it advances every step. Type 1
 * ignores gravity and flies in a straight line. Once AiHurt reports reflex, the arc is dropped and
 * the Rigidbody2D carries the object. OnTriggerEnter2D only flags ground contact, and the next
 * FixedUpdate acts on it; a Wall hit is handled at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Transform weaponTs;
    private Vector2 startPos;
    private float x;
    public int type;
    public float rotation;
    //速度
    public Vector2 velocity;
    public float a;
    public float power;
    private bool isCollision;
    private Vector2 lastPos;
    private bool reflex;
    private bool run;
    private float time;
    // Start is called before the first frame update
    void Start()
    {
        var dic = new Dictionary<string, string>();
        // The logged ID comes from the prop table row of the weapon currently selected in
        // UIManager.
        dic.Add("Use", ReadProp.init.Prop[UIManager.init.currentWeapon].ID.ToString());
        SDKFuc.instance.LogEvent("Weapon",dic);
        weaponTs = ParabolaRay.init.transform;
        // The arc is measured from the ParabolaRay object's position captured here once, not from
        // this object's spawn point.
        startPos = weaponTs.transform.position;
    }

    private void FixedUpdate()
    {
        if (type==1)
        {
            // Type 1 overwrites a on every step, so any value set from outside has no effect for
            // it.
            a = 10;
        }
        
        var speed = a * power;
        float velocityX = speed * Mathf.Cos(rotation * Mathf.Deg2Rad);
        float velocityY = speed * Mathf.Sin(rotation * Mathf.Deg2Rad);
        velocity = new Vector2(velocityX, velocityY);
        float offsetX = velocityX * x;
        // This is the projectile formula y = vy*t - g*t²/2 with x as t: speed 10, rotation 90 and
        // x 0.5 give 5 - 9.81*0.25/2 ≈ 3.77.
        float offsetY = velocityY * x - Physics2D.gravity.magnitude*x*x/2;
        if (type == 1)
        {
            offsetY = velocityY * x;
        }
        Vector2 nextPos = new Vector2(startPos.x+offsetX,startPos.y+offsetY);
        // While reflex is set, the position is no longer driven by the arc. The sprite turns to
        // face the rigidbody's actual velocity.
        if (gameObject.GetComponent<AiHurt>().reflex )
        {
            float angle = Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) *
                          180 / Mathf.PI;
            transform.rotation = Quaternion.Euler(0,0,angle);
            // run makes the bounce-back push happen only once; after that, physics alone moves the
            // object. The push reverses the launch velocity at 30%, not the current arc velocity.
            if( !run)
            {
                run = true;
                GetComponent<Rigidbody2D>().velocity = -velocity*0.3f;
            }
        }
        else
        {
            transform.position = nextPos;
            if (type !=1 &&  !gameObject.name.Contains("Boom"))
            {
                // The vertical term vy - g*x is the slope of the arc, so the sprite points along
                // its direction of travel.
                float angle = Mathf.Atan2(velocityY - Physics2D.gravity.magnitude*x, velocity.x) * 180 / Mathf.PI;
                transform.rotation = Quaternion.Euler(0,0,angle);
            }
            // x advances by the selected weapon's MotionSpeed divided by 100 on each fixed step,
            // so that value sets how fast the arc is traversed.
            x += ReadProp.init.Prop[UIManager.init.currentWeapon].MotionSpeed /100;
        }
        //碰撞地面
        if (isCollision)
        {
            // When AiHurt's isAttack is false, a landing weapon other than Boom or Ball clears the
            // player and resets the combo view.
            if (!gameObject.GetComponent<AiHurt>().isAttack && !gameObject.name.Contains("Boom")&& !gameObject.name.Contains("Ball") )
            {
                Player.init.Clear();
                UIManager.init.ChangeComboView(1,0);
            }

            if (gameObject.name.Contains("Boom")|| gameObject.name.Contains("Ball") 
                || gameObject.name.Contains("Rocket"))
            {
                // Explosive kinds spawn their first AiHurt effect 0.18 units to the right of the
                // weapon.
                var boomObj = Instantiate(gameObject.GetComponent<AiHurt>().effect[0], 
                    new Vector2(gameObject.transform.position.x+0.18f,gameObject.transform.position.y),gameObject.transform.rotation);
                if (gameObject.name.Contains("Boom"))
                {
                    Camera.main.GetComponent<CameraShack>().isshakeCamera = true;
                    Camera.main.GetComponent<CameraShack>().isBoom = true;
                    
                }

                if (gameObject.name.Contains("Rocket"))
                {
                    Camera.main.GetComponent<CameraShack>().isshakeCamera = true;
                    Camera.main.GetComponent<CameraShack>().isRocket = true;
                }
                boomObj.transform.SetParent(gameObject.transform);
                GetComponent<FrameAniamtion>().Play();
                // The effect is moved under WeaponOBJ before Destroy, so it is not destroyed
                // together with this object.
                boomObj.transform.SetParent(GameObject.Find("WeaponOBJ").transform);
                Destroy(gameObject);
            }
            else
            {
                
                    // Other weapons freeze in place and disappear after one second; removing this
                    // component stops further arc steps meanwhile.
                    gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                Destroy(gameObject,1);
                    Destroy(gameObject.GetComponent<Weapon>());
            }
           
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        // Ground is matched by substring, Wall only by exact name.
        if (collision.name.Contains("Ground"))
        {
            isCollision = true;
        }
        
        else if (collision.name.Equals("Wall"))
        {
            // Unlike a ground landing, a Boom weapon that hits the wall can still reset the combo
            // here.
            if (!gameObject.GetComponent<AiHurt>().isAttack && !gameObject.name.Contains("Ball")  )
            {
                Player.init.Clear();
                UIManager.init.ChangeComboView(1,0);
            }
            Destroy(gameObject);
        }
    }
    private void OnDestroy()
    {
    }

}
