/*
 * Saves a float from SetSpeed under pSpeedMin and shows it in myTxt formatted as 00, so 7.4 shows
 * as 07; Start shows the saved value again.
 */
using UnityEngine;
using TMPro;


namespace Nordatia
{
    public class TestingScripts : MonoBehaviour
    {
        public TextMeshProUGUI myTxt;

        public void SetSpeed(float value)
        {
            PlayerPrefs.SetFloat("pSpeedMin", value);
            myTxt.text = value.ToString("00");
        }
        void Start()
        {
            myTxt.text = PlayerPrefs.GetFloat("pSpeedMin").ToString("00");
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
