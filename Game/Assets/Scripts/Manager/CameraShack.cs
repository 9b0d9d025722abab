/*
 * Shakes the camera for 0.25 s after isshakeCamera is set, but only while the game is playing. The
 * offset shrinks in a straight line toward zero over that time. Rocket shakes shift x by up to
 * 0.01 leftward, Boom by up to 0.02, and the default lifts y by up to 0.01. isRocket wins over
 * isBoom. When time runs out, the flags and timers reset and the camera returns to (0, 0, −10).
 */
using UnityEngine;

public class CameraShack : MonoBehaviour
{
    public bool isshakeCamera { get; set; }
    public bool isRocket { get; set; }
    public bool isBoom { get; set; }

    private Vector2 cameraPosition;
    /// <summary>
    /// Time left in the current shake; refilled to 0.25 when a shake ends.
    /// </summary>
    private float currentTime = 0.25f;
    private float totalTime = 0.25f;

    void Update()
    {
        // The up arrow key starts a default shake.
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            isshakeCamera = true;
        }

        if (isshakeCamera && UIManager.init.isPlay)
        {
            if (isRocket)
            {
                cameraPosition = Vector2.zero;
                if (currentTime > 0 && totalTime > 0)
                {
                    // With 0.125 s of 0.25 left, rest is 0.5, so a rocket offset falls in [−0.005,
                    // 0].
                    float rest = currentTime / totalTime;
                    Vector3 shackVector = Vector3.zero;
                    shackVector.x = Random.Range(-0.01f * rest, 0);
                    gameObject.transform.position = new Vector3(cameraPosition.x + shackVector.x, cameraPosition.y, -10f);
                    currentTime = currentTime - Time.deltaTime;
                }
                else
                {
                    isRocket = false;
                    isshakeCamera = false;
                    currentTime = 0.25f;
                    totalTime = 0.25f;
                    gameObject.transform.position = new Vector3(0, 0, -10f);
                }
            }
            else if (isBoom)
            {
                cameraPosition = Vector2.zero;
                if (currentTime > 0 && totalTime > 0)
                {
                    float rest = currentTime / totalTime;
                    Vector3 shackVector = Vector3.zero;
                    shackVector.x = Random.Range(-0.02f * rest, 0);
                    gameObject.transform.position = new Vector3(cameraPosition.x + shackVector.x, cameraPosition.y, -10f);
                    currentTime = currentTime - Time.deltaTime;
                }
                else
                {
                    isBoom = false;
                    isshakeCamera = false;
                    currentTime = 0.25f;
                    totalTime = 0.25f;
                    gameObject.transform.position = new Vector3(0, 0, -10f);
                }
            }
            else
            {
                cameraPosition = Vector2.zero;
                if (currentTime > 0 && totalTime > 0)
                {
                    float rest = currentTime / totalTime;
                    Vector3 shackVector = Vector3.zero;
                    shackVector.y = Random.Range(0, 0.01f * rest);
                    gameObject.transform.position = new Vector3(cameraPosition.x, cameraPosition.y + shackVector.y, -10f);
                    currentTime = currentTime - Time.deltaTime;
                }
                else
                {
                    isshakeCamera = false;
                    currentTime = 0.25f;
                    totalTime = 0.25f;
                    gameObject.transform.position = new Vector3(0, 0, -10f);
                }
            }
        }
    }
}
