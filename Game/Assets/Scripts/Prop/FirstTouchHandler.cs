/*
 * Waits for the first frame with any touch, then records the first-touch flag, logs a
 * "FirsOperation" event and destroys its own GameObject, so this happens once.
 */
using UnityEngine;

public class FirstTouchHandler : MonoBehaviour
{
    private bool touched;

    // Use this for initialization  
    private void Start()
    {
        touched = false;
    }

    // Update is called once per frame  
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            touched = true;
        }

        if (touched)
        {
            TouchHandler();
        }
    }

    private void TouchHandler()
    {
        //首次操作
        Data.init.SetFirstTouch(1);

        var _dic = new System.Collections.Generic.Dictionary<string, string>();
        _dic.Add("Type", "FirsOperation");
        SDKFuc.instance.LogEvent("FirsOperation", _dic);

        DestroyImmediate(gameObject);
    }
}
