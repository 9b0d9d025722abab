/*
 * Pools GameObjects by key, keeping for each key a stack of inactive objects and a list of objects
 * handed out. PrvideObj pops from the stack or instantiates under a shared ObjectPool root, then
 * lists the object as handed out; RecicleObj moves it back to the stack and deactivates it.
 * GameObject overloads key by prefab name and generic ones by type name, so an object must come
 * back under the key it left with.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ObjectPool
{
    private static ObjectPool instance;
    private GameObject poolObj;

    /// <summary>
    /// Inactive objects per key, ready for reuse.
    /// </summary>
    private Dictionary<string, Stack<GameObject>> a_pool;
    /// <summary>
    /// Handed-out objects per key; only objects listed here can be recycled, so a second return of
    /// the same object fails instead of pushing it twice.
    /// </summary>
    private Dictionary<string, List<GameObject>> u_pool;

    private ObjectPool()
    {
        a_pool = new Dictionary<string, Stack<GameObject>>(3);
        u_pool = new Dictionary<string, List<GameObject>>(3);
        poolObj = new GameObject("ObjectPool");
    }

    public static ObjectPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ObjectPool();
            }
            return instance;
        }
    }

    /// <summary>
    /// Adds both collections for a key together, so finding the list means the stack exists too.
    /// </summary>
    private void Register(string name)
    {
        if (!u_pool.ContainsKey(name))
        {
            u_pool.Add(name, new List<GameObject>());
        }
        if (!a_pool.ContainsKey(name))
        {
            a_pool.Add(name, new Stack<GameObject>());
        }
    }

    public void PreLoad(GameObject go, int nub = 1)
    {
        if (go == null)
        {
            return;
        }

        // All objects are taken before any is returned, because recycling inside the first loop
        // would let each call pop the same object again. With nub 3 and an empty stack, three
        // instances are made and all three end up on the stack.
        GameObject[] loaded = new GameObject[nub];
        for (int i = nub - 1; i >= 0; i--)
        {
            loaded[i] = PrvideObj(go);
        }

        for (int i = nub - 1; i >= 0; i--)
        {
            RecicleObj(loaded[i]);
        }
    }

    public GameObject GetFormAPool(string name)
    {
        Stack<GameObject> stack;
        // Unknown keys leave stack null, so they and empty stacks both give null.
        a_pool.TryGetValue(name, out stack);
        if (stack == null || stack.Count == 0)
        {
            return null;
        }
        return stack.Pop();
    }

    public bool RecicleObj(GameObject go)
    {
        if (go == null)
        {
            return false;
        }
        return RecicleObj(go.name, go);
    }

    public bool RecicleObj(GameObject go,float time)
    {
        // Returns true at once, whatever the delayed return later does. With time 0 or less the
        // loop is skipped and the object is returned during this call.
        MonoBase.Instance.StartCoroutine(ReObj(go, time));
        
        return true;
    }

    IEnumerator ReObj(GameObject go,float time)
    {
        while(time>0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        RecicleObj(go);
    }

    public bool RecicleObj(string name, GameObject go)
    {
        List<GameObject> list = null;
        u_pool.TryGetValue(name, out list);

        if (list == null || list.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (go == list[i])
            {
                Stack<GameObject> stack = null;
                a_pool.TryGetValue(name, out stack);
                stack.Push(go);
                list.Remove(go);
                go.SetActive(false);
                return true;
            }
            
        }
        return false;
    }

    public bool RecicleObj<T>(T _obj) where T : MonoBehaviour
    {
        return RecicleObj(typeof(T).Name, _obj.gameObject);
    }

    public GameObject PrvideObj(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        return PrvideObj(go, Vector3.zero, Quaternion.identity);
    }

    public GameObject PrvideObj(GameObject go, Vector3 pos, Quaternion rotate)
    {
        if (go == null)
        {
            return null;
        }
        GameObject result = GetFormAPool(go.name);

        if (result == null)
        {
            // Instantiate adds a clone suffix to the name; restoring the prefab's name keeps
            // RecicleObj(GameObject) on the right key.
            result = GameObject.Instantiate(go, pos, rotate);
            result.name = go.name;

            result.transform.SetParent(poolObj.transform);
            if (!u_pool.ContainsKey(go.name) || !a_pool.ContainsKey(go.name))
            {
                Register(go.name);
            }
        }
        else
        {
            // A reused object keeps its pool parent; only position, rotation and active state are
            // reset.
            result.transform.position = pos;
            result.transform.rotation = rotate;
            result.SetActive(true);
        }

        u_pool[go.name].Add(result);

        return result;
    }

    public T PrvideObj<T>(T _mono, GameObject go = null) where T : MonoBehaviour
    {
        GameObject result = GetFormAPool(typeof(T).Name);
        T behaviour = default(T);

        if (result == null)
        {
            if (go == null)
            {
                result = new GameObject(typeof(T).Name);
                behaviour = result.AddComponent<T>();
            }
            else
            {
                result = GameObject.Instantiate(go);
                behaviour = result.GetComponent<T>();
                result.name = go.name;
            }

            if (behaviour == null)
            {
                behaviour = result.AddComponent<T>();
            }
            result.transform.SetParent(poolObj.transform);

            if (!u_pool.ContainsKey(typeof(T).Name) || !a_pool.ContainsKey(typeof(T).Name))
            {
                Register(typeof(T).Name);
            }
        }
        else
        {
            result.SetActive(true);
            behaviour = result.GetComponent<T>();
        }

        u_pool[typeof(T).Name].Add(result);

        return behaviour;
    }

    public void Release()
    {

        foreach (var item in a_pool)
        {
            while (item.Value.Count > 0)
            {
                GameObject.Destroy(item.Value.Pop());
            }
            item.Value.Clear();
        }
        a_pool.Clear();

        foreach (var item in u_pool)
        {
            for (int i = item.Value.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(item.Value[i]);
            }
            item.Value.Clear();
        }
        u_pool.Clear();

        GameObject.Destroy(poolObj);

        // The next Instance then builds a new pool, while references kept to this object are left
        // with null dictionaries.
        instance = null;
        a_pool = null;
        u_pool = null;
    }
}
