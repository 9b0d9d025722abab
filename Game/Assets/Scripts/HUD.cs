/*
 * Pools on-screen HUD bars keyed by integer id, cloning the first child of this object as the
 * template and reusing hidden instances from a stack. RegisterHUD hands out a bar per id and
 * returns the existing one on a repeated id. SetHUDPos, SetHUDValue and GetHudValue read or write
 * a registered bar, and RecicleHUD and RecicleAll deactivate bars and push them back for reuse.
 * The fill value lives on the Image of each bar's first child. Instence is set in Awake but the
 * pools are created in Start, so registration must wait until Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class HUD : MonoBehaviour
{
    public static HUD Instence;
    GameObject HudObj;
    /// <summary>
    /// u_pool holds the active bars by id, and a_pool holds deactivated bars ready to be handed out
    /// again.
    /// </summary>
    Dictionary<int, GameObject> u_pool;
    Stack<GameObject> a_pool;

    private void Awake()
    {
        Instence = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        HudObj = transform.GetChild(0).gameObject;
        u_pool = new Dictionary<int, GameObject>();
        a_pool = new Stack<GameObject>();
    }

    public GameObject RegisterHUD(int id, float value = 1f)
    {
        GameObject obj = null;
        u_pool.TryGetValue(id, out obj);
        if (null != obj)
        {
            return obj;
        }
        if (a_pool.Count != 0)
        {
            obj = a_pool.Pop();
            obj.SetActive(true);
        }
        else
        {
            obj = Instantiate(HudObj);
            obj.SetActive(true);
            obj.transform.SetParent(transform);
        }
        obj.transform.GetChild(0).GetComponent<Image>().fillAmount = value;
        // Parks a new or reused bar far off screen until SetHUDPos places it.
        obj.transform.position = new Vector3(10000, 10000, 0);
        // Add cannot meet a duplicate id here, because an id that is already registered returned
        // early above.
        u_pool.Add(id, obj);
        return obj;
    }

    public void SetHUDPos(int id, Vector3 pos)
    {
        GameObject obj = null;
        u_pool.TryGetValue(id, out obj);
        if (null == obj)
        {
            return;
        }
        obj.transform.position = pos;
    }

    public void SetHUDValue(int id, float value)
    {
        GameObject obj = null;
        u_pool.TryGetValue(id, out obj);
        if (null == obj)
        {
            return;
        }
        obj.transform.GetChild(0).GetComponent<Image>().fillAmount = value;
    }

    public float GetHudValue(int id)
    {
        GameObject obj = null;
        u_pool.TryGetValue(id, out obj);
        if (null == obj)
        {
            return 0;
        }
        return obj.transform.GetChild(0).GetComponent<Image>().fillAmount;
    }

    public void RecicleHUD(int id)
    {
        GameObject obj = null;
        u_pool.TryGetValue(id, out obj);
        if (null == obj)
        {
            return;
        }
        obj.SetActive(false);
        a_pool.Push(obj);
        u_pool.Remove(id);
    }

    public void RecicleAll()
    {
        GameObject obj = null;
        foreach (KeyValuePair<int, GameObject> Temp in u_pool)
        {
            obj = Temp.Value;
            obj.SetActive(false);
            a_pool.Push(obj);
        }
        // The dictionary is cleared after the loop because it cannot be modified while it is being
        // enumerated.
        u_pool.Clear();
    }

    /// <summary>
    /// Hiding keeps the bars registered, unlike recycling, so ShowALL can bring them back.
    /// </summary>
    public void HideALL()
    {
        foreach (KeyValuePair<int, GameObject> Temp in u_pool)
        {
            Temp.Value.SetActive(false);
        }
    }

    public void ShowALL()
    {
        foreach (KeyValuePair<int, GameObject> Temp in u_pool)
        {
            Temp.Value.SetActive(true);
        }
    }

}
