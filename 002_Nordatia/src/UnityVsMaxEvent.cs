/*
 * When ChangeCam is called, hides the side camera and shows the back camera.
 */
using UnityEngine;
public class UnityVsMaxEvent : MonoBehaviour
{
    public Camera camSide,camBack;
    public void ChangeCam()
    {
        camSide.gameObject.SetActive(false);
        camBack.gameObject.SetActive(true);
    }
}
