/*
 * Makes the Settlement/Home_Settlement child button clickable again when OpenBackHome runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimtionEvent : MonoBehaviour
{

    public void OpenBackHome()
    {
        transform.Find("Settlement/Home_Settlement").GetComponent<Button>().interactable = true;
    }

}
