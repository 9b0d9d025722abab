/*
 * Drifts this object 0.01 world units per frame right or left, chosen by right. It jumps 40 units
 * back once it passes 11 units beyond the far screen edge, so the fog band loops.
 */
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
            Vector3 pos = this.transform.position;
            pos.x += 0.01f;
            transform.position = pos;
            // If the right edge sits at world x 9, reaching x 20 sends the fog back to about −20.
            if (this.gameObject.transform.position.x >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x + 11)
            {
                pos.x = pos.x - 40;
                transform.position = pos;
            }
        }
        else
        {
            Vector3 pos = this.transform.position;
            pos.x -= 0.01f;
            transform.position = pos;
            if (this.gameObject.transform.position.x <= Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x - 11)
            {
                pos.x = pos.x + 40;
                transform.position = pos;
            }
        }
    }
}
