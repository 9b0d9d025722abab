/*
 * Shows the review panel at levels 15, 30, 45 and so on, unless item 1006, 1010 or 1014 is
 * upgraded or the is_commont preference is non-zero; Sure also calls the SDK's Comment after
 * hiding it.
 */
using UnityEngine;

public class Commont : MonoBehaviour
{
    public static Commont _Commont;

    //五星评论窗口
    public GameObject Commont_plane;
    public void Start()
    {
        _Commont = this;
    }

    //未升级指定武器且关卡达到15的倍数时弹出评论窗口
    public void Is_OpenCommontWin()
    {
        if (Data.init == null)
        {
            return;
        }
        if (Data.init.GetIsUpgrade(1006) || Data.init.GetIsUpgrade(1010) || Data.init.GetIsUpgrade(1014))
        {
            return;
        }
        if (PlayerPrefs.GetInt("is_commont") == 0)
        {
            int CurrentLevel = Data.init.GetCurrentLevel();
            // Level 0 also passes the modulo test below, so this guard keeps it out.
            if (CurrentLevel < 15)
            {
                return;
            }

            if (CurrentLevel % 15 == 0)
            {
                Commont_plane.SetActive(true);
            }
        }
    }

    //返回按钮
    public void Back()
    {
        Commont_plane.SetActive(false);
    }

    //去五星
    public void Sure()
    {
        Commont_plane.SetActive(false);
        SDKFuc.instance.Comment();
    }
}
