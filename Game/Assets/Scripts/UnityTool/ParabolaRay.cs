/*
 * Draws an aiming trajectory while the left mouse button is held and fires on release. Each frame,
 * Update turns the two screen points into coefficients: the drag direction sets the weapon angle
 * and b, and the drag length sets a. It then places the dot objects created in Start along y =
 * a·x² + b·x + c, measured from this transform. Cast ray-tests each segment between consecutive
 * points and stops at the first hit. On a hit, SetLine redraws the LineRenderer up to the hit
 * point. GetGroundPoint separately moves hits to the first sampled point at world y ≤ -3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityTool
{
    /// <summary>
    /// 抛物线
    /// </summary>
    public class ParabolaRay : MonoBehaviour
    {
        /// <summary>
        /// Horizontal distance between consecutive dots, so dot i sits at x = i * space.
        /// </summary>
        public float space = 5;

        public float test;
        //武器
        public GameObject weapon;

        //射击
        public GameObject shot;

        //点A
        public GameObject aa;

        //点B
        public GameObject bb;

        //落点
        public GameObject hits;

        //抛物线点父物体
        public GameObject parabolaRayDot;

        //二次项系数a
        public float a;

        //常数项c
        public float c;

        //因子I
        float k;

        //一次项系数b
        public float b;

        //线条
        public LineRenderer line;

        //点的数量
        public int density;

        //球体
        public GameObject sphere;

        //上一个点
        Vector2 prevPoint;

        //存放所有点
        List<GameObject> points = new List<GameObject>();

        /// <summary>
        /// Set in Start, so it refers to the ParabolaRay whose Start ran last.
        /// </summary>
        public static ParabolaRay init = null;

        private void Start()
        {
            init = this;
            for (int dot = 0; dot < density; dot++)
            {
                // One dot per density, all under parabolaRayDot, so showing or hiding that parent
                // toggles the whole trajectory.
                points.Add(Instantiate(sphere, parabolaRayDot.transform));
            }
            //line点的数量
            line.positionCount = density + 1;//number of points
                                             //初始设置上一个给子位置为自己的起始点的位置
            prevPoint = transform.position;
            // Hidden until the next press.
            parabolaRayDot.SetActive(false);
        }

        //屏幕点击第一个点
        Vector2 first;

        //屏幕点击第二个点
        Vector2 second;

        private void Update()
        {
            //鼠标左键按下
            if (Input.GetMouseButtonDown(0))
            {
                parabolaRayDot.SetActive(true);
                //获取点击屏幕的第一个点
                first = Input.mousePosition;
                //转换为世界坐标
                aa.transform.position = Camera.main.ScreenToWorldPoint(first);
                //找到带调整角色，让其开始调整状态
                GameObject.FindWithTag("Player").GetComponent<Animator>().SetBool("isTarget", true);
            }
            //鼠标持续按下
            if (Input.GetMouseButton(0))
            {
                //记录点击屏幕的第二个点
                second = Input.mousePosition;
                //转换为世界坐标
                bb.transform.position = Camera.main.ScreenToWorldPoint(second);
                //停止协程，重新开启协程GetGroundPoint得到坠落的落脚点
                StopCoroutine("GetGroundPoint");//缓存重新计算坠落点
                // StopCoroutine by name only stops coroutines that were started by name, so both
                // calls use the string form. Restarting every held frame recomputes the landing
                // point for the current a and b.
                StartCoroutine("GetGroundPoint");
            }

            //结束按下
            if (Input.GetMouseButtonUp(0))
            {
                //取消调整状态
                GameObject.FindWithTag("Player").GetComponent<Animator>().SetBool("isTarget", false);
                //发射子弹
                Instantiate(shot, weapon.transform.position, weapon.transform.rotation, GameObject.Find("WeaponOBJ").transform);
                // After release, first and second are zero. The angle below then evaluates to
                // atan2(0,0) = 0, which resets the weapon rotation and b to 0.
                parabolaRayDot.SetActive(false);
                //屏幕点击的两个的位置归零等待下次点击设置
                first = Vector2.zero;
                second = Vector2.zero;
            }

            //计算抛物线
            float tempangle = Mathf.Atan2(first.y - second.y, first.x - second.x) * 180 / Mathf.PI;//tanU=y/x

            //瞄准角度不能超过这个范围
            if (tempangle <= 85 && tempangle >= -5)
            {
                weapon.transform.rotation = Quaternion.Euler(0, 0, tempangle);
                // Example: pressing at (500,300) and dragging to (400,200) gives an angle of 45°.
                // The weapon turns to 45° and b becomes 45 / test. Angles outside -5..85 keep the
                // previous rotation and b.
                b = tempangle / test;
            }
            //获得现在的距离，除100是调整打的时候的力度
            a = -Vector2.Distance(first, second) / 100;

            // a = d/100 - 2 for a drag of d pixels, clamped to [-2, -0.02]. For example, d = 150
            // gives -0.5. Longer drags flatten the curve, and from 198 pixels on it stays at
            // -0.02.
            a = -2 - a;
            if (a > -0.02)
            {
                a = -0.02f;
            }
            else if (a < -2)
            {
                a = -2;
            }
            Vector2 tempVec = transform.right;
            tempVec.y = 0;
            k = transform.position.y / tempVec.magnitude;
            bool _end = false;
            prevPoint = transform.position;//每帧射线从起始点开始
            for (int i = 0; i < density; i++)
            {
                var currentPoint = GetPosition(i * space);
                points[i].transform.position = currentPoint;
                // Only the back half fades. For example, with density 20, dot 10 gets alpha 0.5
                // and dot 19 gets 0.05. Dots in the front half keep their existing alpha.
                if (i >= density / 2) //粒子变透明
                {
                    Color tempColor = points[i].GetComponent<SpriteRenderer>().color;
                    tempColor.a = 1 - i * (1f / density);
                    points[i].GetComponent<SpriteRenderer>().color = tempColor;
                }
                _end = Cast(currentPoint);//射线
                if (_end)
                {
                    // Dots after the hit are not moved this frame, so they keep last frame's
                    // positions.
                    break;
                }
            }
        }

        /// <summary>
        /// 获取落脚点
        /// </summary>
        private IEnumerator GetGroundPoint()
        {
            //计算前300个点是否碰撞
            for (int x = 0; x < 300; x++)
            {
                // The step here is 1, not space, so up to x = 299 is tested. The landing is placed
                // before the single yield, so the work finishes synchronously inside
                // StartCoroutine.
                var p = GetPosition(x);//x
                if (p.y <= -3)//计算y<=-3的点是不是碰撞
                {
                    //落点放置在这一点
                    hits.transform.position = p;
                    //等待下一帧
                    yield return null;
                    break;
                }
            }
        }

        /// <summary>
        /// 根据已给x值求出抛物线上对应的点
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private Vector2 GetPosition(float x)
        {
            // The curve is relative to this transform. For example, a = -0.5, b = 1 and c = 0 at x
            // = 2 give an offset of 0, which is level with the start.
            var y = a * x * x + b * x + c; //求出点的y值
            // The horizontal direction is transform.right flattened to the x axis and normalized,
            // so x runs left or right depending on the object's facing.
            Vector2 vec = transform.right;
            vec.y = 0;
            vec = vec.normalized;
            var pos = (Vector2)transform.position + vec * x;  //通过初始位置+两个方向的单位向量，得到点在屏幕上的位置
            pos.y = transform.position.y + y;  //通过初始位置+屏幕方向的单位向量，得到点在现实中的位置模型
            return pos;
        }

        /// <summary>
        /// 射线求出时间点在墙壁上
        /// </summary>
        private bool Cast(Vector2 currentPoint)
        {
            var vec = currentPoint - prevPoint;
            RaycastHit hit;
            // Physics.Raycast is the 3D query. The Vector2 points are widened with z = 0, so only
            // 3D colliders are hit.
            if (Physics.Raycast(prevPoint, vec.normalized, out hit, vec.magnitude))
            {
                SetLine(hit.point); //根据墙壁碰撞到的点与初始点的位置计算出线条的点的值
                prevPoint = transform.position;  //射线结束后初始位置赋给上一个点的位置
                return true;
            }
            prevPoint = currentPoint;//保存上一个点的位置
            return false;
        }

        /// <summary>
        /// 根据初始位置和碰撞到的点的位置计算得到线条间距
        /// </summary>
        private void SetLine(Vector2 endPos)
        {
            // Example: a hit 10 units away with density 20 gives spacing 0.5. Line points go at x
            // = 0, 0.5, …, 9.5, and the last slot, index density, is the exact hit.
            var px = Mathf.Abs(endPos.x - transform.position.x) / density;
            for (int i = 0; i < density; i++)
            {
                line.SetPosition(i, GetPosition(i * px));  //x(i)=距离/线条顶点数
            }
            line.SetPosition(density, endPos);
            // This moves the object referenced by sphere, the same one Start cloned for the dots,
            // onto the hit point.
            sphere.transform.position = endPos;
        }
    }
}
