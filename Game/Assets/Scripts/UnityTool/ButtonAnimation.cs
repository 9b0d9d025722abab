/*
 * Plays a press animation on a UI element and then runs its button actions. Click invokes early
 * and starts a scale dip-and-rebound of the RectTransform: the scale first shrinks to the midpoint
 * between animationRange and 1, then grows back. When the dip ends, the scale resets to 1, openUI
 * objects are activated, closeUI objects are deactivated, and late is invoked, in that order. With
 * pause false, the Scale coroutine runs the steps on 0.01 s scaled waits. With pause true, Click
 * arms play and Update runs the same steps in unscaled time, using the fields scaleU, maxSU and
 * time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace UnityTool
{
    /// <summary>
    /// 按钮专用动画脚本
    /// </summary>
    [AddComponentMenu("UI/ButtonAnimation")]
    public class ButtonAnimation : MonoBehaviour
    {
        /// <summary>
        /// Scale change per step. Steps come every 0.01 s, so the animation lasts about (1 -
        /// animationRange) / speed steps.
        /// </summary>
        [Header("动画速度")]
        [Range(0, 1)]
        public float speed = 0.01f;

        /// <summary>
        /// Lower bound of the step counter. The visible scale never drops below the midpoint
        /// (animationRange + 1) / 2.
        /// </summary>
        [Header("动画幅度")]
        [Range(0, 1)]
        public float animationRange = 0.9f;

        /// <summary>
        /// 事件入口
        /// </summary>
        public UnityEvent early;

        /// <summary>
        /// 事件返回
        /// </summary>
        public UnityEvent late;

        /// <summary>
        /// 打开的UI
        /// </summary>
        public GameObject[] openUI;

        /// <summary>
        /// 关闭的UI
        /// </summary>
        public GameObject[] closeUI;

        [Header("游戏暂停时播放")]
        public bool pause = false;

        /// <summary>
        /// Set by Click when pause is true and cleared once the finishing actions have run. Update
        /// only animates while it is true.
        /// </summary>
        private bool play;

        /// <summary>
        /// Unscaled seconds gathered since the last step in the Update path.
        /// </summary>
        private float time;

        /// <summary>
        /// scaleU and maxSU are the Update-path copies of the locals scale and maxS in Scale.
        /// </summary>
        private float scaleU;

        private float maxSU;

        /// <summary>
        /// Click调用，动画开始结束自行调用
        /// </summary>
        public void Click()
        {
            if (pause == false)
            {
                StartCoroutine(Scale());
            }
            else
            {
                if (early != null)
                {
                    early.Invoke();
                }
                scaleU = 1;
                // Midpoint where shrinking turns into growing. For example, animationRange 0.9
                // gives 0.95.
                maxSU = animationRange + (1 - animationRange) / 2;
                play = true;
            }
        }
        private void Update()
        {
            if (pause == true && play == true)
            {
                if (scaleU >= animationRange)
                {
                    // This gates steps to at most one per 0.01 unscaled seconds, so the animation
                    // matches the coroutine's pacing.
                    if (time >= 0.01f)
                    {
                        if (scaleU >= animationRange + (1 - animationRange) / 2)
                        {
                            GetComponent<RectTransform>().localScale = new Vector2(scaleU, scaleU);
                        }
                        else
                        {
                            GetComponent<RectTransform>().localScale = new Vector2(maxSU, maxSU);
                            maxSU += speed;
                        }
                        scaleU -= speed;
                        time = 0;
                    }
                    else
                    {
                        time += Time.unscaledDeltaTime;
                    }
                }
                else
                {
                    // The scale is forced back to exactly 1 because the last growth step can stop
                    // below it.
                    GetComponent<RectTransform>().localScale = new Vector2(1, 1);
                    for (int a = 0; a < openUI.Length; a++)
                    {
                        openUI[a].SetActive(true);
                    }
                    for (int a = 0; a < closeUI.Length; a++)
                    {
                        closeUI[a].SetActive(false);
                    }
                    if (late != null)
                    {
                        late.Invoke();
                    }
                    play = false;
                }
            }
        }

        private IEnumerator Scale()
        {
            if (early != null)
            {
                early.Invoke();
            }
            float scale = 1f;
            float maxS = animationRange + (1 - animationRange) / 2;
            // Trace with animationRange 0.9 and speed 0.01. Scale steps through about 1.00 to
            // 0.95, and the element shrinks by those values. For scale about 0.94 to 0.90, the
            // element shows maxS at 0.95, 0.96 and so on up to 0.99. Scale 0.89 then ends the
            // loop. Float drift can shift a boundary step.
            while (scale >= animationRange)
            {
                if (scale >= animationRange + (1 - animationRange) / 2)
                {
                    GetComponent<RectTransform>().localScale = new Vector2(scale, scale);
                }
                else
                {
                    GetComponent<RectTransform>().localScale = new Vector2(maxS, maxS);
                    maxS += speed;
                }
                scale -= speed;
                yield return new WaitForSeconds(0.01f);
            }
            // The finishing steps here mirror Update's else branch and must keep the same order.
            GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            for (int a = 0; a < openUI.Length; a++)
            {
                openUI[a].SetActive(true);
            }
            for (int a = 0; a < closeUI.Length; a++)
            {
                closeUI[a].SetActive(false);
            }
            if (late != null)
            {
                late.Invoke();
            }
        }
    }
}
