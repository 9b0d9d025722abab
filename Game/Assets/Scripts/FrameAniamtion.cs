/*
 * Plays a frame-by-frame animation by assigning the entries of bg, one after another, to this
 * object's Image or, when sprite is true, its SpriteRenderer. There are two drivers. When pause is
 * false, a coroutine started by OnEnable or Play steps through the frames, waiting in scaled time.
 * When pause is true, Update steps every frame using unscaled time and keeps its position in
 * frameIndex and timeCache. In both, clockwise true plays the array from last to first, and loop
 * decides whether playback wraps around or stops on the final frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 逐帧动画
/// </summary>
[AddComponentMenu("UI/FrameAniamtion")]
public class FrameAniamtion : MonoBehaviour
{
    /// <summary>
    /// Frames in play order. Index 0 is shown first unless clockwise is true, in which case the
    /// last entry is shown first.
    /// </summary>
    public Sprite[] bg;

    /// <summary>
    /// Seconds each frame stays on screen. The coroutine waits this long in scaled time, while the
    /// Update path counts unscaled time against it.
    /// </summary>
    public float time;

    [Header("自动播放")]
    public bool autoPlay = true;

    [Header("循环播放")]
    public bool loop = true;

    [Header("逆时针")]
    public bool clockwise = false;

    [Header("游戏暂停时播放")]
    public bool pause = false;

    [Header("精灵")]
    public bool sprite = false;

    /// <summary>
    /// Only the Update path reads or writes these two fields. They carry the current frame and the
    /// elapsed time from one frame to the next.
    /// </summary>
    private int frameIndex;
    private float timeCache = 0;

    private void OnEnable()
    {
        // Only the coroutine path auto-starts here. A component with pause true is animated by
        // Update alone, so nothing is started for it.
        if (pause == false && autoPlay == true)
        {
            StartCoroutine("ChangeBG");
        }
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        // Play only starts the coroutine when autoPlay is false, because with autoPlay true
        // OnEnable has already started it. It does nothing while pause is true.
        if (pause == false && autoPlay == false)
        {
            StartCoroutine("ChangeBG");
        }
    }

    /// <summary>
    /// Example for clockwise with time 0.1, starting at frameIndex 0. Each frame redraws bg[0].
    /// While timeCache is below 0.1, the ++ and the following -- cancel out. Once it reaches 0.1,
    /// only the -- runs, which sets the index to -1, and the next frame wraps it to bg.Length - 1.
    /// </summary>
    private void Update()
    {
        //游戏暂停时播放
        if (pause == true)
        {
            if (clockwise == true)
            {
                // An index of -1 means the first frame has just finished. Without loop, every
                // later Update returns here, so bg[0] stays on screen.
                if (frameIndex < 0)
                {
                    if (loop != true)
                    {
                        return;
                    }
                    frameIndex = bg.Length - 1;
                }
                if (sprite == false)
                {
                    GetComponent<Image>().sprite = bg[frameIndex];
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = bg[frameIndex];
                }
                timeCache += Time.unscaledDeltaTime;
                if (timeCache >= time)
                {
                    timeCache = 0;
                }
                else
                {
                    // This cancels the decrement below, so the index only moves on frames where
                    // time ran out.
                    frameIndex++;
                }
                frameIndex--;
            }
            else
            {
                // The index reaches bg.Length right after the last frame's time runs out. Looping
                // restarts at 0; otherwise the last frame stays shown.
                if (frameIndex == bg.Length)
                {
                    if (loop != true)
                    {
                        return;
                    }
                    frameIndex = 0;
                }
                if (sprite == false)
                {
                    GetComponent<Image>().sprite = bg[frameIndex];
                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = bg[frameIndex];
                }
                timeCache += Time.unscaledDeltaTime;
                if (timeCache >= time)
                {
                    timeCache = 0;
                }
                else
                {
                    frameIndex--;
                }
                frameIndex++;
            }
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so with a time scale of 0 this coroutine stalls. That is
    /// the case the Update path handles with unscaled time. When loop is false, the coroutine ends
    /// after one pass and leaves the final frame visible.
    /// </summary>
    private IEnumerator ChangeBG()
    {
        if (clockwise == true)
        {
            while (true)
            {
                for (int i = bg.Length - 1; i >= 0; i--)
                {
                    if (sprite == false)
                    {
                        GetComponent<Image>().sprite = bg[i];
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().sprite = bg[i];
                    }
                    yield return new WaitForSeconds(time);
                }
                if (loop != true)
                {
                    yield break;
                }
            }
        }
        else
        {
            while (true)
            {
                for (int i = 0; i < bg.Length; i++)
                {
                    if (sprite == false)
                    {
                        GetComponent<Image>().sprite = bg[i];
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().sprite = bg[i];
                    }
                    yield return new WaitForSeconds(time);
                }
                if (loop != true)
                {
                    yield break;
                }
            }
        }
    }

    public void Stop()
    {
        // Stop only halts the coroutine path. With pause true, Update keeps animating.
        StopAllCoroutines();
    }
}
