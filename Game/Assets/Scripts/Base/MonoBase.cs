/*
 * Lazily adds a MonoBase to the ScriptsHolder scene object on first access, letting plain classes
 * start coroutines.
 */
using UnityEngine;

public class MonoBase : MonoBehaviour
{
    private static MonoBase instance;

    public static MonoBase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("ScriptsHolder").AddComponent<MonoBase>();
            }
            return instance;
        }
    }
}
