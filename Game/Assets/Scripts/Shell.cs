/*
 * Moves a monster projectile along a downward-opening parabola from pointA, and destroys it when
 * play stops or when it hits ground or a wall. On hitting the player it subtracts the monster's
 * Atk from player health. When health reaches zero it logs a level event, stops play and control,
 * and runs the fail screens once the player's current animation completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shell : MonoBehaviour
{
    public int id;
    public float speed;
    public Transform pointA;
    Transform pointB;
    public float a, b, c, moveSpeed;
    private float x;
    public int time = 1;

    void Start()
    {
        // Transform is a reference type, so pointB follows pointA's live position on every step
        // rather than holding a snapshot.
        pointB = pointA;
        c = 0;
        a = -0.2f;
        // With a = -0.2, b = 2.4 and c = 0, the peak is at x = 6 with height 7.2, and the shell is
        // back at launch height at x = 12, that is after 120 fixed steps of 0.1.
        b = 2.4f;
        moveSpeed = 0.1f;
    }

    void FixedUpdate()
    {
        if (UIManager.init.isPlay)
        {
            if (AiGenerate.aiGenerate.isMoving)
            {
                transform.position += new Vector3(Mathf.Abs(ReadMonster.init.Monster[id - 2001].MovingSpeed - GameObject.Find("Player").GetComponent<Player>().speed), 0, 0);
            }
        }
        if (!UIManager.init.isPlay)
        {
            Destroy(gameObject);
        }
        x += moveSpeed;
        float py = a * x * x + b * x + c;
        Vector2 n = pointB.right;
        n.y = 0;
        n = n.normalized;
        float vertex_x = -b / (2 * a);
        float rot = Mathf.Atan2(Mathf.Abs((4 * a * c - b * b) / (4 * a) - py), Mathf.Abs(vertex_x - x)) * 180 / Mathf.PI;
        if (x > vertex_x)
        {
            rot *= -1;
        }
        // x is measured along the negative of pointB's horizontal right axis, so the shell flies
        // opposite to the way pointB faces.
        Vector2 pos = (Vector2)pointB.position - n * x;
        pos.y = pointB.position.y + py;
        this.transform.position = pos;
    }
    //do玩家伤害
    void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.tag == "Player" && UIManager.init.isPlay)
        {

            // Monster rows are indexed by id minus 2001, so id 2001 reads row 0.
            Player.init.playerHealth -= ReadMonster.init.Monster[id - 2001].Atk;
            Destroy(gameObject);
            if (Player.init.playerHealth <= 0)
            {
                Dictionary<string, string> map = new Dictionary<string, string>() { { "Type", id.ToString() } };
                SDKFuc.instance.LogEvent("Level", map);
                Player.init.left = true;
                Player.init.ChangeAnimator(1, false, "shiwang");
                if (Data.init.GetSound() == 1)
                {
                    GameObject.FindWithTag("Player").GetComponent<AudioSource>().clip = AudioHolder.init.deathClip;
                    GameObject.FindWithTag("Player").GetComponent<AudioSource>().Play();
                }
                UIManager.init.isPlay = false;
                UIManager.init.isControl = false;
                Player.init.skeletonAnimation.state.Complete += delegate
                {
                    Player.init.Fail();
                    UIManager.init.Fail(1);
                };
            }
        }
        else if (collision.name.Contains("Ground") || collision.name.Equals("Wall"))
        {

            Destroy(gameObject);
        }
    }
}
