/*
 * Fades this object's Image out while isPlay is set, taking 0.05 off alpha each time at least 0.01
 * s of unscaled time has passed. Unscaled time lets it run even when Time.timeScale is 0. From
 * alpha 1 that takes 20 steps, after which isPlay clears itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    public bool isPlay;
    private float time;

    void Update()
    {
        if (isPlay)
        {
            if (transform.GetComponent<Image>().color.a > 0)
            {
                Color c = transform.GetComponent<Image>().color;
                if (time >= 0.01f)
                {
                    time = 0;
                    c = transform.GetComponent<Image>().color;
                    c.a -= 0.05f;
                    transform.GetComponent<Image>().color = c;
                }
                else
                {
                    time += Time.unscaledDeltaTime;
                }
            }
            else
            {
                isPlay = false;
            }
        }
    }
}
