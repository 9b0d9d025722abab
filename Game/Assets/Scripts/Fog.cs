using UnityEngine;

public class Fog : MonoBehaviour
{
    public bool right;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (right)
        {
            Vector3 pos1 = this.transform.position;
            pos1.x += 0.01f;
            transform.position = pos1;
            if (this.gameObject.transform.position.x >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x + 11)
            {
                pos1.x = pos1.x - 40;
                transform.position = pos1;
            }
        }
        else
        {
            Vector3 pos1 = this.transform.position;
            pos1.x -= 0.01f;
            transform.position = pos1;
            if (this.gameObject.transform.position.x <= Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x - 11)
            {
                pos1.x = pos1.x + 40;
                transform.position = pos1;
            }
        }
    }
}
